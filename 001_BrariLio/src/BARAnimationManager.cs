/*
 * Wraps the Animation component on the same object so callers can play, stop, pause, resume and
 * change the speed of clips by name. The name of the last played clip is kept in _currClip, and
 * later calls act on it. Pause, Resume and SetSpeed need Play to have run since the last Stop,
 * because Stop resets that name to empty. Calls that show or hide renderers are passed on to the
 * referenced BARAugmentation. Complete is a public entry point that only raises
 * OnAnimationComplete with the name it is given.
 */
using UnityEngine;
using System;

namespace BrariLio
{
	[AddComponentMenu("Dalvaren!/Animation Manager")]
	[RequireComponent(typeof(Animation))]
	public class BARAnimationManager : MonoBehaviour {

		/// <summary>
		/// Static, so one switch turns on Debug.Log tracing for every instance at once.
		/// </summary>
		public static bool traceBack = false;
	
		public BARAugmentation augmentation;
	
		#region Events
	
		public event Action<string> OnAnimationComplete;
	
		#endregion
	
		private string _currClip = ""; 
		private Animation _animation;
	
		public bool isPlaying
		{
			get { return _animation.isPlaying; }
		}
	
		private void Awake()
		{
			_animation = animation;
		}
	
		public void ShowAllRenderers()
		{
			augmentation.Show();
		}
	
		public void HideAllRenderers()
		{
			augmentation.Hide();
		}
	
		public void HideRenderer(int index)
		{
			augmentation.HideSpecific(index);
		}
	
		public void ShowRenderer(int index)
		{
			augmentation.ShowSpecific(index);
		}
	
		public void Play(string animName)
		{
			if(traceBack)
				Debug.Log(">>> " + gameObject.name + " playing animation: " + animName);
	
			_currClip = animName;
			// Indexing by name fetches that clip's AnimationState, so the name must already be a
			// clip on this Animation component.
			_animation.clip = _animation[animName].clip;
			_animation.Play(animName);
		}
	
		public void Stop()
		{
			if(traceBack)
				Debug.Log(">>> " + gameObject.name + " stopping animation: " + _currClip);
	
			_animation.Stop();
			// Rewind after Stop puts the clips back at their start, so the next Play begins from
			// time zero.
			_animation.Rewind();
	
			_currClip = "";
		}
	
		public void Pause()
		{
			if(traceBack)
				Debug.Log(">>> "  + gameObject.name + " pausing animation: " + _currClip);
	
			// Pausing sets the speed to zero instead of stopping, so the clip keeps its current
			// time and Resume can carry on from there.
			_animation[_currClip].speed = 0f;
		}
	
		public void Resume()
		{
			if(traceBack)
				Debug.Log(">>> " + gameObject.name + " resuming animation: "  + _currClip);

			// Resume always sets the speed back to 1, so any earlier SetSpeed value is lost.
			_animation[_currClip].speed = 1f;
		}
	
		public void SetSpeed(float speed)
		{
			if(traceBack)
				Debug.Log(">>> " + gameObject.name + " setting animation: " + _currClip + " speed to " + speed);

			_animation[_currClip].speed = speed;
		}
		
		public void Complete(string animationName)
		{
			if(traceBack)
				Debug.Log(">>> " + gameObject.name + " calling OnAnimationComplete: " + animationName);

			if(OnAnimationComplete != null)
				OnAnimationComplete(animationName);
		}
	}
}
