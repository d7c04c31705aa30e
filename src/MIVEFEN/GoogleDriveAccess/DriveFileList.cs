/*
 * Drive file list response filled by LitJson; ToString prints its items as "[a, b]".
 */
using UnityEngine;
using MIVEFEN.LitJson;
using System.Collections.Generic;

namespace MIVEFEN.GoogleDriveAccess
{
	public class DriveFileList
	{
		public string kind;
		public List<DriveFile> items;

		public DriveFileList() { }

		public override string ToString()
		{
			return items.ToPrintableString();
		}
	}
}
