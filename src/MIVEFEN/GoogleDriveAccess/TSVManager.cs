/*
 * Keeps a list of sheet definitions in a JSON config, downloads each sheet from Google Sheets as
 * TSV through an AuthorizedRequest, stores the text on disk and parses it into TSVData on request.
 * In the editor the config and sheet files live in the project's Resources folder, or in an
 * override folder for sheets. Elsewhere writes go under persistentDataPath, and reads fall back to
 * Resources when no downloaded copy exists. Init must run first, since it fills the default paths
 * that Save, Load and GetTSVPath rely on.
 */
using System.Linq;
using UnityEngine;

using System.IO;

namespace MIVEFEN.GoogleDriveAccess {
	public class TSVManager : MonoSingleton<TSVManager> {

        static readonly string ResourcesConfigPath = "tsvcfg";
        static readonly string TSVFileExtension = ".csv";

        static string[] newlineChars = new string[] { "\r\n", "\n" };

        static string DefaultEditorConfigPath;
        static string DefaultEditorTSVPath;
        static string DefaultExternalTSVPath;

        static string externalTSVPath;

		[SerializeField]
        private TSVFileList files = new TSVFileList();

		/// <summary>
		/// Falls back to the default under persistentDataPath while no path is set.
		/// </summary>
		public static string ExternalTSVPath { 
			get { return string.IsNullOrEmpty(externalTSVPath) ? DefaultExternalTSVPath : externalTSVPath; } 
			private set { externalTSVPath = value; }
		}
		/// <summary>
		/// The config sits in the same folder as the downloaded sheets, so ClearCache deletes it
		/// too and the next Load reads the Resources copy.
		/// </summary>
		private static string ExternalConfigPath { get { return ExternalTSVPath + "tsvcfg.json"; } }

		protected override void Init() {
            DefaultEditorConfigPath = Application.dataPath + "/MIVEFEN/GoogleDriveAccess/Resources/tsvcfg.json";
            DefaultEditorTSVPath = Application.dataPath + "/MIVEFEN/GoogleDriveAccess/Resources/TSV/";
            DefaultExternalTSVPath = Application.persistentDataPath + "/MIVEFEN/GoogleDriveAccess/TSV/";
            base.Init();

            Load();

			// The auth and request singletons are created here if needed and moved under this
			// object.
			MonoSingleton<AuthManager>.Instance.SetParent(transform);
			MonoSingleton<Requester>.Instance.SetParent(transform);
		}

		public TSVFileList Files { get { return files; } }

		public void SaveTSV(string internalName, string tsvText) {
            bool external = !FileHelper.IsEditor();
            // Rows are rejoined with \n, so text with CRLF line ends is stored with LF line ends.
            string[] rows = tsvText.Split(newlineChars, System.StringSplitOptions.None);
			// Cells stay tab-separated, as LoadTSV reads them back; a comma in a cell is plain text.
			string[] result = rows.Select(row => string.Join("\t", row.Split('\t'))).ToArray();
			string tsvString = string.Join("\n", result);
			FileHelper.WriteAllText(GetTSVPath(internalName, external), tsvString);
			// The config is saved after every write, so the recorded modified time is written to
			// disk.
			Files[internalName].modifiedDate = System.DateTime.Now;
			
            Save();
        }

		public TSVData LoadTSV(string internalName) {
			TSVFile file = files[internalName];
			if(file != null) {
				//external files dont exist on PC
				bool external = !FileHelper.IsEditor() && FileHelper.DoesFileExist(GetTSVPath(internalName, true));
				bool resource = !external && !FileHelper.IsEditor() && GetTSVPath(internalName, false).Contains("Resources/");
				string tsvContent = null;
				Debug.Log(GetTag() + "Loading tsv: " + internalName + " via " + (external ? "External" : (resource ? "Resources" : "Editor")));
				if(resource) {
					// A sheet named "Units", for example, maps to .../Resources/TSV/Units.csv and
					// is loaded as "TSV/Units".
					string path = GetResourcesTSVPath(internalName);
					TextAsset textAsset = Resources.Load<TextAsset>(path);
					if(textAsset) {
						tsvContent = textAsset.text;
					} else {
						Debug.LogWarning(GetTag() + "Attempting to load inexistent file from resources: " + path);
						return null;
					}
				} else {
					tsvContent = FileHelper.ReadAllText(GetTSVPath(internalName, external));
				}
				
				// The sheet's descriptorRow is passed on; -1 there means TSVData's default of 2.
				return TSVData.GetDataFromTSVText(tsvContent, file.descriptorRow);
			} else {
				Debug.LogWarning(GetTag() + "File is not defined: " + internalName);
			}
			return null;
        }

		public void DownloadTSV(string internalName, System.Action onSuccess, System.Action onFailure) {
			TSVFile file;
			if(Files.TryGetValue(internalName, out file)) {
                // The status moves to Working now and to Ready or Error in the callbacks; an
                // unknown name is only logged, and neither callback runs.
                file.status = FileUpdateStatus.Working;
                Requester.Instance.StartRequest<AuthorizedRequest>(GetUrlForTSV(file.id, file.gid),
                    (data) => OnDownloadSuccess(internalName, data, onSuccess),
                    (reason) => OnDownloadFailure(internalName, reason, onFailure),
                    (progress) => OnDownloadProgressChange(internalName, progress));
			} else {
				Debug.LogWarning (GetTag () + "No file defined by name: " + internalName);
			}
		}

