/*
 * Compares the iOS version from Unity's operating system string with a given version, for
 * StoreService's choice of iOS store URLs.
 */
using UnityEngine;

namespace Store
{
    class OSes
    {
        public static int CompareIOSVersionTo(string to)
        {
            string version = OSes.GetIOSVersionAsString();
            // Turning '.0.0' into '.0' makes '6.0.0' compare equal to '6.0'; Version otherwise
            // ranks the shorter form lower.
            System.Version operatingSystemVersion = new System.Version(version.Replace(".0.0", ".0"));
            System.Version other = new System.Version(to.Replace(".0.0", ".0"));

            int result = operatingSystemVersion.CompareTo(other);
            Debug.Log("Version " + version + " comparedTo " + to + ": " + result);
            return result;
        }

        public static string GetIOSVersionAsString()
        {
            string os = GetOperatingSystemVersion();
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Keeps the text after the last space, so a string ending in ' 7.1.2' yields
                // '7.1.2'.
                return os.Substring(os.LastIndexOf(' ') + 1);
            }
            throw new System.InvalidOperationException("Operation not meaningful on " + os);
        }

        private static string GetOperatingSystemVersion()
        {
            return SystemInfo.operatingSystem;
        }
    }
}
