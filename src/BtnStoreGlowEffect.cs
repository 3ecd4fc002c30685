/*
 * Fades and scales a glow over a store button using two renderers and a glow transform.
 * SetEffectActive turns the component on or off. Turning it off first resets both colors to fully
 * transparent white, the glow scale to 0.5 and the timer to zero. Turning it on starts the timer
 * at gapTime.
 */
using UnityEngine;

public class BtnStoreGlowEffect : MonoBehaviour
{
    public Renderer whiteButton;

    public Renderer glowRenderer;

    public Transform glow;

    public float alhpaLimit;

    public float ScaleLimit;

    private float timer;

    public float wholeAnimationTime = 1.5f;
    public float gapTime = 4f;

    private bool effectActive = true;
    
    public void Start()
	{	
        ResetVariables();
	}

    private void ResetVariables()
    {
        timer = 0;
        whiteButton.material.SetColor("_Color", new Color(1f, 1f, 1f, 0f));
        glowRenderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 0f));
        glow.localScale = new Vector3(0.5f, 0.5f, 0.5f);
    }

    public void SetEffectActive(bool turnOn)
    {
        effectActive = turnOn;
        if(!turnOn)
        {
            ResetVariables();
            enabled = false;
        }
        else
        {
            timer = gapTime;
            enabled = true;
        }
    }
    
    private void Update()
    {
    }

    /// <summary>
    /// Adds the same alpha step to both materials, but only when the white button's resulting alpha
    /// stays within 0 to 1. For example, 0.9 plus 0.2 is skipped and both colors stay as they were.
    /// </summary>
    private void SetAlpha(float alphaToAdd)
    {
        if(whiteButton.material.color.a + alphaToAdd >= 0f && whiteButton.material.color.a + alphaToAdd <= 1f)
        {
            whiteButton.material.SetColor(("_Color"), new Color(1f, 1f, 1f, whiteButton.material.color.a + alphaToAdd));
            glowRenderer.material.SetColor(("_Color"), new Color(1f, 1f, 1f, glowRenderer.material.color.a + alphaToAdd));
        }
    }
}
