/*
 * Bridges VuforiaMarker events to the base AR layer. Awake subscribes to each marker's found and
 * lost events and forwards the marker id. EnableAR and DisableAR toggle the QCARBehaviour and
 * every marker, then notify the base class. AR reports whether the QCARBehaviour is enabled.
 */
using UnityEngine;

public class VuforiaAdapter : BrariLio.BARSolutionLayer {
	public QCARBehaviour qcar;
	public VuforiaMarker[] markers;

	void Awake ()
	{
		foreach (VuforiaMarker marker in markers)
		{
			Debug.Log(marker.gameObject.name + " was found and will subscribed to Actions of.");
			marker.OnMarkerFound += DidFindMarker;
			marker.OnMarkerLost += DidLoseMarker;
		}
	}

	void DidFindMarker(int i)
	{
		base.FoundMarker(i);
	}
	
	void DidLoseMarker(int i)
	{
		base.LostMarker(i);
	}
	
	public override void DisableAR()
	{
		foreach (VuforiaMarker marker in markers)
		{
			marker.enabled = false;
		}
		qcar.enabled = false;
		
		base.ARDisabled(null);
	}
	
	public override void EnableAR()
	{
		qcar.enabled = true;
		foreach (VuforiaMarker marker in markers)
		{

			marker.enabled = true;
		}
				
		base.AREnabled(null);
	}
		
	public bool AR
	{
		get{ return qcar.enabled; }
	}
}
