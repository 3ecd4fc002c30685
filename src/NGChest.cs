/*
 * Animates a chest built from base, glow and top sprites. Play stores a callback and, after one
 * unscaled second, restarts the opening tweens and turns on the glow and open effects. OnTweenEnd
 * fires the callback. Reset runs from Awake and stops a pending start, rewinds and disables the
 * tweens, hides the effects and clears the openable state.
 */
using UnityEngine;
using Melmera;

public class NGChest : MonoBehaviour
{
  [SerializeField]
  private GameObject m_openFX;

  [SerializeField]
  private UITweener[] m_tweens;

  [SerializeField]
  private UITweener m_openableTween;

  [SerializeField]
  private UISprite m_topSprite;

  [SerializeField]
  private UISprite m_baseSprite;

  [SerializeField]
  private UISprite m_fxSprite;

  [SerializeField]
  private GameObject m_readtFx;

  /// <summary>
  /// Nullable, so the first SetOpenable call always applies even when the value is false.
  /// </summary>
  private bool? m_openable;

  private System.Action m_onTweenEnd;

  public int depth { get { return m_baseSprite.depth; }
    // Keeps the layer order base, then glow one above, then top two above.
    set{
      m_baseSprite.depth = value;
      m_fxSprite.depth = value+1;
      m_topSprite.depth = value+2;
    }
  }

  public Color color { get { return m_baseSprite.color; } set
    {

      if (m_baseSprite.color.Equals(value)) return;

      m_baseSprite.color = value;
      m_fxSprite.color = value;
      m_topSprite.color = value;
    }
  }

  void Awake()
  {
    Reset();
  }

  public void OnTweenEnd()
  {
    // Cleared after firing so a later OnTweenEnd does not run the same callback again.
    m_onTweenEnd.Fire();
    m_onTweenEnd = null;
  }

  public void SetChestSprite(byte id)
  {
    // Returns early when the base already uses this id, so the sprites are not reassigned.
    if (m_baseSprite.spriteName.Equals("chest_" + id.ToString("D2") + "_base")) return;

      m_baseSprite.spriteName = "chest_" + id.ToString("D2") + "_base";
      m_topSprite.spriteName = "chest_" + id.ToString("D2") + "_top";
      m_fxSprite.spriteName = "chest_" + id.ToString("D2") + "_glow";
  }

  public void Play(System.Action onComplete)
  {
    m_onTweenEnd = onComplete;

    StartCoroutine(StartAnimation());
  }

  private System.Collections.IEnumerator StartAnimation()
  {
    yield return new WaitForUnscaledSeconds(1f);

    for (int i = 0, n = m_tweens.Length; i < n; i++)
    {
      m_tweens[i].ResetToBeginning();
      m_tweens[i].PlayForward();
    }

    m_fxSprite.transform.parent.gameObject.SetActive(true);
    m_openFX.SetActive(true);
  }

  public void Reset()
  {
    // Stops a pending StartAnimation, so a Play that is cut short does not restart the tweens
    // later.
    StopAllCoroutines();

    for (int i = 0, n = m_tweens.Length; i < n; i++)
    {
      // Leaves each tween at its starting pose and disabled until Play runs.
      m_tweens[i].PlayForward();
      m_tweens[i].ResetToBeginning();
      m_tweens[i].enabled = false;
    }

    m_openFX.SetActive(false);
    m_fxSprite.transform.parent.gameObject.SetActive(false);
    SetOpenable(false);

    m_onTweenEnd = null;
  }

  public void SetOpenable(bool value)
  {
    // Does nothing when the value is unchanged, so the openable tween is not restarted.
    if (m_openable.HasValue && m_openable.Value == value) return;

    m_readtFx.SetActive(value);

    m_openable = value;

    var fxGO = m_fxSprite.transform.parent.gameObject;
    if (fxGO.activeSelf != value)
      fxGO.SetActive(value);

    if (value)
      m_openableTween.PlayForward();
    else{
      m_openableTween.ResetToBeginning();
      m_openableTween.enabled = false;
    }
  }
}
