/*
 * Holds store ids and product names as a Unity asset, serving the full name and each platform's
 * app id through IApp; AppConfigService hands out copies made by Clone.
 */
using UnityEngine;

namespace Store
{
    public class AppConfig : ScriptableObject, IApp
    {
        public string m_FullProductName;
        public string m_ProductId;
        public string m_ShortProductName;
        public string m_AppIdIOS;
        public string m_AppIdOSX;
        public string m_AppIdMetro;
        public string m_AppIdAndroid;

        public string GetAppName()
        {
            return m_FullProductName;
        }

        public string GetAppIdIOS()
        {
            return m_AppIdIOS;
        }

        public string GetAppIdAndroid()
        {
            return m_AppIdAndroid;
        }

        public string GetAppIdOSX()
        {
            return m_AppIdOSX;
        }

        public string GetAppIdWinRT()
        {
            return m_AppIdMetro;
        }

        /// <summary>
        /// Shallow copy; all fields are strings, so reassigning a field on the copy leaves the
        /// loaded asset unchanged.
        /// </summary>
        public AppConfig Clone()
        {
            return (AppConfig)MemberwiseClone();
        }
    }
}
