/*
 * Collects a 1–5 star rating and a typed suggestion, posts them as a web form, and grants the
 * configured card and gem rewards on success. OnEnable lays out the reward row from
 * Constants.feedbackConfig and clears the rating. The RateN methods are button hooks that feed
 * Rate, which sets m_rate and the star objects. SendFeedback checks both fields, blocks input,
 * shows a waiting message and starts SendFeedbackRoutine. That routine posts the form (or only
 * logs it when DebugU.enabled), then shows result popups whose OK buttons fire onFinish and drop
 * its subscribers.
 */
using System;
using System.Collections;
using UnityEngine;
using Melmera;

public class FeedbackPopup : MonoBehaviour
{
    /// <summary>
    /// Endpoint the routine posts to; all field values go in the WWWForm body.
    /// </summary>
    private const string FORMS_POST = "https://docs.google.com/forms/d/e/FORM_ID_PLACEHOLDER/formResponse?";

    [SerializeField]
    private UILabel[] m_labels;
    [SerializeField]
    private UITweener[] m_tweens;
    [SerializeField]
    private GameObject[] m_stars;
    [SerializeField]
    private UIGrid m_contentGrid;
    [SerializeField]
    private UIGrid m_rewardGrid;
    [SerializeField]
    private GameObject[] m_rewards;
    [SerializeField]
    private UISprite m_heroIcon;
    [SerializeField]
    private GameObject m_blocker;

    /// <summary>
    /// Current rating, where 0 means none chosen; Rate keeps it within 0..5.
    /// </summary>
    private byte m_rate;

    /// <summary>
    /// Raised with the send result when the user closes the final message; each of those callbacks
    /// sets it to null right after firing it.
    /// </summary>
    public event Action<bool> onFinish;

	private void Start()
    {
        // Label 0 doubles as the suggestion input, so its starting text is the prompt string;
        // SendFeedback looks for that prompt to detect an empty suggestion.
        m_labels[0].text = Strings.FEEDBACK_SUGESTION;
        m_labels[1].text = Strings.FEEDBACK_TITLE;
        m_labels[2].text = string.Format(Strings.FEEDBACK_DESC, "Legendary Heroes");
        m_labels[3].text = Strings.FEEDBACK_RATE;
        m_labels[4].text = Strings.POPUP_SEND;
        m_labels[5].text = Strings.POPUP_CANCEL;
	}

    private void OnEnable()
    {
        m_blocker.SetActive(false);

        // The reward row shows only when a config exists and at least one reward is positive, so
        // the inner checks can read the config without a null test.
        m_rewardGrid.gameObject.SetActive(Constants.feedbackConfig != null && (Constants.feedbackConfig.cardReward > 0 || Constants.feedbackConfig.gemReward > 0));
        if (m_rewardGrid.gameObject.activeSelf)
        {
            m_rewards[0].SetActive(Constants.feedbackConfig.cardReward > 0);
            if (m_rewards[0].activeSelf)
            {
                // The portrait sprite name is zero-padded to three digits, e.g. lastHeroId 7 gives
                // "portrait007".
                m_heroIcon.spriteName = "portrait" + Constants.feedbackConfig.lastHeroId.ToString("D3");
                m_labels[6].text = "+" + Constants.feedbackConfig.cardReward;
            }

            m_rewards[1].SetActive(Constants.feedbackConfig.gemReward > 0);
            if (m_rewards[1].activeSelf)
            {
                m_labels[7].text = "+" + Constants.feedbackConfig.gemReward;
            }
        }

        // Both grids are flagged so they lay out again around the children just toggled.
        m_rewardGrid.repositionNow = true;

        m_contentGrid.repositionNow = true;

        // Every opening starts with no rating.
        Rate(0);
    }

    private void Rate(int rate)
    {
        // The clamp keeps the value within 0..5 before the byte cast.
        m_rate = (byte)Mathf.Clamp(rate, 0, 5);
        for (int i = 0; i < 5; i++)
        {
            // A star object is active only for positions above the rating: with rate 3, stars 0–2
            // are hidden and 3–4 shown; with 0 all five are shown.
            m_stars[i].SetActive(m_rate < i + 1);
        }
    }

    public void Rate1()
    {
        Rate(1);
    }

    public void Rate2()
    {
        Rate(2);
    }

    public void Rate3()
    {
        Rate(3);
    }

    public void Rate4()
    {
        Rate(4);
    }

    public void Rate5()
    {
        Rate(5);
    }

