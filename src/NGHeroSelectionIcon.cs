/*
 * Shows one hero in the selection list: portrait, lock or free marker, level, unlock requirement,
 * selected frame and card progress. Init stores the hero and event id and draws once. UpdateIcon
 * redraws from the hero's current flags and also runs on enable while the character selection
 * panel is current. Click asks that panel to select the hero.
 */
using UnityEngine;
using Melmera.Game;

public class NGHeroSelectionIcon : MonoBehaviour
{
    public enum State { Unlocked, Locked, Free, FreeTomorrow }

    [SerializeField]private UISprite[] m_sprites;
	[SerializeField]private UILabel[] m_labels;
    [SerializeField] private UIProgressBar m_cardsBar;
    [SerializeField] private GameObject m_upgradeableEffect;

	private UIButton m_btn;
	private HeroStats m_hero;
	private byte m_eventId;

	void Awake(){
		m_btn = GetComponent<UIButton>();

		if(m_btn != null){
			m_btn.onClick.Add (new EventDelegate(Click));
		}
	}

	/// <summary>
	/// The portrait name pads the id to three digits, e.g. 7 gives portrait007; event id 1 shows
	/// the special marker and label.
	/// </summary>
	public NGHeroSelectionIcon  Init(HeroStats hero, byte eventId = 0){
		m_hero = hero;
		m_sprites[0].spriteName = "portrait"+m_hero.AutoID.ToString("D3");
		m_eventId = eventId;

		switch(m_eventId){
            case 1:
                m_sprites[3].gameObject.SetActive(true);
                m_labels[2].text = Strings.MENU_CHRISTIMAS_SPECIAL;
                break;
		}
        
		// A non-negative unlockedAtLevel is an unlock requirement: 0 asks for the tutorial, while
		// 5 shows COMPLETE_LEVEL followed by 4.
		if(m_hero.unlockedAtLevel >= 0){//Uses unlock like special
			m_labels[1].text = m_hero.unlockedAtLevel > 0 ? Strings.COMPLETE_LEVEL+(m_hero.unlockedAtLevel-1) : Strings.COMPLETE_TUTORIAL;
		}

		UpdateIcon();
		return this;
	}

    void OnEnable()
    {
        if (AbsNGUIPanel.current != null && AbsNGUIPanel.current is NGCharacterSelectionUI)
        {
            UpdateIcon();
        }
    }

    public void UpdateIcon() {
        // State priority is unlocked, then playable (Free), then freeTomorrow, then Locked.
        State state = m_hero.unlocked ? State.Unlocked : m_hero.playable ? State.Free : m_hero.freeTomorrow ? State.FreeTomorrow : State.Locked;

		switch(state){
		case State.Unlocked:
			m_sprites [1].gameObject.SetActive(false);
			break;
		case State.Free:
			m_sprites[1].spriteName = "explanation_point";
			m_sprites[1].color = new Color32 (84, 210, 21, 255);
			break;
        case State.FreeTomorrow:
            m_sprites[1].spriteName = "explanation_point";
            m_sprites[1].color = new Color32(245, 175, 0, 255);
            break;
		case State.Locked:
			m_sprites[1].spriteName = "lock_char";
			m_sprites[1].color = new Color32 (255, 255, 255, 255);
			break;
		}

		m_labels[0].gameObject.SetActive((state == State.Unlocked || state == State.Free) && m_eventId == 0);

		if(m_labels[0].gameObject.activeSelf){
			m_labels[0].text = Strings.HUD_LV+m_hero.levelCurrent;
		}

        // The requirement label replaces the status icon while the requirement is unmet or during
        // event 1.
        if ((m_hero.unlockedAtLevel >= 0 && state != State.Unlocked) || m_eventId == 1)
        {
			m_sprites[1].gameObject.SetActive(false);
			m_labels[1].gameObject.SetActive(true);
		}
		else
		{
			m_labels[1].gameObject.SetActive(false);
		}
        
		m_sprites[2].gameObject.SetActive(state == State.Free && m_hero.freeTomorrow && m_eventId == 0);

		if(AbsNGUIPanel.current != null && AbsNGUIPanel.current is NGCharacterSelectionUI && !SetUpMatch.instance.options.inStore){
			NGCharacterSelectionUI charSelUI = (NGCharacterSelectionUI)AbsNGUIPanel.current;
			bool selected = false;

			// Checks the first enemyHeroes.Count selection slots for this hero to choose the
			// frame.
			for(byte i = 0, l=(byte)SetUpMatch.instance.selectedMap.enemyHeroes.Count; i < l; i++){
				selected = charSelUI.selectedHeroAutoID[i] == m_hero.AutoID;
				if(selected){
					break;
				}
			}

			m_btn.normalSprite = selected ? "big_selected_frame" : "button_frame";
		}

        if (Constants.CARDS_SYSTEM)
        {
            // The cards bar shows for heroes that are unlocked, hold cards, or whose registered
            // icon is another one, unless an unmet level requirement applies.
            if ((m_hero.unlocked || m_hero.cardsCurrent > 0 || m_hero.nguiIcon != this) && (m_hero.unlockedAtLevel < 0 || (m_hero.unlockedAtLevel >= 0 && m_hero.unlocked)))
            {
                if (!m_cardsBar.gameObject.activeSelf)
                    m_cardsBar.gameObject.SetActive(true);

                ushort cardsCurrent = (ushort)m_hero.cardsCurrent;
                ushort cardsNextLevelAmount = m_hero.cardsNextLevelAmount;

                m_labels[3].text = m_hero.isMaxLevel ? Strings.MULTIPLAYER_MAX : Fa.faConvert(cardsCurrent.ToString()) + "/" + Fa.faConvert(cardsNextLevelAmount.ToString());
                // Progress is cards over cards needed, e.g. 3 of 10 gives 0.3, and max level fills
                // the bar; the return below keeps the bar visible, and every other path hides it.
                m_cardsBar.value = m_hero.isMaxLevel ? 1 : (float)cardsCurrent / cardsNextLevelAmount;
                m_sprites[4].color = m_hero.isMaxLevel || cardsCurrent >= cardsNextLevelAmount ? Color.green : Color.white;
                m_upgradeableEffect.SetActive(!m_hero.isMaxLevel && !(cardsCurrent < cardsNextLevelAmount));
                return;
            }
        }

        if (m_cardsBar.gameObject.activeSelf)
            m_cardsBar.gameObject.SetActive(false);
	}

	void Click(){
		if(AbsNGUIPanel.current != null && AbsNGUIPanel.current is NGCharacterSelectionUI){
			NGCharacterSelectionUI charSelUI = (NGCharacterSelectionUI)AbsNGUIPanel.current;
			// Selects only when the current slot holds a different hero.
			if(charSelUI.selectedHeroAutoID[charSelUI.curSelectHero] != m_hero.AutoID){
				charSelUI.SelectHero((byte)m_hero.AutoID);
			}
		}
	}
}
