// Stand-in for Unity's Android bridge (AndroidJavaClass / AndroidJavaObject), a plain stand-in written
// for this project that plays a device: its uptime clock, its installed apps, moving the app to the
// background. Only the calls the game makes are known; anything else throws, as the real bridge does
// for an unknown class or method.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
  /// <summary>
  /// The device's settings. The host program fills them from the environment; tests may change them.
  /// </summary>
  public static class AndroidDevice
  {
    /// <summary>Package names of the apps installed on the device.</summary>
    public static List<string> installedPackages = new List<string>();

    /// <summary>Added to Environment.TickCount64 to give the device uptime in ms.</summary>
    public static long uptimeShiftMs;
  }

  public class AndroidJavaException : Exception
  {
    public AndroidJavaException(string message) : base(message) { }
  }

  public class AndroidJavaObject
  {
    internal readonly string javaClass;

    internal AndroidJavaObject(string javaClass) { this.javaClass = javaClass; }

    public T Call<T>(string method, params object[] args)
    {
      object result;
      if (javaClass == "android.app.Activity" && method == "moveTaskToBack") {
        Console.WriteLine("[device] moved to background");
        result = true;
      }
      else if (javaClass == "android.app.Activity" && method == "getPackageManager") {
        result = new AndroidJavaObject("android.content.pm.PackageManager");
      }
      else if (javaClass == "android.content.pm.PackageManager" && method == "getLaunchIntentForPackage"
               && args.Length == 1 && args[0] is string id) {
        result = AndroidDevice.installedPackages.Contains(id) ? new AndroidJavaObject("android.content.Intent") : null;
      }
      else {
        throw new AndroidJavaException("no method " + javaClass + "." + method);
      }
      return As<T>(result, method);
    }

    protected static T As<T>(object result, string name)
    {
      if (result == null) return default;
      if (result is T t) return t;
      throw new AndroidJavaException(name + " does not give a " + typeof(T).Name);
    }
  }

  public class AndroidJavaClass : AndroidJavaObject
  {
    public AndroidJavaClass(string className) : base(className)
    {
      if (className != "com.unity3d.player.UnityPlayer" && className != "android.os.SystemClock") {
        throw new AndroidJavaException("no class " + className);
      }
    }

    public T GetStatic<T>(string fieldName)
    {
      if (javaClass == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") {
        return As<T>(new AndroidJavaObject("android.app.Activity"), fieldName);
      }
      throw new AndroidJavaException("no static field " + javaClass + "." + fieldName);
    }

    public T CallStatic<T>(string method, params object[] args)
    {
      if (javaClass == "android.os.SystemClock" && method == "elapsedRealtime" && args.Length == 0) {
        return As<T>(Environment.TickCount64 + AndroidDevice.uptimeShiftMs, method);
      }
      throw new AndroidJavaException("no static method " + javaClass + "." + method);
    }
  }
}
