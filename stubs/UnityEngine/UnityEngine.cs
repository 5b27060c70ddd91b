// Stand-in for the Unity engine, which hosts the Store scripts: only the members that they call.
// The host's state (platform, operating system) is settable, and what the engine would show or
// open is written to the console.
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android,
        WSAPlayerX86,
        WSAPlayerX64,
        WSAPlayerARM
    }

    public class Object
    {
    }

    public class ScriptableObject : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string _Text)
        {
            text = _Text;
        }

        public string text { get; }
    }

    public static class Application
    {
        /// <summary>
        /// This is settable here so a run can choose the platform; in Unity it is read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; }

        public static void OpenURL(string _Url)
        {
            Console.WriteLine("Application.OpenURL " + _Url);
        }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get; set; } = Environment.OSVersion.VersionString;
    }

    public static class Debug
    {
        public static void Log(object _Message)
        {
            Console.WriteLine(_Message);
        }

        public static void LogWarning(object _Message)
        {
            Console.WriteLine("Warning: " + _Message);
        }

        public static void LogError(object _Message)
        {
            Console.WriteLine("Error: " + _Message);
        }
    }

    // Resources ship beside the program in Resources/: <path>.txt is a TextAsset, <path>.asset is
    // a ScriptableObject in Unity's YAML text form, whose "m_Field: value" lines fill its fields.
    public static class Resources
    {
        public static Object Load(string _Path)
        {
            return Load<Object>(_Path);
        }

        public static T Load<T>(string _Path) where T : Object
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", _Path);
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && File.Exists(path + ".txt"))
            {
                return (T)(Object)new TextAsset(File.ReadAllText(path + ".txt"));
            }
            if (!typeof(ScriptableObject).IsAssignableFrom(typeof(T)) || !File.Exists(path + ".asset"))
            {
                return null;
            }
            T asset = Activator.CreateInstance<T>();
            foreach (string line in File.ReadAllLines(path + ".asset"))
            {
                string[] pair = line.Split(':', 2);
                FieldInfo field = typeof(T).GetField(pair[0].Trim());
                if (pair.Length == 2 && field != null)
                {
                    field.SetValue(asset, Convert.ChangeType(pair[1].Trim(), field.FieldType));
                }
            }
            return asset;
        }
    }

    // The JNI bridge to the Android activity: an object keeps its class name and arguments, and
    // a call on it is written to the console.
    public class AndroidJavaObject : IDisposable
    {
        private string m_Name;

        public AndroidJavaObject(string _ClassName, params object[] _Args)
        {
            m_Name = _Args.Length == 0 ? _ClassName : _ClassName + "(" + String.Join(", ", _Args) + ")";
        }

        public void Call(string _MethodName, params object[] _Args)
        {
            Console.WriteLine(m_Name + "." + _MethodName + "(" + String.Join(", ", _Args) + ")");
        }

        public override string ToString()
        {
            return m_Name;
        }

        /// <summary>
        /// This releases nothing here, whereas Unity frees the Java reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string _ClassName) : base(_ClassName)
        {
        }

        public T GetStatic<T>(string _FieldName)
        {
            return (T)(object)new AndroidJavaObject(this + "." + _FieldName);
        }

        public T CallStatic<T>(string _MethodName, params object[] _Args)
        {
            return (T)(object)new AndroidJavaObject(this + "." + _MethodName, _Args);
        }
    }

    public static class AndroidJNI
    {
        public static IntPtr ExceptionOccurred()
        {
            // This is always zero here, so no Java exception is ever seen; Unity returns the
            // pending one.
            return IntPtr.Zero;
        }

        public static void ExceptionDescribe()
        {
        }

        public static void ExceptionClear()
        {
        }
    }
}
