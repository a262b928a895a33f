using UnityEngine;

/// <summary>
/// Finds an existing T in the scene, or creates a persistent GameObject with T attached.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{

    private static object _lock = new object();
    private static T _instance;

    public static T Instance
    {
        get
        {
            // Returns null once the application quits, so a new object is not made during
            // shutdown.
            if (applicationIsQuitting)
            {
                return null;
            }

            lock (_lock)
            {

                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));
                    // With more than one T in the scene it returns the first found and skips
                    // creating one.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                        return _instance;
                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = "(singleton) " + typeof(T).ToString();

                        DontDestroyOnLoad(singleton);
                    }
                }

                return _instance;
            }
        }
    }

    private static bool applicationIsQuitting = false;

    /// <summary>
    /// Set on quit; after that Instance always returns null.
    /// </summary>
    public void OnApplicationQuit()
    {
        applicationIsQuitting = true;
    }
}
