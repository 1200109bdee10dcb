/*
 * Decides per app version whether ads stay enabled, using one PlayerPrefs string that records the
 * last app version the server unlocked. ShouldCheckServerConfig tells whether a request is needed.
 * The CheckServerConfig coroutine fetches a ConfigResponse for this bundle identifier and hands it
 * to a callback, which is expected to pass it to ApplyServerConfig. ApplyServerConfig either saves
 * the version as checked or sets FancyAds.activeOnServer. DeleteCheckedVersion clears the record
 * so the next check asks the server again.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Fancy.Mob.Internal.Ads
{
    public static class AdsServerConfig
    {
        const string PREFS_ADS_CHECKED_VERSION = "FancyMob_AdsCheckedVersion";

        /// <summary>
        /// Fallback returned when nothing is saved; a stored value equal to it also counts as never
        /// checked.
        /// </summary>
        const string ADS_CHECKED_VERSION_EMPTY = "0";
        const string SERVER_CONFIG_URL = "https://www.config-server.example/api/app/getConfig";
        const int SERVER_CONFIG_ENABLE_ADS = 1;

        /// <summary>
        /// Returns false only when the saved version equals Application.version. For example, a
        /// saved "1.2" with the app at "1.3" returns true, so every app update triggers a fresh
        /// check.
        /// </summary>
        public static bool ShouldCheckServerConfig()
        {
            string checkedVersion = PlayerPrefs.GetString(PREFS_ADS_CHECKED_VERSION, ADS_CHECKED_VERSION_EMPTY);
            if (checkedVersion == ADS_CHECKED_VERSION_EMPTY)
            {
                return true; // first time check
            }
            else if (checkedVersion == Application.version)
            {
                return false;
            }
            return true;
        }

        public static void SaveVersionAsChecked(string version)
        {
            PlayerPrefs.SetString(PREFS_ADS_CHECKED_VERSION, version);
            // Saves immediately so the flag survives a crash or kill before the next automatic
            // PlayerPrefs flush.
            PlayerPrefs.Save();
        }

        public static void DeleteCheckedVersion()
        {
            PlayerPrefs.DeleteKey(PREFS_ADS_CHECKED_VERSION);
            PlayerPrefs.Save();
        }

        public static IEnumerator CheckServerConfig(Action<ConfigResponse> onResponse)
        {
            string bundleId = Application.identifier;
            string url = $"{SERVER_CONFIG_URL}?app={bundleId}";
            // The using block disposes the request after the callback has run.
            using (UnityWebRequest request = UnityWebRequest.Get(url))
            {
                // Suspends until the request finishes, so this only works when driven as a
                // coroutine.
                yield return request.SendWebRequest();

                // Stays null on a network error, an HTTP error or JSON that cannot be parsed.
                ConfigResponse response = null;
                if (request.isNetworkError || request.isHttpError)
                {
                    Debug.LogError(request.error);
                }
                else
                {
                    response = JsonUtility.FromJson<ConfigResponse>(request.downloadHandler.text);
                    if (response == null)
                    {
                        Debug.LogError("Failed to parse json.");
                    }
                }

                // The callback is invoked on every outcome, with null standing for any failure.
                if (onResponse != null)
                {
                    onResponse(response);
                }
            }
        }

        /// <summary>
        /// With status 1 and a version equal to the app's, an ads_enabled of 1 saves the version,
        /// so later launches skip the check. Any other ads_enabled value turns activeOnServer off
        /// without saving, so the next launch asks again. With status 1 and a different version,
        /// the current version is saved. Any other status sets activeOnServer to true and saves
        /// nothing.
        /// </summary>
        public static void ApplyServerConfig(ConfigResponse response)
        {
            if (response.status == 1)
            {
                string appVersion = Application.version;
                if (response.version == appVersion)
                {
                    if (response.ads_enabled == SERVER_CONFIG_ENABLE_ADS)
                    {
                        Debug.Log($"[FancyAds] Unlock ads for version {appVersion}");
                        SaveVersionAsChecked(appVersion);
                    }
                    else
                    {
                        Debug.Log($"[FancyAds] Disable ads for version {appVersion}");
                        FancyAds.activeOnServer = false;
                    }
                }
                else
                {
                    Debug.Log($"[FancyAds] Unlock ads for this version {appVersion}");
                    SaveVersionAsChecked(appVersion);
                }
            }
            else
            {
                FancyAds.activeOnServer = true;
            }
        }
    }


    /// <summary>
    /// JsonUtility maps JSON keys onto these public fields by name, so the snake_case names must
    /// match the server's keys.
    /// </summary>
    [Serializable]
    public class ConfigResponse
    {
        public int status;
        public string msg;
        public int ads_enabled;
        public string version;
    }
}
