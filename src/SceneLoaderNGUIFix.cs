/*
 * Moves every NGUI draw-call object, active and inactive, into the loader scene just before the
 * last scene unloads, so they are not destroyed with it. Once the transition ends, they are moved
 * back into whatever scene is then active. Both handlers are attached in Awake and never removed.
 */
using 
System;
using Melmera;
using UnityEngine.SceneManagement;
using SM = UnityEngine.SceneManagement.SceneManager;

[UnityEngine.AddComponentMenu("Melmera/UI/Scene Loader/NGUI Fix", 999)]
public class SceneLoaderNGUIFix : UnityEngine.MonoBehaviour {

	void Awake(){
		SceneLoader.instance.onWillUnloadLastScene += scene => {
			// The loader scene is looked up by name each time the handler runs.
			var loaderScene = SM.GetSceneByName(SceneLoader.loaderSceneName);
			foreach(var drawCall in UIDrawCall.activeList) {
				SM.MoveGameObjectToScene(drawCall.gameObject, loaderScene);
			}
			foreach(var drawCall in UIDrawCall.inactiveList) {
				SM.MoveGameObjectToScene(drawCall.gameObject, loaderScene);
			}
		};
		SceneLoader.instance.onFinishTransitionEnd += () => {
			var activeScene = SM.GetActiveScene();
			foreach(var drawCall in UIDrawCall.activeList) {
				SM.MoveGameObjectToScene(drawCall.gameObject, activeScene);
			}
			foreach(var drawCall in UIDrawCall.inactiveList) {
				SM.MoveGameObjectToScene(drawCall.gameObject, activeScene);
			}
		};
	}

}
