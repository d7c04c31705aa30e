/*
 * Holds a flat string-to-string parameter map. LitJson's JsonMapper reads the map from JSON and
 * writes it back, and lookups work either by exact key or by a predicate on keys.
 */
using System;
using System.Collections.Generic;
using MIVEFEN.LitJson;
using System.Text;

namespace MIVEFEN
{
    namespace ProjectPluginParameters {
        [Serializable]
        public class ParameterConfig {
            public Dictionary<string, string> parameters = new Dictionary<string, string>();

            /// <summary>
            /// A missing key is logged with LogError, and then the indexer throws
            /// KeyNotFoundException, so callers get both the log line and the exception. A null key
            /// throws ArgumentNullException from ContainsKey.
            /// </summary>
            public string Get(string key) {
                if (!parameters.ContainsKey(key)) {
                    UnityEngine.Debug.LogError("No key configured: " + key);
                }
                return parameters[key];
            }

            /// <summary>
            /// Copies into a new dictionary only the entries whose key passes the predicate. For
            /// example, k =&gt; k.StartsWith("ad") over {adId, gameId} returns just adId. A null
            /// predicate returns an empty dictionary, not everything.
            /// </summary>
            public Dictionary<string, string> GetAll(Predicate<string> predicate) {
                Dictionary<string, string> result = new Dictionary<string, string>();

                if(predicate != null) {
                    foreach(var keyValue in parameters) {
                       if(predicate(keyValue.Key)) {
                        result[keyValue.Key] = keyValue.Value;
                       } 
                    }
                }

                return result;
            }

            /// <summary>
            /// Keeps the caller's dictionary by reference, so later changes to it show through Get;
            /// passing null makes later lookups throw.
            /// </summary>
            public void SetParams(Dictionary<string, string> parameters) { 
                this.parameters = parameters;
            }

            public string GetDebugString() {
                StringBuilder builder = new StringBuilder();

                foreach(var keyValue in parameters) {
                    builder.Append("\t").Append(keyValue.Key).Append(": ").Append(keyValue.Value).AppendLine();
                }

                return builder.ToString();
            }

            /// <summary>
            /// JsonMapper maps the public parameters field, so the text is an object whose
            /// "parameters" member holds the pairs. ToJson writes the same shape, pretty-printed.
            /// </summary>
            public static ParameterConfig FromJson(String text) {
                return JsonMapper.ToObject<ParameterConfig>(text);
            }

            public string ToJson() {
                StringBuilder sb = new StringBuilder();
                JsonWriter writer = new JsonWriter(sb);
                writer.PrettyPrint = true;

                JsonMapper.ToJson(this, writer);

                return sb.ToString();
            }
        }
    }
}
