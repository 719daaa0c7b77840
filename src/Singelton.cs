using UnityEngine;

/// <summary>
/// The first access searches the scene for a T and creates one only when none is found.
/// </summary>
public class Singelton< T > : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;
    private static object _lock = new object();
    /// <summary>
    /// The field is static inside a generic class, so each T has its own flag, and only that T's
    /// OnApplicationQuit sets it.
    /// </summary>
    private static bool applicationIsQuitting = false;
    public static T instance
    {
        get
        {
            // After quit, callers get null instead of a new object, so they must handle null.
            if (applicationIsQuitting) {
                return null;
            }
            lock (_lock) {
                if (_instance == null) {
                    _instance = (T)FindObjectOfType(typeof(T));
                    int instancesNum = FindObjectsOfType(typeof(T)).Length;
                    // With several instances present, the first found is returned. None are
                    // destroyed, and none get DontDestroyOnLoad.
                    if (instancesNum > 1) {
                        return _instance;

                    }
                    else
                    {
                        if (_instance == null) {
                            GameObject singleton = new GameObject();
                            _instance = singleton.AddComponent<T>();
                            singleton.name = typeof(T).ToString();
                            // why use DontDestroyOnLoad rather than call instance when any script need one (eg.in the script's OnDesotry())
                            // when some script call instance when they are destroyed (eg. called in OnDestory), they have multiple danger
                            // 1. create a new instance (eg. exit c# standalone)
                            // 2. occur exception, end the procedure (eg. c# editor)
                            DontDestroyOnLoad(singleton);
                        }
                    }
                }
            }
            return _instance;
        }
    }

    public void OnApplicationQuit()
    {
        applicationIsQuitting = true;
    }
}
