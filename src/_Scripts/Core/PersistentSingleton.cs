using UnityEngine;

namespace GameScripts
{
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
    }
}
