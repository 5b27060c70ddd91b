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
            if (m_AppConfig == null)
            {
                string message = "Resources/" + RESOURCE_PATH + ".asset missing";
                throw new Exception(message);
            }
        }

        public AppConfig GetAppConfig()
        {
            return m_AppConfig.Clone();
        }
    }
}
