using UnityEngine;

/// <summary>
/// The free-hero chest card in the hero list: it shows the portrait and name of the hero the
/// chest can give.
/// </summary>
public class FreeHeroCardChest : MonoBehaviour
{
    [SerializeField] private UISprite m_portrait;
    [SerializeField] private UILabel m_heroName;

    private sbyte m_heroAutoID = -1;

    public void SetHero(sbyte autoID)
    {
        m_heroAutoID = autoID;

        if (m_portrait != null)
        {
            m_portrait.spriteName = "portrait" + m_heroAutoID.ToString("D3");
        }

        if (m_heroName != null)
        {
            for (int i = 0; i < HeroSelectionTemplate.allHeroes.Count; i++)
            {
                HeroStats hero = HeroSelectionTemplate.allHeroes[i];
                if (hero != null && hero.AutoID == m_heroAutoID)
                {
                    m_heroName.text = hero.displayName;
                    break;
                }
            }
        }
    }
}
