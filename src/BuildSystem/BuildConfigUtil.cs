/*
 * Static helpers that read build configuration values through BuildConfigLoader and return the
 * given default when nothing is loaded. Get, GetInt and GetBool read the current configuration,
 * Global reads the whole collection, and DevelopmentBuild reads the user settings.
 */
using System;

namespace BuildSystem
{
    public static class BuildConfigUtil
    {
        public static BuildConfigCollection.BuildConfiguration Config
        {
            get { return BuildConfigLoader.LoadConfiguration(); }
        }

        public static string Get(string key, string defValue = "")
        {
            var config = Config;

            return config != null ? config.Get(key, defValue) : defValue;
        }

        public static int GetInt(string key, int defValue = 0)
        {
            var val = Get(key, string.Empty);
            // An empty or missing value falls back to defValue; text that is not a whole number
            // makes Int32.Parse throw.
            return string.IsNullOrEmpty(val) ? defValue : Int32.Parse(val);
        }

        public static bool GetBool(string key, bool defValue = false)
        {
            var val = Get(key, string.Empty);
            // Boolean.Parse accepts only "true" or "false", in any letter case, and throws on
            // other text.
            return string.IsNullOrEmpty(val) ? defValue : Boolean.Parse(val);
        }

        public static string Global(string key, string defValue = "")
        {
            var config = BuildConfigLoader.LoadCollection();

            return config != null ? config.Get(key, defValue) : defValue;
        }

        public static bool DevelopmentBuild
        {
            get
            {
                try
                {
                    var settings = BuildConfigLoader.LoadUserSettings();
                    return settings.DevelopmentBuild;
                }
                catch (Exception)
                {
                    // Any failure while loading or reading the settings counts as a
                    // non-development build.
                    return false;
                }
            }
        }
    }
}
