/*
 * Asks the shared Requester for the Drive file list with an authorized request and passes the raw
 * response or error text to the caller's callbacks. FileListCompleted parses a response into a
 * DriveFileList and logs it.
 */
using UnityEngine;
using System;
using MIVEFEN.LitJson;

namespace MIVEFEN.GoogleDriveAccess
{
    public class DriveFileGetter : MonoSingleton<DriveFileGetter>
    {
        const string GetFilesUrl = "https://www.googleapis.com/drive/v2/files";

        #region Interface
        public void GetFileList(Action<string> OnComplete, Action<string> OnFailure)
        {
            Requester.Instance.StartRequest<AuthorizedRequest>(GetFilesUrl, OnComplete, OnFailure, null);
        }
        #endregion

        #region Private
        void FileListCompleted(string response)
        {
            Debug.Log(GetTag() + "FileListCompleted: " + response);

            DriveFileList list = JsonMapper.ToObject<DriveFileList>(response);
            Debug.Log(list.ToString());
        }

        void FileListFailed(string error)
        {
            Debug.Log(GetTag() + "FileListFailed: " + error);
        }
        #endregion
    }
}
