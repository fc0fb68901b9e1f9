/*
 * Base for panels that are hidden by disabling their UIPanel and every child collider. Open
 * enables the panel and pops it up by scale. Close shrinks it, and when the tween completes it
 * disables the panel and raises OnClosed with panelID.
 */
using UnityEngine;

public class GenericPanel : MonoBehaviour
{
	
	#region Inspector Fields
	
	public string panelID;
	
	#endregion
	
	#region Private Fields

	private Transform _transform;
	
	private Collider[] colliders;
	
	private UIPanel panel;
		
	#endregion

	
	public event System.Action<string> OnClosed;

	

	#region MonoBehaviour Methods

	
	void Awake()
	{
		_transform = transform;
		
		// Colliders are gathered once here, so any added later aren't toggled.
		colliders = GetComponentsInChildren<Collider>();
		
		panel = GetComponent<UIPanel>();
		
		// Panels start hidden and untouchable until Open is called.
		Disable();
	}
	
	#endregion
	

	#region Public Methods
	
	
	public virtual void Open()
	{
		Enable();
		
		_transform.localScale = Vector3.one * 0.5f;
		
		// Scales from half size to full over 0.4 s, overshooting slightly.
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.4f, "easeType", iTween.EaseType.easeOutBack));
	}

	public virtual void Close()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one * 0.1f, "time", 0.4f, "easeType", iTween.EaseType.easeInBack, "onComplete", "CloseComplete"));
	}
	
	#endregion
	
	
	#region Protected Methods
	
	protected void Enable()
	{
		panel.enabled = true;
		
		foreach (Collider collider in colliders)
		{
			collider.enabled = true;
		}
	}

	protected void Disable()
	{	
		panel.enabled = false;
		
		foreach (Collider collider in colliders)
		{
			collider.enabled = false;
		}
	}

	protected void FireEvent (System.Action<string> action)
	{
		if (action != null)
		{
			action(panelID);
		}
	}

	#endregion
	
	
	#region Private Methods
	
	void CloseComplete()
	{
		Disable();
		
		FireEvent(OnClosed);
	}

	#endregion
}
