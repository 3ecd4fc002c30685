/*
 * Plays an Animation clip on real time instead of scaled game time, sampling it each frame from
 * Time.realtimeSinceStartup, so it keeps moving when Time.timeScale is zero. A non-looping clip
 * ends once elapsed time reaches its length, and the callback runs one frame later.
 */
using UnityEngine;
using System.Collections;

public static class RealTimeAnimationExtension {
	
	public static IEnumerator PlayRealTime( this Animation animation, string clipName, System.Action onComplete )
	{
		AnimationState _currState = animation[ clipName ];
		bool isPlaying = true ;
		float _startTime = 0 ;
		float _progressTime = 0 ;
		float _timeAtLastFrame = 0 ;
		float _timeAtCurrentFrame = 0 ;
		float deltaTime = 0 ;
		
		animation.Play( clipName ) ;
		_timeAtLastFrame = Time.realtimeSinceStartup;

		while ( isPlaying )
		{
			_timeAtCurrentFrame = Time.realtimeSinceStartup;
			deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
			_timeAtLastFrame = _timeAtCurrentFrame;
			
			_progressTime += deltaTime;
			// Example: 0.5 s into a 2 s clip sets normalizedTime to 0.25.
			_currState.normalizedTime = _progressTime / _currState.length;
			animation.Sample();

			if ( _progressTime >= _currState.length )
			{
				if ( _currState.wrapMode != WrapMode.Loop )
				{
					isPlaying = false;
				} else {
					// A looping clip restarts at zero, dropping any time past the end.
					_progressTime = 0.0f ;
				}
			}
			
			yield return new WaitForEndOfFrame();  
		}
		
		yield return null ;
		
		if( onComplete != null ) {
			onComplete () ;
		}
		
	}

}
