/*
 * Starts the serialized clip once in Start through PlayRealTime, with no completion callback; an
 * empty name skips playback.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]

public class RealTimeAnimationPlay : MonoBehaviour {
	
	[SerializeField ]
	private string m_clipName ;
	
	private Animation animation ;
	
	void Awake () {
	
		animation = GetComponent<Animation>() ;
	
	}
	
	void Start () {
		
		if( string.IsNullOrEmpty( m_clipName ) ) {
			return ;
		}
		
		StartCoroutine(animation.PlayRealTime( m_clipName, null ));
		
	}
	
}
