/*
 * On an animation event, plays on each Animation the clip named at the same index in
 * nomeDaAnimacao.
 */
using UnityEngine;

public class AnimationEventObjects : MonoBehaviour {
    public Animation[] objectToActivate;
    public string[] nomeDaAnimacao;

    void OnPlayAnimation(){
        int index = 0;
        foreach (Animation animation in objectToActivate) {
            animation.Play(nomeDaAnimacao[index]);
            index++;
        }
    }

}
