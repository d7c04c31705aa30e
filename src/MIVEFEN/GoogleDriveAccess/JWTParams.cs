/*
 * Holds JWT settings read by LitJson from a JSON asset. keyPath is the Resources path of the
 * signing key; the other fields are copied into a JWT.
 */
using UnityEngine;
using MIVEFEN.LitJson;

namespace MIVEFEN.GoogleDriveAccess
{
    public class JWTParams
    {
        public string user;
        public string scope;
        public string aud;
        public int expireSeconds;

        public string keyPath;

        public JWTParams() { }

        public override string ToString()
        {
            return string.Format("[JWTParams: user={0}, scope={1}, aud={2}, expireSeconds={3}, keyPath={4}]", user, scope, aud, expireSeconds, keyPath);
        }
    }
}
