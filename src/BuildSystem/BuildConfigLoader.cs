using System;
using BuildConfigCollection;
using LitJson;
using UnityEngine;

namespace BuildSystem
{
    /// <summary>
    /// Reads the build configuration once from the text asset Resources/BuildConfig (JSON):
    /// { "Configuration": BuildConfiguration, "UserSettings": { "DevelopmentBuild": true } },
    /// enums written by name.
    /// </summary>
    public static class BuildConfigLoader
    {
        private class BuildFile
        {
            public BuildConfiguration Configuration;
            public UserSettings UserSettings;
        }

        private static BuildFile _file;

        private static BuildFile File
        {
            get
            {
                if (_file == null)
                {
                    JsonMapper.RegisterImporter<string, PurchaseType>(s => (PurchaseType)Enum.Parse(typeof(PurchaseType), s));
                    JsonMapper.RegisterImporter<string, BuildConfigCollection.ProductType>(s => (BuildConfigCollection.ProductType)Enum.Parse(typeof(BuildConfigCollection.ProductType), s));
                    _file = JsonMapper.ToObject<BuildFile>(Resources.Load<TextAsset>("BuildConfig").text);
                }
                return _file;
            }
        }

        public static BuildConfiguration LoadConfiguration()
        {
            return File.Configuration;
        }

        /// <summary>
        /// The settings shared by all builds (AppsFlyer, Facebook ids...) are kept with the build's own.
        /// </summary>
        public static BuildConfiguration LoadCollection()
        {
            return File.Configuration;
        }

        public static UserSettings LoadUserSettings()
        {
            return File.UserSettings;
        }
    }
}
