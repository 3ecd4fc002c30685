/*
 * One popup layout: a container, labels filled in order from Display's texts, and extra objects
 * shown and hidden with it. OnStart must run first to cache the label count. Display shows nothing
 * and returns false unless exactly that many texts arrive. For example, three labels and two texts
 * make it log "missing 1 arguments" when DebugU is enabled.
 */
using UnityEngine;

namespace Melmera
{
  [System.Serializable]
  public class UIPopupElement
  {

    public GameObject container;
    public UILabel[] labels;
    public GameObject[] misc;

    private  int textArgsCount;


    public void OnStart()
    {
      textArgsCount = labels.Length;
    }


    public bool Display(params string[] texts)
    {
      var textsCount = texts.Length;
      if (textArgsCount != textsCount)
      {
        var diff = textArgsCount - textsCount;
        if (DebugU.enabled)
          Debug.LogWarning("PopupMan: arguments count and required arguments cound mismatch, " + (diff > 0 ? "missing "  + diff + " arguments;" : "there is " + Mathf.Abs(diff) + "extra arguments"));
        return false;
      }

      for (int i = 0; i < textArgsCount && i < textsCount; i++)
      {
        labels[i].text = texts[i];
      }

      if (container != null)
        container.SetActive(true);

      if (misc != null)
      {
        for (int i = 0; i < misc.Length; i++)
        {
          misc [i].gameObject.SetActive(true);
        }
      }

      return true;
    }


    public void Hide()
    {
      if (container != null)
        container.SetActive(false);

      if (misc != null)
      {
        for (int i = 0; i < misc.Length; i++)
        {
          misc [i].gameObject.SetActive(false);
        }
      }
    }
  }
}
