/*
 * Animation-event relay that broadcasts SkillPass1 or SkillPass2 to the parent SkillController's
 * skill at index i.
 */
using UnityEngine;

public class AnimEvents : MonoBehaviour {
    private SkillController skillController;
    void Start () {
        skillController = transform.parent.GetComponent<SkillController>();
    }
    private void SkillPass1(int i){
        skillController.skill[i].BroadcastMessage("SkillPass1");
    }
    private void SkillPass2(int i) {
        skillController.skill[i].BroadcastMessage("SkillPass2");
    }
}
