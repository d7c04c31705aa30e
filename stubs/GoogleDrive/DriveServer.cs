// Stand-in for the Google OAuth and Drive endpoints that the GoogleDriveAccess scripts call, which can't be had here:
// a small HTTP server on 127.0.0.1 that WWW.HostMap points the code's hosts at. When it starts it makes the service
// account's key where the scripts load it and puts the level table in its folder as a sheet. The token endpoint
// takes the signed JWT grant (checked against that key) and issues access tokens; the Drive v2 file list and the
// spreadsheet export serve the *.tsv files of the folder (id = file name without ".tsv") to bearers of a valid token.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace GoogleDriveStandIn
{
    public static class DriveServer
    {
        /// The audience the JWT must name: the token endpoint that AuthManager posts to.
        const string TokenUrl = "https://www.googleapis.com/oauth2/v3/token";
        static readonly string[] Hosts = { "www.googleapis.com", "docs.google.com" };

        static HttpListener listener;
        static string tsvFolder;
        static RSA key;
        static readonly Dictionary<string, DateTime> tokens = new Dictionary<string, DateTime>();

        /// Serves the level table as the "leveltable" sheet that tsvcfg.json names, from the folder DriveStandIn under
        /// Application.persistentDataPath, to tokens signed with a new service-account key (PKCS#12, password
        /// "notasecret") written where jwtParams' keyPath names it; none is shipped. The server's base URL is set in
        /// WWW.HostMap for the hosts the code names.
        public static void Start()
        {
            Stop();
            tsvFolder = Path.Combine(Application.persistentDataPath, "DriveStandIn");
            Directory.CreateDirectory(tsvFolder);
            File.WriteAllText(Path.Combine(tsvFolder, "leveltable.tsv"), Resources.Load<TextAsset>("DataLists/LevelTable").text.TrimEnd().Replace(',', '\t'));
            key = RSA.Create(2048);
            var request = new CertificateRequest("CN=drive-stand-in", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            using (X509Certificate2 cert = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1)))
            {
                string dir = Path.Combine(Resources.RootPath, "AuthParams");
                Directory.CreateDirectory(dir);
                File.WriteAllBytes(Path.Combine(dir, "key.bytes"), cert.Export(X509ContentType.Pkcs12, "notasecret"));
            }
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string baseUrl = "http://127.0.0.1:" + port;
            listener = new HttpListener();
            listener.Prefixes.Add(baseUrl + "/");
            listener.Start();
            Serve(listener);
            foreach (string host in Hosts)
                WWW.HostMap[host] = baseUrl;
        }

        public static void Stop()
        {
            if (listener == null)
                return;
            listener.Close();
            listener = null;
            foreach (string host in Hosts)
                WWW.HostMap.Remove(host);
            lock (tokens)
                tokens.Clear();
        }

        static async void Serve(HttpListener server)
        {
            while (server.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await server.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                int status = 200;
                string body;
                try
                {
                    body = Answer(context.Request, ref status);
                }
                catch (Exception e)
                {
                    status = 400;
                    body = Error("invalid_request", e.Message);
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        static string Answer(HttpListenerRequest request, ref int status)
        {
            string path = request.Url.AbsolutePath;
            if (path == "/oauth2/v3/token" && request.HttpMethod == "POST")
                return Token(new StreamReader(request.InputStream).ReadToEnd(), ref status);

            if (path != "/drive/v2/files" && path != "/spreadsheets/export")
            {
                status = 404;
                return Error("notFound", "Not Found");
            }
            string auth = request.Headers["Authorization"] ?? "";
            DateTime expiry;
            bool valid;
            lock (tokens)
                valid = auth.StartsWith("Bearer ") && tokens.TryGetValue(auth.Substring(7), out expiry) && expiry > DateTime.UtcNow;
            if (!valid)
            {
                status = 401;
                return Error("authError", "Invalid Credentials");
            }

            var files = Directory.GetFiles(tsvFolder, "*.tsv").ToDictionary(f => Path.GetFileNameWithoutExtension(f));
            if (path == "/drive/v2/files")
            {
                return JsonSerializer.Serialize(new
                {
                    kind = "drive#fileList",
                    items = files.Select(f => new
                    {
                        kind = "drive#file",
                        id = f.Key,
                        title = f.Key,
                        mimeType = "application/vnd.google-apps.spreadsheet",
                        modifiedDate = File.GetLastWriteTimeUtc(f.Value).ToString("yyyy-MM-ddTHH:mm:ss.fffZ")
                    })
                });
            }
            string file;
            if (!files.TryGetValue(request.QueryString["id"] ?? "", out file))
            {
                status = 404;
                return Error("notFound", "File not found");
            }
            return File.ReadAllText(file);
        }

        /// The JWT bearer grant: an RS256 signature by the known key, iss set, a Drive scope, this endpoint as aud,
        /// and a lifetime of at most an hour that has begun and not yet ended.
        static string Token(string form, ref int status)
        {
            var fields = System.Web.HttpUtility.ParseQueryString(form);
            status = 400;
            if (fields["grant_type"] != "urn:ietf:params:oauth:grant-type:jwt-bearer")
                return Error("unsupported_grant_type", "Invalid grant_type: " + fields["grant_type"]);

            string[] parts = (fields["assertion"] ?? "").Split('.');
            if (parts.Length != 3)
                return Error("invalid_request", "Invalid JWT");
            using var header = JsonDocument.Parse(FromBase64Url(parts[0]));
            using var claims = JsonDocument.Parse(FromBase64Url(parts[1]));
            byte[] signed = Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]);
            if (header.RootElement.GetProperty("alg").GetString() != "RS256"
                || !key.VerifyData(signed, FromBase64Url(parts[2]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                return Error("invalid_grant", "Invalid JWT Signature.");

            JsonElement claim = claims.RootElement;
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            long iat = claim.GetProperty("iat").GetInt64(), exp = claim.GetProperty("exp").GetInt64();
            if (string.IsNullOrEmpty(claim.GetProperty("iss").GetString()))
                return Error("invalid_grant", "Invalid issuer");
            if (!(claim.GetProperty("scope").GetString() ?? "").Split(' ').Any(s => s.StartsWith("https://www.googleapis.com/auth/drive")))
                return Error("invalid_scope", "Invalid OAuth scope or ID token audience provided.");
            if (claim.GetProperty("aud").GetString() != TokenUrl)
                return Error("invalid_grant", "Invalid JWT audience");
            if (iat > now + 60 || exp <= now || exp - iat > 3600)
                return Error("invalid_grant", "Invalid JWT: Token must be a short-lived token (60 minutes) and in a reasonable timeframe.");

            string token = "ya29." + Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
            lock (tokens)
                tokens[token] = DateTime.UtcNow.AddSeconds(3600);
            status = 200;
            return JsonSerializer.Serialize(new { access_token = token, expires_in = 3600, token_type = "Bearer" });
        }

        static byte[] FromBase64Url(string text)
        {
            string base64 = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
        }

        static string Error(string error, string description)
        {
            return JsonSerializer.Serialize(new { error = error, error_description = description });
        }
    }
}
