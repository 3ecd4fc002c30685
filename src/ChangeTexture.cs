/*
 * Picks the iPad texture when the screen is wider than 1000 pixels and the iPhone texture
 * otherwise. It applies that texture as the main texture and sizes the sprite to the texture's
 * pixel dimensions.
 */
using UnityEngine;

public class ChangeTexture : MonoBehaviour {

    public Texture iPhoneTexture;
    public Texture iPadTexture;
    private Texture actualTexture;

    private Renderer myRenderer;

    private SimpleSprite sprite;
	
	void Start () {

       sprite = gameObject.GetComponent<SimpleSprite>();
       myRenderer = GetComponent<Renderer>();

       if (Screen.width > 1000) //iPad
       {
           actualTexture = iPadTexture;
       }
       else //iPhone
       {
           actualTexture = iPhoneTexture;
       }

       myRenderer.material.SetTexture("_MainTex", actualTexture);

       sprite.pixelPerfect = true;
       sprite.Setup( 1.000000f, 1.000000f, Vector2.zero, new Vector2( actualTexture.width, actualTexture.height ));

       // Only this component is removed after the one-time setup; the sprite and renderer keep the
       // applied texture.
       Destroy(this);
    }
}