    public void SendFeedback()
    {
        // The suggestion counts as missing while label 0 still contains the prompt text, and a
        // rating of 0 counts as missing.
        var noSuggestion = m_labels[0].text.Contains(Strings.FEEDBACK_SUGESTION);
        var noRating = m_rate <= 0;

        // Tweens are reset first so the warnings replay on every failed attempt; tween 0 flags the
        // suggestion, tween 1 the rating.
        for (int i = 0; i < m_tweens.Length; i++)
            m_tweens[i].ResetToBeginning();

        if (noSuggestion) m_tweens[0].PlayForward();
        if (noRating) m_tweens[1].PlayForward();

        if (noSuggestion || noRating)
            return;

        // The blocker stops further input while the request runs; the waiting message gets 60 and
        // a callback that shows the connection-failure message.
        m_blocker.SetActive(true);
        Melmera.Singleton<UIPopup>.instance.WaitingMessage(Strings.IAP_WAITING, 60, delegate { Melmera.Singleton<UIPopup>.instance.Message(Strings.FEEDBACK_CONNECTION_FAIL, Strings.POPUP_OK, null); });
        CoroutineHelper.StartCoroutine(SendFeedbackRoutine());
    }

    public IEnumerator SendFeedbackRoutine()
    {
        var success = false;

        // Body of the summary field; the slots take rating, system language, app version, stored
        // play count and suggestion, e.g. "Rate: 4\nLang: ...".
        var baseString = "Rate: {0}\n" +
                            "Lang: {1}\n" +
                            "Version: {2}\n" +
                            "PlayTimes: {3}\n" +
                            "Sugestion: {4}";

        var sugestion = m_labels[0].text;

        if (!DebugU.enabled)
        {
            WWWForm postForm = new WWWForm();
            // Two fields are sent: the bare rating and the formatted summary.
            postForm.AddField("entry.975739526", m_rate); //ratting                            
            postForm.AddField("entry.1847150678", string.Format(baseString, m_rate, Application.systemLanguage, Application.version, PlayerPrefs.GetInt(SaveKey.GAMEFLOW_PLAYTIMES), sugestion)); //feedback

            using (WWW www = new WWW(FORMS_POST, postForm))
            {
                // Polls once per frame until the request completes.
                while (!www.isDone)
                    yield return null; // Wait for request to finish

                // Any non-empty error string counts as failure.
                success = string.IsNullOrEmpty(www.error);
            }
        }
        else
        {
            // In debug mode nothing is sent; the summary is only logged and treated as a success.
            Debug.LogWarning("Form:\n" + string.Format(baseString, m_rate, Application.systemLanguage, Application.version, PlayerPrefs.GetInt(SaveKey.GAMEFLOW_PLAYTIMES), sugestion));
            success = true;
        }

        yield return new WaitForEndOfFrame();

        if (success)
        {
            // The answered flag is saved only after a successful send.
            PlayerPrefs.SetInt("feedbackAnswered", 1);

            if (Constants.feedbackConfig != null)
            {
                // The card reward goes to lastHeroId, cast to byte.
                if (Constants.feedbackConfig.cardReward > 0)
                    ChestUI.SetRewardedVideoCard((byte)Constants.feedbackConfig.lastHeroId, Constants.feedbackConfig.cardReward);

                if (Constants.feedbackConfig.gemReward > 0)
                    Profile.instance.AddCrystals(Constants.feedbackConfig.gemReward, true);
            }

            var store = "Play Store";
            // Ratings of 4 or 5 also offer the store review page; either choice then leads to the
            // same success message.
            if (m_rate >= 4)
            {
                Melmera.Singleton<UIPopup>.instance.TwoOptions(string.Format(Strings.FEEDBACK_SUCCESS_REVIEW, "Legendary Heroes", store),
                                                               Strings.POPUP_OK,
                                                               Strings.POPUP_CANCEL,
                                                               delegate //accept
                                                               {
                                                                   Application.OpenURL("https://play.google.com/store/apps/details?id=im.melrolia.legendaryheroes");
                                                                   // Each message callback fires onFinish with the
                                                                   // result and then clears it, so old subscribers are
                                                                   // not called again on a later send.
                                                                   Melmera.Singleton<UIPopup>.instance.Message(Strings.FEEDBACK_SUCCESS, Strings.POPUP_OK, delegate { onFinish.Fire(success); onFinish = null;});
                                                               },
                                                               delegate //cancel
                                                               {
                                                                   Melmera.Singleton<UIPopup>.instance.Message(Strings.FEEDBACK_SUCCESS, Strings.POPUP_OK, delegate { onFinish.Fire(success); onFinish = null; });
                                                               },
                                                               "");
            }
            else
            {
                Melmera.Singleton<UIPopup>.instance.Message(Strings.FEEDBACK_SUCCESS, Strings.POPUP_OK, delegate { onFinish.Fire(success); onFinish = null; });
            }
        }
        else
        {
            // The failure path also fires onFinish, here with false.
            Melmera.Singleton<UIPopup>.instance.Message(Strings.FEEDBACK_CONNECTION_FAIL, Strings.POPUP_OK, delegate { onFinish.Fire(success); onFinish = null; });
        }
    }
}
