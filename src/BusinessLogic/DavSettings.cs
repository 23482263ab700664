/*
 * Loads userSetting.json from the ElreNo folder under the user's application data into a static
 * map of strings, which GetDavValue then reads. LoadDavSettings has to run before any lookup, and
 * each call replaces the whole map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Script.Serialization;

namespace ElreNo.BusinessLogic
{
    /// <summary>
    /// Reads userSetting.json, one flat JSON object of strings, from the user's ElreNo folder.
    /// </summary>
    public static class DavSettings
    {
        private static Dictionary<string, string> _values = new Dictionary<string, string>();

        public static string SettingsFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ElreNo"); }
        }

        public static string SettingsFile
        {
            get { return Path.Combine(SettingsFolder, "userSetting.json"); }
        }

        public static void LoadDavSettings()
        {
            Dictionary<string, string> values = null;
            try
            {
                string json = File.ReadAllText(SettingsFile);
                values = new JavaScriptSerializer().Deserialize<Dictionary<string, string>>(json);
            }
            catch (Exception ex)
            {
                Debug.DebugMessage(2, "error in LoadDavSettings() " + ex.Message, true);
            }
            // A failed read or parse, such as a missing file or text that isn't a JSON object of
            // strings, is logged and leaves an empty map. A JSON null also gives an empty map.
            // Values from an earlier load never survive a failed one.
            _values = values ?? new Dictionary<string, string>();
        }

        public static string GetDavValue(string key)
        {
            string value;
            // A key that isn't there gives null rather than throwing.
            return _values.TryGetValue(key, out value) ? value : null;
        }
    }
}
