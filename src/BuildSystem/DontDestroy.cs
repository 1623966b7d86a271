/*
 * Keeps one object alive across scene loads. The first instance moves itself to the root, since
 * DontDestroyOnLoad works on root objects, and can switch on all its children; later copies
 * destroy themselves.
 */
using UnityEngine;

namespace BuildSystem
{
    public class DontDestroy : UnityEngine.MonoBehaviour
    {
        private static DontDestroy _instance;

        [SerializeField] private bool _activateChild;
        // Use this for initialization
        private void Awake()
        {
            if (_instance != null)
            {
                Destroy(gameObject);
            }
            else
            {
                _instance = this;
                transform.parent = null;
                DontDestroyOnLoad(gameObject);

                if (_activateChild)
                {
                    for (int i = 0; i < transform.childCount; i++)
                    {
                        transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
            }
        }
    }
}
