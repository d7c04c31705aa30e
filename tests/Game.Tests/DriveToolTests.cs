using System.IO;
using GoogleDriveStandIn;
using MIVEFEN.GoogleDriveAccess;
using MIVEFEN.GoogleDriveAccess.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DriveToolTests : GameTest
    {
        [Fact]
        public void AuthoriseRefreshASheetThenClearTheCache()
        {
            Load("DriveTool", 0.1f);
            try
            {
                Call("Control", "AuthAction", seconds: 0);
                RunUntil(() => AuthManager.Instance.IsTokenValid());

                var item = UnityEngine.Object.FindObjectsOfType<TSVFileItem>()[0];
                TSVFile file = TSVManager.Instance.Files["leveltable"];
                Call("TSVFileItem(Clone)", "RefreshAction", seconds: 0);
                RunUntil(() => file.status != FileUpdateStatus.Working);
                Assert.Equal(FileUpdateStatus.Ready, file.status);
                string saved = TSVManager.ExternalTSVPath + "leveltable.csv";
                Assert.True(File.Exists(saved));
                Assert.NotEqual("Never", item.lastModifiedDateDisplay.text);
                // The sheet is saved with commas, so each row loads back as one column.
                TSVData data = TSVManager.Instance.LoadTSV("leveltable");
                Assert.Equal(40, data.Count);
                Assert.StartsWith("[1,Pattern1,", data[0].DebugValsString());

                // A sheet the server no longer has: 404, Error, reported once.
                File.Delete(Path.Combine(dataPath, "DriveStandIn", "leveltable.tsv"));
                var log = new StringWriter();
                System.Console.SetError(log);
                Debug.Quiet = false;
                Call("TSVFileItem(Clone)", "RefreshAction", seconds: 0);
                RunUntil(() => file.status != FileUpdateStatus.Working);
                Engine.RunFor(1f);
                Debug.Quiet = true;
                System.Console.SetError(new StreamWriter(System.Console.OpenStandardError()) { AutoFlush = true });
                Assert.Equal(FileUpdateStatus.Error, file.status);
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(log.ToString(), "Downloading leveltable failed: 404"));

                Call("TSVFileItemList", "ClearCache", seconds: 0);
                Assert.Empty(Directory.GetFileSystemEntries(TSVManager.ExternalTSVPath));
            }
            finally
            {
                DriveServer.Stop();
            }
        }
    }
}
