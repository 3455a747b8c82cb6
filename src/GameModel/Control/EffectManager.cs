/*
 * Static holder for objects shared by all effects. Initlaize creates a persistent audio listener,
 * deactivates the pool root, and adds an effect root under the application object. PlayerAudio
 * moves that single listener to the given transform before playing the sound, so it needs
 * Initlaize to have run first.
 */
using UnityEngine;

namespace GameModel.Control
{
    public static class EffectManager 
    {
        static AudioListener audioListener;

        #region PoolRoot

        static Transform poolRoot;

        public static Transform PoolRoot
        {
            get
            {
                // The root is created on first access, so callers get a root even before Initlaize
                // runs.
                if (poolRoot == null)
                {
                    poolRoot = new GameObject("effectPoolRoot").transform;
                }

                return poolRoot;
            }
        }
        #endregion

        public static Transform effctRoot;
        public static void Initlaize()
        {
            GameObject go = new GameObject("AudioListener");
            audioListener = go.AddComponent<AudioListener>();
            go.AddComponent<DontDestroyOnLoad>();
            PoolRoot.gameObject.SetActive(false);


            GameObject effctRootGo = new GameObject("effectRoot");
            effctRoot = effctRootGo.transform;
            effctRoot.SetParent(GameApplication.Instance.transform, false);

        }

        public static void PlayerAudio(AudioSource audioSource,Transform t)
        {
            audioListener.gameObject.transform.position = t.transform.position;
            audioSource.Play();
        }
    }
}
