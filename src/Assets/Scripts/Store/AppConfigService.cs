/*
 * Loads the AppConfig asset once when built and returns a fresh copy per call, so callers' edits
 * never reach the loaded asset.
 */
using System;
using UnityEngine;

namespace Store
{
    public class AppConfigService : IAppConfigService
    {
        private static string RESOURCE_PATH = "Store/AppConfig";

        private AppConfig m_AppConfig;

        public AppConfigService()
        {
            m_AppConfig = Resources.Load<AppConfig>(RESOURCE_PATH);
            // Without the asset, construction throws.
            if (m_AppConfig == null)
            {
                throw new Exception("Resources/" + RESOURCE_PATH + ".asset missing");
            }
        }

        public AppConfig GetAppConfig()
        {
            return m_AppConfig.Clone();
        }
    }
}
