/*
 * Generic scene singleton. Instance finds and caches the first component of type T, logging an
 * error when more than one exists and a message when none does. GetOrCreateInstance instead
 * creates a hidden, persistent GameObject with a new T whenever the cache is empty, without
 * searching the scene.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (T)FindObjectOfType(typeof(T));

                // The duplicate check runs only on the lookup that fills the cache.
                if (FindObjectsOfType(typeof(T)).Length > 1)
                {
                    Debug.LogError("[Singleton] Something went really wrong " +
                        " - there should never be more than 1 singleton!" +
                        " Reopening the scene might fix it.");
                    return _instance;
                }

                if (_instance == null)
                {
                    Debug.Log("[Singleton] Could not find singletone " + typeof(T));
                }
            }

            return _instance;
        }
    }

    public static T GetOrCreateInstance()
    {
        if (_instance == null)
        {
            var singleton = new GameObject { hideFlags = HideFlags.HideAndDontSave };
            _instance = singleton.AddComponent<T>();
            singleton.name = typeof(T).Name;

            DontDestroyOnLoad(singleton);
        }

        return _instance;
    }
}
