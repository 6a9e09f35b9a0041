using UnityEngine;

namespace GameScripts
{
    /// <summary>
    /// The one T of the game, kept across scene loads: found in the scene or created on first use.
    /// </summary>
    public class PersistentSingleton<T> : MonoBehaviour where T : Component
    {
        #region Variables

        private static T _instance;

        #endregion

        #region Properties

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        GameObject obj = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(obj);
                        _instance = obj.AddComponent<T>();
                    }
                }

                return _instance;
            }
        }

        #endregion

        #region MonoBehaviour callbacks

        protected virtual void Awake()
        {
            if (_instance == null || _instance == this as T)
            {
                _instance = this as T;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        #endregion
    }
}
