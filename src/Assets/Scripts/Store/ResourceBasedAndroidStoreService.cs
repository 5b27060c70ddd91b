/*
 * Decides once, on first use of the class, which Android store front to target by reading a
 * Store/AndroidStore text resource, defaulting to GooglePlay when it is absent or unrecognized;
 * OverrideAndroidStore can replace the choice at run time, and StoreService reads it to build
 * Android store links.
 */
using System;
using UnityEngine;

namespace Store
{
    public enum AndroidStore
    {
        GooglePlay,
        Amazon,
        AndroidPit
    }

    public class ResourceBasedAndroidStoreService
    {
        private static AndroidStore m_AndroidStore;

        public ResourceBasedAndroidStoreService()
        {
        }

        static ResourceBasedAndroidStoreService()
        {
            m_AndroidStore = IdentifyAndroidStore();
        }

        public static AndroidStore GetAndroidStore()
        {
            return m_AndroidStore;
        }

        private static AndroidStore IdentifyAndroidStore()
        {
            // Stays GooglePlay if reading or converting fails: a missing resource gives an empty
            // string, which ToAndroidStore rejects, and the catch only logs.
            AndroidStore identifiedAndroidStore = AndroidStore.GooglePlay;
            string androidStorePrefs = String.Empty;
            try
            {
                androidStorePrefs = ReadAndroidStorePrefs();
                identifiedAndroidStore = ToAndroidStore(androidStorePrefs);
            }
            catch (Exception oops)
            {
                Debug.LogError("Couldn't read or convert storepref '" + androidStorePrefs + "' to AndroidStore enum: " + oops);
            }
            return identifiedAndroidStore;
        }

        public static void OverrideAndroidStore(string _StorePref)
        {
            // An unknown name throws here and keeps the current store.
            m_AndroidStore = ToAndroidStore(_StorePref);
        }

        private static AndroidStore ToAndroidStore(string _StorePref)
        {
            // IsDefined is case-sensitive, so 'Amazon' parses but 'amazon' throws, even though
            // Parse ignores case.
            if (Enum.IsDefined(typeof(AndroidStore), _StorePref))
            {
                return (AndroidStore)Enum.Parse(typeof(AndroidStore), _StorePref, true);
            }
            throw new Exception(_StorePref + " not a known AndroidStore");
        }

        private static string ReadAndroidStorePrefs()
        {
            TextAsset androidStoreResource = (TextAsset)Resources.Load("Store/AndroidStore");
            if (androidStoreResource == null)
            {
                return String.Empty;
            }
            return androidStoreResource.text.Trim();
        }
    }
}
