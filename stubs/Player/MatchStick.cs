// Stands in for NGUI's touch routing to the match's movement joystick (UICamera sends OnPress/OnDrag
// to the widget under the finger): a finger that moves (`drag X Y`) pushes the stick by how far it
// moved from where it was; the stick holds there until a new finger comes down (`touch X Y`).
using UnityEngine;

public class MatchStick : MonoBehaviour
{
    bool pressed;

    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch t = Input.GetTouch(i);
            if (t.phase == TouchPhase.Began && pressed)
            {
                pressed = false;
                SendMessage("OnPress", false);
            }
            else if (t.phase == TouchPhase.Moved)
            {
                if (!pressed)
                {
                    pressed = true;
                    SendMessage("OnPress", true);
                }
                SendMessage("OnDrag", t.deltaPosition);
            }
        }
    }
}
