/*
 * Holds one skin's shop data and sprites, with an unlocked flag cached from and saved to the
 * profile under skinID. SetSkin rewrites gold status and price according to build constants.
 */
using UnityEngine;

public class SkinTemplate : MonoBehaviour {
	public int intIndex;
	public int intPosition;
	public enum BACKGROUND_COLOR : byte { 
		NONE = 255,
		BLUE = 0, GREEN = 1, RED = 2, PURPLE = 3, YELLOW = 4
	};

	public BACKGROUND_COLOR backgroundColor;
	[HideInInspector] public HeroStats myHeroStats;

	public string skinID;
	public int cardID;
	public int price;
	public bool isGold;
	public bool isFree;
    private bool? m_unlocked;
    /// <summary>
    /// Checa se a skin está desbloqueada, caso negativo retorna false
    /// </summary>
    public bool unlocked
    {
        get
        {
            // Null means not loaded yet; only a stored 1 counts as unlocked.
            if (m_unlocked == null)
            {
                m_unlocked = Profile.instance.RestoreInt(skinID) == 1 ? true : false;
            }

            return m_unlocked.Value;
        }

        set
        {
            m_unlocked = value;
            // Saves under skinID on every assignment, even an unchanged one.
            Profile.instance.Save(skinID, (m_unlocked.Value ? 1 : 0), true);
        }
    }
	[HideInInspector] public bool isSelected;

	public SimpleSprite background;
	public SimpleSprite heroImage;

	public void SetSkin()
	{
		if (Constants.VERSION == Constants.VERSIONS.GP)
		{	
            if (!isGold)
            {
                isGold = true;
                // A price of 250 becomes 7300 and 249 becomes 5000; skins that are already gold
                // keep their price.
                if (price >= 250)  price = 7300;
                else 			   price = 5000; 
            }
		}
		else if (Constants.CARDS_SYSTEM)
		{
			isGold = false;
		}
	}
}
