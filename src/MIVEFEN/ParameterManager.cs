/*
 * Loads the active parameter set from Resources in two steps. A text asset names the current
 * platform, and that name is appended to a fixed prefix to find the JSON config, which
 * ParameterConfig parses. A lazily created singleton keeps the result in currentConfig, and every
 * getter reads through it. The config is loaded once, in the constructor, and each text asset is
 * unloaded as soon as its text has been read.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace MIVEFEN 
{
    namespace ProjectPluginParameters
    {
            public class ParameterManager {

                /// <summary>
                /// Created on first use of Instance or EnsureInstance and kept for the rest of the
                /// run.
                /// </summary>
                static ParameterManager instance;
                
                /// <summary>
                /// The platform name is appended to this prefix; a platform text of "android" gives
                /// the resource "project-plugin-params-config-android".
                /// </summary>
                public const string ResourceConfigPath = "project-plugin-params-config-";
                public const string ResourceCurrentPlatformPath = "project-plugin-params-current";

                /// <summary>
                /// Null when LoadConfig finds no asset, in which case every getter throws
                /// NullReferenceException.
                /// </summary>
                public ParameterConfig currentConfig;

                public ParameterManager() {
                    currentConfig = LoadConfig();
                }

                /// <summary>
                /// Gets the instance. Guaranteed not null.
                /// </summary>
                /// <value>The instance.</value>
                public static ParameterManager Instance
                {
                    get 
                    {
                        EnsureInstance();
                        return instance;
                    }
                }

                /// <summary>
                /// Ensures the instance is not null.
                /// </summary>
                public static void EnsureInstance()
                {
                    if (instance == null)
                    {
                        instance = new ParameterManager();
                    }
                }

                public string Get(string key) {
                    return currentConfig.Get(key);
                }

                public bool GetBool(string key) {
                    string value = Get(key);

                    // Only the exact strings "YES" and "true" count as true, so "yes", "True" or
                    // "1" give false. A missing key throws before this comparison is reached.
                    return value == "YES" || value == "true";
                }


                /// <summary>
                /// Gets the int parameter or 0 in case of parsing error
                /// </summary>
                /// <returns>The int.</returns>
                /// <param name="key">Key.</param>
                public int GetInt(string key) {
                    string value = Get(key);

                    int result = 0;

                    // TryParse leaves result at 0 on failure, so "12" gives 12, while "12.5" or ""
                    // give 0 plus a warning. Building that warning loads the platform asset again
                    // to name the platform.
                    if(!int.TryParse(value, out result)) {
                        Debug.LogWarning("Value at " + GetCurrentPlatformString() + ": " +key + " is not an int!");
                    }
                    return result;
                }

                public Dictionary<string, string> GetAll(Predicate<string> predicate) {
                    return currentConfig.GetAll(predicate);
                }

                private static string GetCurrentPlatformString() {
                    //load platform config
                    TextAsset platformConfigJson = Resources.Load<TextAsset>(ResourceCurrentPlatformPath);
                    string platformName = string.Empty;

                    // The TextAsset bool check covers a missing asset. When it is absent the name
                    // stays empty, and LoadConfig then looks up the bare prefix.
                    if(platformConfigJson) {
                        platformName = platformConfigJson.text;
                        Resources.UnloadAsset(platformConfigJson);
                    } else {
                        Debug.LogError("No platform config at path: " + ResourceCurrentPlatformPath);
                    }

                    return platformName;
                }

                public static ParameterConfig LoadConfig() {
                    //load platform config
                    string platformName = GetCurrentPlatformString();

                    //load params for platform at path
                    TextAsset configJson = Resources.Load<TextAsset>(ResourceConfigPath + platformName);

                    // Returns null instead of throwing, which leaves the constructor's
                    // currentConfig null.
                    if(!configJson) {
                        Debug.LogError("No config at path: " + ResourceConfigPath + platformName);
                        return null;
                    }

                    ParameterConfig config = ParameterConfig.FromJson(configJson.text);

                    // Unloaded after parsing, since only the parsed ParameterConfig is kept.
                    Resources.UnloadAsset(configJson);
                
                    return config;
                }
        }
    }
}
