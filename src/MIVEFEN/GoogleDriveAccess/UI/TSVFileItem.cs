/*
 * One row in the TSV file list UI, showing a file's names, last modified date and a colored status
 * light. RefreshAction turns the light yellow and asks the owning TSVFileItemList to download the
 * file. The list turns the light green or red when the download ends. Setup must run before
 * RefreshAction.
 */
using UnityEngine;
using UnityEngine.UI;
using MIVEFEN.LitJson;
using MIVEFEN.Sheets;

namespace MIVEFEN.GoogleDriveAccess.UI
{
    public class TSVFileItem : MonoBehaviour
    {
        public enum UpdateStatus { Ready, Working, Error }

        public string internalName;

        public Text nameDisplay;
        public Text internalNameDisplay;
        public Text lastModifiedDateDisplay;
        public Image statusIndicator;

        private TSVFileItemList parent;

        #region Setup
        public void Setup(TSVFileItemList parent)
        {
            this.parent = parent;
        }

        public void Set(TSVFile file)
        {
            internalName = file.internalName;

            nameDisplay.text = file.displayName;
            internalNameDisplay.text = file.internalName;
            // The date shows as year/month/day on one line and the time on the next.
            lastModifiedDateDisplay.text = file.modifiedDate != null ? string.Format("{0:yyyy/MM/dd}\n{0:HH:mm:ss}", file.modifiedDate.Value) : "Never";
        }

        public void SetStatus(UpdateStatus status)
        {
            switch (status)
            {
                case UpdateStatus.Ready: statusIndicator.color = Color.green; break;
                case UpdateStatus.Working: statusIndicator.color = Color.yellow; break;
                case UpdateStatus.Error: statusIndicator.color = Color.red; break;
            }
        }
        #endregion

        #region Receivers
        public void RefreshAction()
        {
            SetStatus(UpdateStatus.Working);
            parent.TSVRefreshRequestFor(internalName);
        }
        #endregion
    }
}
