/*
 * Builds one TSVFileItem row per entry in TSVManager's file list and sends row refresh requests to
 * TSVManager.DownloadTSV. items maps internalName to its row, and the download callbacks use the
 * same name to update that row's status and text.
 */
using UnityEngine;
using UnityEngine.UI;
using MIVEFEN.LitJson;
using MIVEFEN.Sheets;
using System.Collections.Generic;

namespace MIVEFEN.GoogleDriveAccess.UI
{
    public class TSVFileItemList : MonoBehaviour
    {
        public RectTransform listPrefab;
        public RectTransform anchor;

        Dictionary<string, TSVFileItem> items = new Dictionary<string, TSVFileItem>();
        TSVFileList fileList;

        #region MonoBehaviour
        void Start()
        {
            Populate();
        }
        #endregion

        #region Interface
        public void Populate()
        {
            Populate(TSVManager.Instance.Files);
        }

        /// <summary>
        /// Old rows are destroyed before the rebuild; the Unity null check skips rows already
        /// destroyed elsewhere. listPrefab must carry a TSVFileItem component.
        /// </summary>
        public void Populate(TSVFileList fileList)
        {
            this.fileList = fileList;

            foreach (var tsv in items)
            {
                if (tsv.Value)
                    Destroy(tsv.Value.gameObject);
            }

            items.Clear();

            foreach (var tsv in fileList)
            {
                RectTransform rect = Instantiate(listPrefab);
                rect.SetParent(anchor, false);
                var tsvItem = rect.GetComponent<TSVFileItem>();
                tsvItem.Set(tsv.Value);
                tsvItem.Setup(this);

                items.Add(tsv.Key, tsvItem);
            }
        }

        public void Refresh()
        {
            foreach (var entry in items)
            {
                entry.Value.Set(fileList[entry.Key]);
            }
        }

        public void RefreshItem(string internalName)
        {
            // The Dictionary indexer throws KeyNotFoundException for a name that has no row.
            items[internalName].Set(fileList[internalName]);
        }

        /// <summary>
        /// Each lambda captures internalName, so the callbacks update the row that asked for the
        /// download.
        /// </summary>
        public void TSVRefreshRequestFor(string internalName)
        {
            TSVManager.Instance.DownloadTSV(internalName,
                                            () => OnSuccess(internalName),
                                            () => OnFailure(internalName));
        }

        void OnSuccess(string internalName)
        {
            items[internalName].SetStatus(TSVFileItem.UpdateStatus.Ready);
            RefreshItem(internalName);
        }

        void OnFailure(string internalName)
        {
            items[internalName].SetStatus(TSVFileItem.UpdateStatus.Error);
        }
        #endregion

        /// <summary>
        /// Populate then rebuilds the rows from whatever Files list TSVManager holds after the
        /// clear.
        /// </summary>
        public void ClearCache()
        {
            Debug.Log("Clearing cache");
            TSVManager.Instance.ClearCache();
            Populate();
        }
    }
}
