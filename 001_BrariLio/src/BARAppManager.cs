/*
 * Base class for an app-level singleton that listens to a BARSolutionLayer's marker and AR events
 * and passes them to virtual hooks for subclasses. Awake sets 60 fps and turns off screen sleep.
 * It then registers the instance and throws if a second instance exists or no layer is assigned.
 * After that it wires the handlers, optionally starts the timeout and finally calls Init. With
 * initialTimeout set, each found marker stops the timeout first. OnTimeout fires after timeoutTime
 * seconds if no marker stopped it. Instance<T> returns null when the singleton is not a T.
 */
using UnityEngine;
using System.Collections;
using System;

namespace BrariLio
{
	[AddComponentMenu("Dalvaren!/App Manager")]
	public class BARAppManager : MonoBehaviour {

		public BARSolutionLayer solutionLayer;
	
		private static BARAppManager _Instance;
	
		public bool initialTimeout = false;
		public float timeoutTime = 10f;
		private bool timingOut = false;
	
		public static Action<object> OnTimeout;
	
		public static BARAppManager Instance()
		{
			return _Instance;
		}
	
		public static T Instance<T>() where T : BARAppManager
		{
			return _Instance as T;
		}
	
		private void Awake()
		{
			Debug.Log("[BARAppManager] Awake");
	
			Application.targetFrameRate = 60;
	
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
	
			// A second manager throws here, before it subscribes to anything, and _Instance keeps
			// pointing at the first one.
			if(_Instance)
			{
				throw new System.Exception("Singleton Error. Only one instance of BrariLio.BARAppManager may exist at a time.");
			}
			else
			{
				_Instance = this;
			}
	
			if(!solutionLayer)
			{
				throw new Exception("Error: You must add reference to a BARSolutionLayer (String Adapter or Vuforia Adapter)");
			}
	
			solutionLayer.OnARDisabled += ARDisabled;
			solutionLayer.OnAREnabled += AREnabled;
	
			if(initialTimeout)
			{
				// DidFindMarker stops the timeout and then calls FoundMarker, so subclasses
				// override FoundMarker in both modes.
				solutionLayer.OnMarkerFound += DidFindMarker;
			}
			else
			{
				solutionLayer.OnMarkerFound += FoundMarker;
			}
			solutionLayer.OnMarkerLost += LostMarker;
	
			if(initialTimeout)
				StartTimeout();
	
			Init();
		}
	
		private void DidFindMarker(int id)
		{
			StopTimeout();
			FoundMarker(id);
		}
	
		public virtual void Init()
		{
	
		}
	
		protected virtual void FoundMarker(int id)
		{
	
		}
	
		protected virtual void LostMarker(int id)
		{
	
		}
	
		protected virtual void ARDisabled(object data)
		{
	
		}
	
		protected virtual void AREnabled(object data)
		{
	
		}
	
		#region Timeout
	
		public void StopTimeout()
		{
			// StopCoroutine with a string only stops coroutines started with the same string,
			// which is why StartTimeout starts it by name.
			StopCoroutine("Timeout");
	
			timingOut = false;
		}
	
		public void StartTimeout()
		{
			StartCoroutine("Timeout");
		}
	
		private IEnumerator Timeout()
		{

			// A second start while one is still waiting exits at once instead of stacking, because
			// timingOut is already true.
			if(timingOut)
			{
				Debug.LogWarning("Timeout Coroutine stack Push received when Pop was expected. Only one Coroutine of this type can occur at a time.");
				yield break;
			}
	
			timingOut = true;
			yield return new WaitForSeconds(timeoutTime);
	
			timingOut = false;
	
			// OnTimeout is static and is only invoked when a subscriber exists and initialTimeout
			// is set; with no subscriber nothing happens.
			if(OnTimeout != null)
			{
				if(initialTimeout)
					OnTimeout(this);
				else
					Debug.LogWarning("You forgot to subscribe to the OnTimeout event!");
			}
		}
	
		#endregion
	}
}