		private void OnDownloadProgressChange(string internalName, float progress) {
            Files[internalName].progress = progress;
        }

		private void OnDownloadSuccess(string internalName, string data, System.Action finishAction) {
			// The text is written and the config saved before the status turns Ready and the
			// caller is told.
			SaveTSV(internalName, data);
            Files[internalName].status = FileUpdateStatus.Ready;

            Debug.Log(GetTag() + "Downloaded " + internalName + " successfully!");
            if(finishAction != null) finishAction();
        }

        private void OnDownloadFailure(string internalName, string reason, System.Action finishAction) {
            Files[internalName].status = FileUpdateStatus.Error;

            Debug.LogWarning(GetTag() + "Downloading " + internalName + " failed: " + reason);
            if(finishAction != null) finishAction();
		}

        public void ClearCache() {
            if(FileHelper.IsEditor()) {
				return;
            }

            // This guard keeps the directory wipe inside persistentDataPath whatever the external
            // path is.
            if (!ExternalTSVPath.Contains(Application.persistentDataPath)) {
                Debug.LogError(GetTag() + "External tsv path doesnt contain persistent data path!");
                return;
            }

            FileHelper.ClearDirectory(ExternalTSVPath);
            Load();
		}

        public void Save() {
			bool external = !FileHelper.IsEditor();
			if(external) {
				FileHelper.WriteAllText(ExternalConfigPath, files.ToJson());

			} else {
				if(FileHelper.IsEditor()) {
					string path = FindEditorConfigPath() ?? DefaultEditorConfigPath;
					FileHelper.WriteAllText(path, files.ToJson());
				} else {
					Debug.Log(GetTag() + "Ignoring internal save command outside of editor");
				}
			}
        }

		public void Load() {
			// A device uses its downloaded config when present; otherwise, and always in the
			// editor, the config bundled in Resources is read.
			bool asExternal = !FileHelper.IsEditor() && FileHelper.DoesFileExist(ExternalConfigPath);
			string jsonString = string.Empty;
            if(asExternal) {
				jsonString = FileHelper.ReadAllText(ExternalConfigPath);
			} else {
				
				TextAsset txt = Resources.Load<TextAsset>(ResourcesConfigPath);
				if(!txt) {
					Debug.LogWarning(GetTag() + "Config not found, creating new");
                    // With no config at all, an empty list is saved and loading is retried; if
                    // that still fails, the empty list stays in use.
                    files = new TSVFileList();
                    Save();
					FileHelper.RefreshIfEditor();
					txt = Resources.Load<TextAsset>(ResourcesConfigPath);
					if(!txt) {
						Debug.LogError(GetTag() + "Fatal error, new config couldnt be created");
						return;
					}
				} 
				jsonString = txt.text;
				
			}
            files = TSVFileList.FromJson(jsonString);
		}

		private string FindEditorConfigPath() {
			string path = null;

			TextAsset resourceAsset = Resources.Load<TextAsset>(ResourcesConfigPath);
			if(!resourceAsset) {
				path = null;
			} else {
				path = FileHelper.GetEditorAssetPath(resourceAsset);
			}
			return path;
		}

		private string FindEditorTSVPath() {
			if(string.IsNullOrEmpty(files.editorTSVStorageOverride)) {
				string configPath = FindEditorConfigPath();
				if(configPath != null) {
					// A config at .../Resources/tsvcfg.json gives .../Resources/TSV/; with no
					// config asset this returns null, and GetTSVPath then uses the default.
					configPath = configPath.Replace(ResourcesConfigPath + ".json", string.Empty) + "TSV/";
				}
				return configPath;
			} else {
				return files.editorTSVStorageOverride;
			}
			
		}

        private string GetTSVPath(string name, bool external) {
            if(external) {
                return ExternalTSVPath + name + TSVFileExtension;
            }

			string editorPath = FileHelper.IsEditor() ? FindEditorTSVPath() : null;

			string path = editorPath ?? DefaultEditorTSVPath;
			path = path + name + TSVFileExtension;
			return path;
        }

		private string GetResourcesTSVPath(string internalName) {
			string editorPath = GetTSVPath(internalName, false);

			// Keeps what follows the last "Resources/" and drops the .csv ending, since
			// Resources.Load takes a path without an extension.
			int relativeStart = editorPath.LastIndexOf("Resources/") + "Resources/".Length;
			int length = editorPath.Length - relativeStart;
			if(editorPath.EndsWith(TSVFileExtension)) {
				length -= TSVFileExtension.Length;
			}
			editorPath = editorPath.Substring(relativeStart, length);
			return editorPath;
		}

		private string GetUrlForTSV(string id, string gid) {
			return "https://docs.google.com/spreadsheets/export?id=" + id + "&gid=" + gid + "&exportFormat=tsv";
		}
	}
}
