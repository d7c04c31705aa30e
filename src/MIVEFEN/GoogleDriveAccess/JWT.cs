/*
 * Builds and signs a JSON Web Token for an OAuth assertion. The claims come from the fields,
 * usually copied from JWTParams, plus issueSeconds, which the caller sets. Get base64url-encodes
 * the fixed RS256 header and the claim JSON. It then signs "header.claim" with the RSA private key
 * from the password-protected certificate data given to SetCertData, and joins the three parts
 * with dots. SetCertData and issueSeconds must be set before Get.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using MIVEFEN.LitJson;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

namespace MIVEFEN.GoogleDriveAccess
{
    public class JWT
    {
        public const string Header = @"{""alg"":""RS256"",""typ"":""JWT""}";
        /// <summary>
        /// Default lifetime in seconds, added to issueSeconds for the exp claim.
        /// </summary>
        public const long DefaultExpirationSeconds = 3600;

        public string user;
        public string scope;
        public string aud;

        public long issueSeconds;
        public long expireSeconds = DefaultExpirationSeconds;
        byte[] certData;

        public JWT() { }
        public JWT(string user, string scope, string aud, long startSeconds) : this(user, scope, aud, startSeconds, DefaultExpirationSeconds) { }
        public JWT(string user, string scope, string aud, long startSeconds, long expireSeconds)
        {
            this.user = user;
            this.scope = scope;
            this.aud = aud;
            this.issueSeconds = startSeconds;
            this.expireSeconds = expireSeconds;
        }

        /// <summary>
        /// Does not set issueSeconds; the caller must, or Get logs an error and signs with iat 0.
        /// </summary>
        public JWT(JWTParams jwtParams)
        {
            this.user = jwtParams.user;
            this.scope = jwtParams.scope;
            this.aud = jwtParams.aud;
            this.expireSeconds = jwtParams.expireSeconds;
        }

        #region Public
        public JWT SetUser(string user)
        {
            this.user = user;
            return this;
        }

        public JWT SetScope(string scope)
        {
            this.scope = scope;
            return this;
        }

        public void SetCertData(byte[] certData)
        {
            this.certData = certData;
        }
        #endregion

        #region RSA encryption
        X509Certificate2 LoadCertificate()
        {
            string pass = "notasecret"; // Yes that's a standard

            X509Certificate2 cert = new X509Certificate2(certData, pass, X509KeyStorageFlags.Exportable);
            return cert;
        }

        /// <summary>
        /// Copies the certificate's RSA private key parameters into one provider, then passes them
        /// through a CSP blob into a second provider that does the signing. The key must be
        /// exportable, which LoadCertificate requests.
        /// </summary>
        RSACryptoServiceProvider GetKey(X509Certificate2 certificate)
        {
            RSACryptoServiceProvider providerRsaKey = new RSACryptoServiceProvider();
            providerRsaKey.ImportParameters(certificate.GetRSAPrivateKey().ExportParameters(true));
            byte[] privateKey = providerRsaKey.ExportCspBlob(true);

            RSACryptoServiceProvider providerKey = new RSACryptoServiceProvider();
            providerKey.ImportCspBlob(privateKey);

            return providerKey;
        }

        /// <summary>
        /// The signature covers the ASCII bytes of the two encoded parts joined by a dot, hashed
        /// with SHA-256 to match the RS256 header.
        /// </summary>
        byte[] GetSignature(string base64Header, string base64Claim)
        {
            string headerClaim = base64Header + "." + base64Claim;
            byte[] headerClaimBytes = Encoding.ASCII.GetBytes(headerClaim);

            X509Certificate2 certificate = LoadCertificate();
            RSACryptoServiceProvider key = GetKey(certificate);
            byte[] signed = key.SignData(headerClaimBytes, "SHA256");

            return signed;
        }
        #endregion

        #region Center
        public string Get()
        {
            if (issueSeconds == 0)
                Debug.LogError("[JWT] Attepmting to get packed JWT without setting start time");

            string encodedHeader = EncodeToBase64Url(Header);
            string encodedClaim = EncodeToBase64Url(GetClaimJson());
            string encodedSignature = EncodeToBase64Url(GetSignature(encodedHeader, encodedClaim));

            return encodedHeader + "." + encodedClaim + "." + encodedSignature;
        }

        /// <summary>
        /// exp is issueSeconds plus expireSeconds: iat 1000 with a 3600 second lifetime gives exp
        /// 4600.
        /// </summary>
        string GetClaimJson()
        {
            var claim = new Dictionary<string, object>();
            claim.Add("iss", user);
            claim.Add("scope", scope);
            claim.Add("aud", aud);
            claim.Add("exp", issueSeconds + expireSeconds);
            claim.Add("iat", issueSeconds);
            return JsonMapper.ToJson(claim);
        }

        /// <summary>
        /// Turns standard base64 into the URL-safe form by dropping padding and swapping + for -
        /// and / for _, so "ab+/cd==" becomes "ab-_cd".
        /// </summary>
        string EncodeToBase64Url(byte[] textBytes)
        {
            string base64 = Convert.ToBase64String(textBytes);
            string encodedText = base64.Replace("=", String.Empty).Replace('+', '-').Replace('/', '_');
            return encodedText;
        }

        string EncodeToBase64Url(string text)
        {
            byte[] textBytes = Encoding.UTF8.GetBytes(text);
            return EncodeToBase64Url(textBytes);
        }

        string DecodeFromBase64Url(string base64EncodedData)
        {
            byte[] base64EncodedBytes = Convert.FromBase64String(base64EncodedData);
            return Encoding.UTF8.GetString(base64EncodedBytes);
        }
        #endregion
    }
}
