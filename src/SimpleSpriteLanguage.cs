/*
 * Sets the sprite's material and pixel size to match the current language, English or Portuguese,
 * at start or whenever StartMe is called again.
 */
using UnityEngine;

public class SimpleSpriteLanguage : MonoBehaviour
{
	private SimpleSprite mySimpleSprite;
	public Material english;
	public Vector2 englishPixelDimensions;

	public Material portuguese;
	public Vector2 portuguesePixelDimensions;

	private Renderer myRenderer;
	
	void Start () {
		StartMe();
    }
	
	/// <summary>
	/// Components are fetched again on each call, so StartMe can be re-run on its own after a
	/// language change.
	/// </summary>
	public void StartMe(){
		mySimpleSprite = GetComponent<SimpleSprite>();
		myRenderer = GetComponent<Renderer>();

		// Both materials must be set; otherwise nothing changes.
		if(english !=null && portuguese != null){
			if(myRenderer.material != english && Constants.LANGUAGE == Constants.LANGUAGES.EN){
				myRenderer.material = english;
				mySimpleSprite.Setup(0,0,Vector2.zero,englishPixelDimensions);
			}else if(Constants.LANGUAGE == Constants.LANGUAGES.PT_BR){
				myRenderer.material = portuguese;
				mySimpleSprite.Setup(0,0,Vector2.zero,portuguesePixelDimensions);
			}else if(Constants.LANGUAGE == Constants.LANGUAGES.PT_PT){
				myRenderer.material = portuguese;
				mySimpleSprite.Setup(0,0,Vector2.zero,portuguesePixelDimensions);
			}
		}
	}
}
