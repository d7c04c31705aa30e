using GoogleDriveStandIn;
using MIVEFEN.GoogleDriveAccess.UI;
using UnityEngine;
using static SceneBuilder;

/// <summary>
/// The Google Drive TSV tool's screen.
/// </summary>
public static class DriveToolScene
{
    /// <summary>
    /// Control (the auth button), TSVFileItemList with its row prefab, and LoggerUI. The singletons
    /// (TSVManager, AuthManager, Requester) make themselves when first used; the local stand-in for
    /// the Google servers starts with the scene.
    /// </summary>
    public static void Build()
    {
        DriveServer.Start();

        var ui = Root("DriveTool");
        Child<Control>("Control", ui);
        var list = Child<TSVFileItemList>("TSVFileItemList", ui);
        var item = Prefab("TSVFileItem");
        list.listPrefab = Add<RectTransform>(item);
        Add<TSVFileItem>(item);
        Child<LoggerUI>("LoggerUI", ui);
        ui.AddComponent<RealTimeFrames>();
        Finish();
    }
}

/// <summary>
/// Holds each frame to about 1/60 s of the clock, as a device's frames take, so that a `wait`
/// leaves a local server's answers time to arrive (the tool's screen, the host's --online).
/// </summary>
public class RealTimeFrames : MonoBehaviour
{
    void Update()
    {
        System.Threading.Thread.Sleep(16);
    }
}
