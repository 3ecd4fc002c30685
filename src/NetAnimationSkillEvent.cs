using UnityEngine;

/// <summary>
/// Animation event receiver on a child of the object holding the NetSkillController; the event's int
/// picks the skill slot.
/// </summary>
public class NetAnimationSkillEvent : MonoBehaviour {
    private NetSkillController skillController;
    void Start () {
        skillController = transform.parent.GetComponent<NetSkillController>();
    }
    private void SkillPass1(int i){
        skillController.skill[i].BroadcastMessage("SkillPass1");
    }
    private void SkillPass2(int i) {
        skillController.skill[i].BroadcastMessage("SkillPass2");
    }
}
