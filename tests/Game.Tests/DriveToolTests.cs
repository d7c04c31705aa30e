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
                // RunUntil steps frames for up to 20 real seconds, since the server answers in
                // real time, and fails the test if the token is still not valid.
                RunUntil(() => AuthManager.Instance.IsTokenValid());

                var item = UnityEngine.Object.FindObjectsOfType<TSVFileItem>()[0];
                TSVFile file = TSVManager.Instance.Files["leveltable"];
                // A cell with a comma, and a column name repeated with a space after it.
                string sheet = Path.Combine(dataPath, "DriveStandIn", "leveltable.tsv");
                File.WriteAllText(sheet, File.ReadAllText(sheet).Replace("\tPlayerPlaneHP", "\tPlayerPlaneHP\tlevel ").Replace("Pattern1", "Pattern1, Pattern2"));
                Call("TSVFileItem(Clone)", "RefreshAction", seconds: 0);
                // Working lasts while the download runs, so the status is read only after it
                // leaves Working.
                RunUntil(() => file.status != FileUpdateStatus.Working);
                Assert.Equal(FileUpdateStatus.Ready, file.status);
                string saved = TSVManager.ExternalTSVPath + "leveltable.csv";
                Assert.True(File.Exists(saved));
                Assert.NotEqual("Never", item.lastModifiedDateDisplay.text);
                // The sheet loads back in its columns; the first of the repeated names keeps its value.
                TSVData data = TSVManager.Instance.LoadTSV("leveltable");
                Assert.Equal(40, data.Count);
                Assert.Equal("Pattern1, Pattern2", data[0]["pattern_1"]);
                Assert.Equal("1", data[0]["level"]);

                // A sheet the server no longer has: 404, Error, reported once.
                File.Delete(Path.Combine(dataPath, "DriveStandIn", "leveltable.tsv"));
                var log = new StringWriter();
                // Standard error is captured and Debug.Quiet turned off only around this refresh,
                // so the log holds only its messages.
                System.Console.SetError(log);
                Debug.Quiet = false;
                Call("TSVFileItem(Clone)", "RefreshAction", seconds: 0);
                RunUntil(() => file.status != FileUpdateStatus.Working);
                // One more second after the status settles, so that a repeated report would also
                // land in the log and fail Assert.Single.
                Engine.RunFor(1f);
                Debug.Quiet = true;
                System.Console.SetError(new StreamWriter(System.Console.OpenStandardError()) { AutoFlush = true });
                Assert.Equal(FileUpdateStatus.Error, file.status);
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(log.ToString(), "Downloading leveltable failed: 404"));

                Call("TSVFileItemList", "ClearCache", seconds: 0);
                Assert.Empty(Directory.GetFileSystemEntries(TSVManager.ExternalTSVPath));

                // A forced reauth half-way through the token's hour: the old token's expiry no longer clears the new one.
                Engine.Step(1800f);
                Call("Control", "AuthAction", seconds: 0);
                RunUntil(() => AuthManager.Instance.IsTokenValid());
                // 1800 plus 1900 is 3700 seconds since the first token, but only 1900 since the
                // new one.
                Engine.Step(1900f);
                Engine.Step();
                Assert.True(AuthManager.Instance.IsTokenValid());
            }
            finally
            {
                // Runs even when an assertion fails.
                DriveServer.Stop();
            }
        }
    }
}
