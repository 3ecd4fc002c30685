using UnityEngine;

/// <summary>
/// State of a buy/select button on a hero, item or map card. Locked buttons are disabled; the
/// other states leave the button pressable.
/// </summary>
public class GUIButtonState : MonoBehaviour
{
    public enum State
    {
        Buyable,
        Locked,
        Unlock,
        Selected
    }

    public State state = State.Buyable;

    /// <summary>
    /// Price is in gold (true) or crystals (false).
    /// </summary>
    public bool isGold;

    /// <summary>
    /// Re-evaluates the state once the card is filled: an item card whose item is already owned
    /// shows as unlocked instead of buyable.
    /// </summary>
    public void Start()
    {
        if (state == State.Buyable)
        {
            ItemTemplate item = GetComponentInParent<ItemTemplate>();
            if (item != null && item.GetAttributes() != null && item.GetAttributes().itemQuantity > 0)
                state = State.Unlock;
        }
        UpdateButton();
    }

    public void ChangeState(State newState)
    {
        state = newState;
        UpdateButton();
    }

    public void SetBoughtHero(bool bought)
    {
        state = bought ? State.Unlock : State.Buyable;
        UpdateButton();
    }

    public void UpdateButton()
    {
        EZGUIButton button = GetComponent<EZGUIButton>();
        if (button != null)
            button.SetControlState(state == State.Locked ? EZGUIButton.CONTROL_STATE.Disabled : EZGUIButton.CONTROL_STATE.Default);
    }
}
