/*
 * Sets up a map scene at start from MapInfoLoader's weather and illumination. It swaps material
 * and terrain textures between the normal and winter sets and switches the day or night detail
 * objects. It then activates the scenario layers for the quality level and loads the matching
 * lightmap from Resources.
 */
using UnityEngine;

public class QualitySettings : MonoBehaviour {

	/// <summary>
	/// Resources path prefix; the lightmap name is this prefix plus dawn_ or night_ and the quality
	/// word.
	/// </summary>
	public string lightmapsFolder ;
	private enum MapQuality { HIGH = 0, MID = 1, LOW = 2 } ;
	
	private MapQuality mapQuality ;
	
	public GameObject HighScenario ;
	public GameObject MidScenario ;
	public GameObject LowScenario ;
	
	private string qualityStr ;

	public GameObject dayDetails;
	public GameObject nightDetails;

	[Header("Terrain")]
	public Material altarMaterial;
	public Material baseMaterial;
	public Texture2D[] normalTerrainTexture;
	public Texture2D[] winterTerrainTexture;
	
	
	[Header("Materials")]
	public Material[] materials;
	public Texture2D[] normalTexture;
	public Texture2D[] winterTexture;
	
	void Start() 
	{

		mapQuality = MapQuality.MID;
		
		// normalTexture and winterTexture are indexed like materials, so each needs at least
		// materials.Length entries.
		for (int i =0; i < materials.Length; ++i)
		{
			materials[i].mainTexture = (MapInfoLoader.weather == MapInfoLoader.Weather.NORMAL) ? normalTexture[i] : winterTexture[i] ;
		}
		
		if (baseMaterial != null)
		{
			// The terrain texture arrays use entries 0-1 for the base layers and entries 2-3 for
			// the altar layers.
			baseMaterial.SetTexture("_Layer1", (MapInfoLoader.weather == MapInfoLoader.Weather.NORMAL) ? normalTerrainTexture[0] : winterTerrainTexture[0] );
			baseMaterial.SetTexture("_Layer2", (MapInfoLoader.weather == MapInfoLoader.Weather.NORMAL) ? normalTerrainTexture[1] : winterTerrainTexture[1] );
		}

		if (altarMaterial != null)
		{
			altarMaterial.SetTexture("_Layer1", (MapInfoLoader.weather == MapInfoLoader.Weather.NORMAL) ? normalTerrainTexture[2] : winterTerrainTexture[2] );
			altarMaterial.SetTexture("_Layer2", (MapInfoLoader.weather == MapInfoLoader.Weather.NORMAL) ? normalTerrainTexture[3] : winterTerrainTexture[3] );
		}

		// Any illumination other than DAY is treated as night.
		if( MapInfoLoader.illumination == MapInfoLoader.IluminationKind.DAY )
		{
			//Effects day / night
			if (dayDetails != null)
				dayDetails.SetActive(true);

			if (nightDetails != null)
				nightDetails.SetActive(false);
			

			// Day prefix for the lightmap name; with MID quality the name becomes dawn_mid.
			qualityStr = "dawn_";
		}
		else
		{
			//Effects day / night
			if (dayDetails != null)
				dayDetails.SetActive(false);

			if (nightDetails != null)
				nightDetails.SetActive(true);
			

			qualityStr = "night_";
		}
			
			
		// Higher quality keeps the lower layers active too: HIGH shows all three, MID drops High,
		// and LOW leaves only Low.
		if( mapQuality == MapQuality.HIGH )
		{
			
			qualityStr += "high";

			if (HighScenario != null)
				HighScenario.SetActive(true);

			MidScenario.SetActive(true);
			LowScenario.SetActive(true);

		} else if( mapQuality == MapQuality.MID ) {
			
			qualityStr += "mid";

			if (HighScenario != null)
				HighScenario.SetActive(false);

			MidScenario.SetActive(true);
			LowScenario.SetActive(true);

		} else if( mapQuality == MapQuality.LOW ) {
			
			qualityStr += "low";

			if (HighScenario != null)
				HighScenario.SetActive(false);

			MidScenario.SetActive(false);
			LowScenario.SetActive(true);
			
		}
		
		SetLightMap( lightmapsFolder, qualityStr ) ;		
	}
	
	void SetLightMap( string map, string quality )
	{
		// Example: a folder of Lightmaps/ with night_mid loads the Resources asset
		// Lightmaps/night_mid.
		Texture2D lightMapTexture = Resources.Load( map+quality, typeof( Texture2D ) ) as Texture2D ;
		
		LightmapData [] lightmaps = LightmapSettings.lightmaps ;
		
		// A missing texture or an empty lightmap list logs a warning and leaves the scene's
		// lightmaps unchanged.
		if( lightMapTexture == null || lightmaps == null || lightmaps.Length <= 0 )
		{
			Debug.LogWarning("LIGHTMAP ERROR");
			return;
		}
		
	    // Only the first lightmap's color texture is replaced, and the array is assigned back so
	    // the change takes effect.
	    lightmaps[ 0 ].lightmapColor = lightMapTexture ;
	    LightmapSettings.lightmaps = lightmaps ;
	}
	
	/// <summary>
	/// Toggles only the Mid layer; High and Low keep their state.
	/// </summary>
	public void ChangeScenario()
	{
		if( MidScenario.activeInHierarchy ) {
			MidScenario.SetActive( false ) ;
		} else {
			MidScenario.SetActive( true ) ;
		}
		
	}
}
