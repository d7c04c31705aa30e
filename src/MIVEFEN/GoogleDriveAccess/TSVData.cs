/*
 * Parses tab-separated text into rows keyed by column names taken from a descriptor row.
 * GetMatrixFromTSVText first cuts the text into a rectangular grid of strings. GetDataFromTSVText
 * then reads the descriptor row and turns each later line into a Row dictionary, honouring #IGNORE
 * and #EOF markers in the first cell. The file overloads read the whole file and hand the text on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using System.Linq;

namespace MIVEFEN.GoogleDriveAccess {
	public class TSVData: IEnumerable<TSVData.Row> {
		/// <summary>
		/// One parsed line, mapping column name to raw cell text; names are trimmed, values are
		/// not.
		/// </summary>
		public class Row: IEnumerable<KeyValuePair<string, string>> {
			Dictionary<string, string> dict = new Dictionary<string, string>();

			public string this[string key] {
				get {
					// A missing key is logged, and the dictionary lookup then still throws
					// KeyNotFoundException; use TryGetValue to probe.
					if(!dict.ContainsKey(key)) {
						Debug.LogError("No key: " + key);
					}
					return dict[key];
				}
			}

			public bool ContainsKey(string key) {
				return dict.ContainsKey(key);
			}

			public bool TryGetValue(string key, out string val) {
				if(dict.ContainsKey(key)) {
					val = dict[key];
					return true;
				}
				val = null;
				return false;
			}

			/// <summary>
			/// Dictionary.Add throws on a repeated key, which is why the parser checks ContainsKey
			/// first.
			/// </summary>
			public void Add(string key, string value) {
				dict.Add(key, value);
			}

			public int Count {
				get { return dict.Count; }
			}

			public IEnumerator<KeyValuePair<string, string>> GetEnumerator() {
				return dict.GetEnumerator();
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
				return dict.GetEnumerator();
			}

            public string DebugKeysString() {
                return ToPrintableString(dict.Keys.ToList());
            }

            public string DebugValsString() {
                return ToPrintableString(dict.Values.ToList());
            }

            public string ToDebugString() {
                string str = "{";
                foreach(var item in dict) {
                    str = str + "\n\t" + item.Key + ": " + item.Value;
                }
                str += "\n}";
                return str;
            }

            /// <summary>
            /// Joins the items with a comma and a space inside brackets, e.g. [a, b, c]; an empty
            /// list gives [].
            /// </summary>
            public static string ToPrintableString<T>(List<T> list) {
                if(list.Count > 0) {
                    StringBuilder sb = new StringBuilder();
                    sb.Append('[').Append(list[0]);
                    for(int index = 1; index < list.Count; index++) {
                        sb.Append(',').Append(' ').Append(list[index]);
                    }
                    sb.Append(']');
                    return sb.ToString();
                } else {
                    return "[]";
                }
            }
        }

		List<Row> rows = new List<Row>();

        const int DefaultDescriptorRowNumber = 2;
        static string[] newlineChars = new string[] { "\r\n", "\n" };

        public Row this[int rowIndex] { 	// Indexer declaration  
			get {
                // Only indexes at or past the end are logged; the list indexer then throws, and it
                // also throws for a negative index without a log.
                if(rowIndex >= rows.Count) {
                    Debug.LogError("Trying to access over capacity: " + rowIndex + " vs " + rows.Count);
                }
                return rows[rowIndex];
            }
		}

		public int Count { get { return rows.Count; } }

		private void Add(Row rowDict) {
			rows.Add(rowDict);
		}

        public Row FindRow(Predicate<Row> predicate) {

			foreach(var row in this.rows) {
				if(predicate(row)) {
					return row;
				}
			}

			return null;
        }

        public IEnumerator<Row> GetEnumerator() {
			return rows.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return rows.GetEnumerator();
		}

		public static TSVData GetDataFromTSVFile(string filePath, int descriptorRowNumber = -1) {
			using (StreamReader reader = File.OpenText(filePath)) {
                return GetDataFromTSVText(reader.ReadToEnd(), descriptorRowNumber);
            }
        }

        public static TSVData GetDataFromTSVText(string text, int descriptorRowNumber = -1) {
            // The descriptor row number counts from 1, and -1 selects 2, so by default the first
            // line is skipped, the second names the columns and data starts on the third.
            int descRowNumber = descriptorRowNumber == -1 ? DefaultDescriptorRowNumber : descriptorRowNumber;
            TSVData data = new TSVData();
            string[][] matrix = GetMatrixFromTSVText(text);
			// With the default of 2, a one-line text warns of no descriptor and a two-line text
			// warns of no data; both return an empty TSVData.
			if(matrix.Length < descRowNumber) {
				Debug.LogWarning(GetTag() + "No descriptor row");
			} else if(matrix.Length == descRowNumber) {
				Debug.LogWarning(GetTag() + "No data");
			} else {
				var descriptors = matrix[descRowNumber - 1];
                for(int rowIndex = descRowNumber; rowIndex < matrix.Length; rowIndex++) {
                    Row rowData = new Row();
                    string[] values = matrix[rowIndex];
                    // A first cell of #IGNORE drops just that line, while #EOF ends reading, so
                    // nothing below it is parsed.
                    if(values[0] == "#IGNORE") {
                        continue;
                    }
                    if(values[0] == "#EOF") {
                        break;
                    }
                    
                    // Columns with an empty name are left out of every row. A trailing newline
                    // yields a last line of empty cells, and that line is still added as a row.
                    for(int columnIndex = 0; columnIndex < descriptors.Length; columnIndex++) {
                        var descriptor = descriptors[columnIndex];
						if(string.IsNullOrEmpty(descriptor)) continue;
						// A repeated name, also one that differs only by surrounding whitespace, keeps
						// the first column's value.
						if(rowData.ContainsKey(descriptor.Trim())) {
							Debug.LogWarning(GetTag() + "Duplicate descriptor: " + descriptor);
						} else {
							rowData.Add(descriptor.Trim(), values[columnIndex]);
						}
						
                    }
                    data.Add(rowData);
                }
            }
            
			return data;
        }

		public static string[][] GetMatrixFromTSVFile(string filePath) {
			using (StreamReader reader = File.OpenText(filePath)) {
				return GetMatrixFromTSVText(reader.ReadToEnd());
			}
		}

		public static string[][] GetMatrixFromTSVText(string text) {
			// Splitting on "\r\n" before "\n" keeps Windows line ends from leaving a stray
			// carriage return; empty lines are kept as rows.
			string[] rows = text.Split(newlineChars, StringSplitOptions.None);
			string[][] matrix = new string[rows.Length][];
			if(rows.Length > 0) {
				// The first line fixes the width: shorter lines are padded with empty strings and
				// extra cells are dropped, so with a three-column header the line "x" becomes x,
				// empty, empty.
				int colCount = rows[0].Split('\t').Length;
				for(int i = 0; i < matrix.Length; i++) {
					matrix[i] = new string[colCount];
				}
				for(int i = 0; i < matrix.Length; i++) {
					string[] rowStrings = rows[i].Split('\t');
					for(int j = 0; j < colCount; j++) {
						matrix[i][j] = j < rowStrings.Length ? rowStrings[j] : string.Empty;
					}
				}
			} else {
				Debug.LogWarning(GetTag() + "No rows in tsv");
			}

			return matrix;
		}

        static string GetTag() { return "[TSVData] "; }
    }
}
