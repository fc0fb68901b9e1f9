/*
 * Base event source between the app manager and an AR tracking back end. Subclasses call the
 * protected raise methods when markers are found or lost or AR is switched on or off, and
 * listeners such as BARAppManager subscribe to the events. Each raise method logs a warning
 * instead of invoking when there are no subscribers. DisableAR and EnableAR are empty virtual
 * hooks for subclasses to fill in.
 */
using UnityEngine;
using System;

namespace BrariLio
{
	[AddComponentMenu("Dalvaren!/Solution Layer")]
	public class BARSolutionLayer : MonoBehaviour {
	
		// this is an interface object in between app manager and AR interface
		// this would be anything like Vuforia, Metaio, etc.
	
		public event Action<int> OnMarkerFound;
		public event Action<int> OnMarkerLost;
	
		public event Action<object> OnARDisabled;
		public event Action<object> OnAREnabled;
	
		protected void FoundMarker(int i)
		{
			if(OnMarkerFound != null)
				OnMarkerFound(i);
			else
				Debug.LogWarning("[Solution Layer] OnMarkerFound Null Action", this);
		}
	
		protected void LostMarker(int i)
		{
			if(OnMarkerLost != null)
				OnMarkerLost(i);
			else
				Debug.LogWarning ("[Solution Layer] OnMarkerLost Null Action", this);
		}
	
		protected void ARDisabled(object obj)
		{
			if(OnARDisabled != null)
				OnARDisabled(obj);
			else
				Debug.LogWarning("[Solution Layer] OnARDisabled Null Action", this);
		}
	
		protected void AREnabled(object obj)
		{
			if(OnAREnabled != null)
				OnAREnabled(obj);
			else
				Debug.LogWarning ("[Solution Layer] AREnabled Null Action", this);
		}
	
	
		public virtual void DisableAR()
		{
	
		}
	
		public virtual void EnableAR()
		{
			
		}
	}
}
