using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using GoogleDriveStandIn;
using MIVEFEN.GoogleDriveAccess.UI;
using UnityEngine;
using static SceneBuilder;

/// <summary>
/// The Google Drive TSV tool's screen, and the local stand-in for the Google servers it reaches.
/// </summary>
public static class DriveToolScene
{
    /// <summary>
    /// Control (the auth button), TSVFileItemList with its row prefab, and LoggerUI. The singletons
    /// (TSVManager, AuthManager, Requester) make themselves when first used. The stand-in server
    /// serves the level table as the "leveltable" sheet that tsvcfg.json names.
    /// </summary>
    public static void Build()
    {
        string folder = System.IO.Path.Combine(Application.persistentDataPath, "DriveStandIn");
        Directory.CreateDirectory(folder);
        File.WriteAllText(System.IO.Path.Combine(folder, "leveltable.tsv"), Resources.Load<TextAsset>("DataLists/LevelTable").text.TrimEnd().Replace(',', '\t'));
        StartLocalServer(folder);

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

    /// <summary>
    /// Makes a service-account key (PKCS#12, password "notasecret") where jwtParams' keyPath names
    /// it, and serves the folder's TSV files to tokens signed with it. Nothing of it is committed.
    /// </summary>
    static void StartLocalServer(string folder)
    {
        using (RSA rsa = RSA.Create(2048))
        {
            var request = new CertificateRequest("CN=drive-stand-in", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            using (X509Certificate2 cert = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1)))
            {
                string dir = System.IO.Path.Combine(Resources.RootPath, "AuthParams");
                Directory.CreateDirectory(dir);
                File.WriteAllBytes(System.IO.Path.Combine(dir, "key.bytes"), cert.Export(X509ContentType.Pkcs12, "notasecret"));
            }
            DriveServer.Start(folder, rsa.ExportSubjectPublicKeyInfoPem());
        }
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
