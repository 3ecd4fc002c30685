using System;
using UnityEngine.SceneManagement;

namespace Melmera
{
    /// <summary>
    /// Additive scene loader: a loader scene stays loaded while the last scene unloads and the
    /// next one comes in. The game loads its scenes through LoadingManager, so nothing here raises
    /// these events; listeners such as SceneLoaderNGUIFix only subscribe.
    /// </summary>
    public class SceneLoader : Singleton<SceneLoader>
    {
        public static string loaderSceneName = "SceneLoader";

        public event Action<Scene> onWillUnloadLastScene;
        public event Action onFinishTransitionEnd;

        protected override void Awake()
        {
            InitSinglenton(true);
        }
    }
}
