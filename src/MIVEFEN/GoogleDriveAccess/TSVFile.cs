/*
 * Describes one spreadsheet sheet tracked as a TSV file and keyed by internalName in TSVFileList.
 * Fields marked JsonIgnore are runtime state that is not saved; internalName is restored from the
 * dictionary key after loading.
 */
using UnityEngine;
using MIVEFEN.LitJson;
using MIVEFEN.Sheets;

namespace MIVEFEN.GoogleDriveAccess
{
    public class TSVFile
    {
        public string displayName = " ";
        [JsonIgnore]
        public string internalName = " ";
        public string id = " ", gid = " ";
        public int descriptorRow = -1;
        /// <summary>
        /// Null means the file was never downloaded; TSVFileItem shows "Never" for it.
        /// </summary>
        public System.DateTime? modifiedDate;

        [JsonIgnore]
        public FileUpdateStatus status;
        [JsonIgnore]
        public float progress;
        [JsonIgnore]
        public bool isCached;

        public TSVFile() { }

        public TSVFile(string internalName, string id, string gid)
        {
            this.internalName = internalName;
            this.displayName = internalName;
            this.id = id;
            this.gid = gid;
        }

        public override string ToString()
        {
            return string.Format("[TSVFile: displayName={0}, internalName={1}, id={2}, gid={3}, modifiedDate={4}]", displayName, internalName, id, gid, modifiedDate);
        }
    }
}
