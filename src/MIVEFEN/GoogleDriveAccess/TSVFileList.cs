/*
 * Keeps the named set of TSV files in a dictionary keyed by internalName and saves and loads it as
 * JSON with LitJson. The private dictionary is serialized through JsonInclude. FromJson calls
 * RefreshKeys because internalName is not serialized, so each file takes its name back from its
 * key.
 */
using UnityEngine;
using MIVEFEN.LitJson;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace MIVEFEN.GoogleDriveAccess
{
    [Serializable]
    public class TSVFileList : IEnumerable<KeyValuePair<string, TSVFile>>
    {
        [JsonInclude]
        [SerializeField]
        private Dictionary<string, TSVFile> tsvs;

        public string editorTSVStorageOverride;
        public string externalTSVStorageOverride;

        #region Constructor
        /// <summary>
        /// A new list starts with one sample entry named "testfile".
        /// </summary>
        public TSVFileList()
        {
            var newTsvList = new Dictionary<string, TSVFile>();
            newTsvList.Add("testfile", new TSVFile("testfile", "1t_XY9_36TMu0szdkGit-HXi1OvkKVMSaHS5pSlvLQCo", "0"));
            tsvs = newTsvList;
        }
        #endregion

        #region Getters/Setters
        /// <summary>
        /// A missing name logs a warning and returns null instead of throwing.
        /// </summary>
        public TSVFile this[string tsvName]
        {
            get
            {
                if (tsvs.ContainsKey(tsvName))
                    return tsvs[tsvName];
                else
                {
                    Debug.LogWarning(GetTag() + "No file by name: " + tsvName);
                    return null;
                }
            }
        }

        public IEnumerator<KeyValuePair<string, TSVFile>> GetEnumerator()
        {
            return tsvs.GetEnumerator();
        }
        
        IEnumerator IEnumerable.GetEnumerator()
        {
            return tsvs.GetEnumerator();
        }

        /// <summary>
        /// Dictionary.Add throws if a file with the same internalName is already present.
        /// </summary>
        public void Add(TSVFile tsvFile)
        {
            tsvs.Add(tsvFile.internalName, tsvFile);
        }

        /// <summary>
        /// Removes by internalName, so that name must still match the file's key.
        /// </summary>
        public void Remove(TSVFile tsvFile)
        {
            tsvs.Remove(tsvFile.internalName);
        }

        public bool TryGetValue(string name, out TSVFile file)
        {
            return tsvs.TryGetValue(name, out file);
        }

        [JsonIgnore]
        public int Count { get { return tsvs.Count; } }
        #endregion

        #region Serialization
        public string ToJson()
        {
            StringBuilder sb = new StringBuilder();
            JsonWriter writer = new JsonWriter(sb);
            writer.PrettyPrint = true;
            JsonMapper.ToJson(this, writer);
            return sb.ToString();
        }

        public static TSVFileList FromJson(string json)
        {
            TSVFileList fromJson = JsonMapper.ToObject<TSVFileList>(json);
            fromJson.RefreshKeys();
            return fromJson;
        }
        #endregion

        /// <summary>
        /// Writes each key into its TSVFile, so internalName matches the key again after
        /// deserialization.
        /// </summary>
        public void RefreshKeys()
        {
            foreach (var entry in this.tsvs)
                entry.Value.internalName = entry.Key;
        }

        #region Utility
        static string GetTag()
        {
            return "[TSVFileList] ";
        }
        #endregion
    }
}
