/*
 * Shows the victory or defeat banner at the end of a match. Start sets the next label and hides
 * the banners and button by moving them to z = -2000. SetAlpha, run as a coroutine, brings the
 * chosen banner to z = 0 and fades its background and text from transparent to opaque. It then
 * starts BringButton, which waits a further 0.5 before bringing the button to z = 0. Dismiss hides
 * everything again.
 */
using System.Collections;
using UnityEngine;

public class EndGameEffect : MonoBehaviour 
{
    public Transform victoryTransform;
    public Transform defeatTransform;

    public Renderer defeatBackground;
    public Renderer defeatText;

    public Renderer victoryBackground;
    public Renderer victoryText;

    public SpriteText nextText;

    public Transform buttonTransform;

    private float alphaTimer = 2f;
    private float alphaTimerCount;

    private bool colorSet;
    private Material backgroundMaterial, backgroundTextMaterial;
    private Color newColor;

    void Start()
    {
        nextText.Text = Strings.MULTIPLAYER_POST_MATCH_NEXT;

        Dismiss();
    }

    /// <summary>
    /// The deltaTime argument is fixed for the whole fade and counted once per frame, rather than
    /// re-read each frame.
    /// </summary>
    public IEnumerator SetAlpha(bool victory, float deltaTime) 
    {
        // The banner and its materials are chosen once per fade; colorSet is cleared after the
        // fade so the next call can choose again.
        if (!colorSet) {

            if (victory) {

                victoryTransform.localPosition = new Vector3(victoryTransform.localPosition.x, victoryTransform.localPosition.y, 0f);
                backgroundMaterial = victoryBackground.material;
                backgroundTextMaterial = victoryText.material;

            } else {

                defeatTransform.localPosition = new Vector3(defeatTransform.localPosition.x, defeatTransform.localPosition.y, 0f);

                backgroundMaterial = defeatBackground.material;
                backgroundTextMaterial = defeatText.material;
            }

            newColor = backgroundMaterial.color;
            colorSet = true;
        }
            
        // Alpha is counter divided by alphaTimer. With deltaTime 0.5 the frames show 0, 0.25, 0.5
        // and 0.75, and then alpha is set to exactly 1 below.
        while (alphaTimerCount < alphaTimer) {

            newColor.a = alphaTimerCount / alphaTimer;
            backgroundMaterial.SetColor("_Color", newColor);
            backgroundTextMaterial.SetColor("_Color", newColor);
            alphaTimerCount += deltaTime;
            yield return null;
        }

        // Resetting the counter lets BringButton reuse it for its own 0.5 wait.
        alphaTimerCount = 0f;
        colorSet = false;

        newColor.a = 1f;
        backgroundMaterial.SetColor("_Color", newColor);
        backgroundTextMaterial.SetColor("_Color", newColor);
            
        // The button step starts as a separate coroutine on this component, so this component must
        // be active for the button to appear.
        StartCoroutine(BringButton(deltaTime));
    }

    private IEnumerator BringButton(float deltaTime)
    {
        while (alphaTimerCount < 0.5f)
        {
            alphaTimerCount += deltaTime;
            yield return null;
        }

        buttonTransform.localPosition = new Vector3(buttonTransform.localPosition.x, buttonTransform.localPosition.y, 0f);
    }

    public void Dismiss() 
    {
        buttonTransform.localPosition = new Vector3(buttonTransform.localPosition.x, buttonTransform.localPosition.y, -2000f);
        victoryTransform.localPosition = new Vector3(victoryTransform.localPosition.x, victoryTransform.localPosition.y, -2000f);
        defeatTransform.localPosition = new Vector3(defeatTransform.localPosition.x, defeatTransform.localPosition.y, -2000f);
    }
}
