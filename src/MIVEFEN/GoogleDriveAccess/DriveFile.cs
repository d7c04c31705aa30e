/*
 * Plain data object for one Drive file entry, filled by LitJson; IsFolder is true when mimeType is
 * the Drive folder type.
 */
using UnityEngine;
using System;
using MIVEFEN.LitJson;

namespace MIVEFEN.GoogleDriveAccess
{
	public class DriveFile
	{
		public string id;
		
		public string kind;
		public string title;
		public string mimeType;
		public DateTime modifiedDate;

		public DriveFile() { }

		public bool IsFolder { get { return mimeType == "application/vnd.google-apps.folder"; } }

		public override string ToString()
		{
			return string.Format("[File: kind={0}, title={1}]", kind, title);
		}
	}
}
