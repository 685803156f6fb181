/*
 * Plays an Animation clip by stepping it manually with Time.realtimeSinceStartup, so it keeps
 * running when Time.timeScale is 0. Play is a coroutine; it samples the clip at the elapsed real
 * time each frame, then calls onComplete.
 */
using UnityEngine;
using System.Collections;
using System;

public class IndependentAnimationPlay {
	public bool isPlaying;
	public float lastTime;
	public float progressTime = 99f;
	
	public void Init() {
		isPlaying = false;
		progressTime = 0;
		lastTime = 0;
	}
	
	/// <summary>
	/// When useTimeScale is true, it simply calls animation.Play and returns at once. A looping
	/// clip restarts at 0 and plays until isPlaying is cleared, for example by Init.
	/// </summary>
	public IEnumerator Play(Animation animation, string clipName, bool useTimeScale = false, Action onComplete = null) {
		if(!useTimeScale){
			AnimationState _currState = animation[clipName];
			lastTime 			   = _currState.length;

			isPlaying 			   = true;

			float _progressTime	   = 0;
			
			float _timeAtLastFrame = 0;
			float _timeAtCurrentFrame = 0;
			float deltaTime 	   = 0;
			
			progressTime 		   = 0f;
			
			animation.Play(clipName);
			_timeAtLastFrame = Time.realtimeSinceStartup;
			while(isPlaying == true) {
				_timeAtCurrentFrame = Time.realtimeSinceStartup;
				deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
				_timeAtLastFrame = _timeAtCurrentFrame;

				_progressTime += deltaTime;
				progressTime   = _progressTime;
				
				_currState.normalizedTime = _progressTime / _currState.length;
				animation.Sample();
				
				if(_progressTime >= _currState.length) {
					if(_currState.wrapMode != WrapMode.Loop) {
						isPlaying = false;
					}
					else {
						_progressTime = 0;
					}
				}
				yield return new WaitForEndOfFrame();
			}
			
			// Waits one more frame before onComplete runs.
			yield return null;
			
			if(onComplete != null) {
				onComplete();
			}
		}
		else {
			animation.Play(clipName);
		}
	}
}
