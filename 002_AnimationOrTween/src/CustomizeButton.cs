/*
 * Implements one expandable customization slot. Collapsed, it shows its button icon; expanded, it
 * shows the chosen piece with up and down arrows, sparkles, flourishes and a repeating glint. Init
 * gives it the collapsed look, Activate and DeActivate switch between the two looks, and Reset
 * snaps it back to collapsed. Arrow clicks are forwarded through onClickUp and onClickDown only
 * while isActive, and the owner hooks and unhooks those actions around each activation.
 */
using UnityEngine;
using System;
using System.Collections;

//Reusable Button that behaves like an iOS scroll-view re: spin date/time dial
public class CustomizeButton : MonoBehaviour
{
	/// <summary>
	/// Seconds between glint replays in PlaySheenAnim.
	/// </summary>
	private const float SHINE_ANIMATION_INTERVAL = 2.5f;		
	
	public GameObject bgSprite;
	public UISpriteAnimation bgSpriteAnim;
	
	public UISpriteAnimation sparkles;
	public UISpriteAnimation flourishTop;
	public UISpriteAnimation flourishBottom;
	public UISpriteAnimation btnGlint;
	
	public GameObject expandedContent;

	public UISprite buttonIcon;
	public UISprite customizeIcon;
	public UISprite lockIcon;
	
	public UIButton upButton;
	public UIButton downButton;
	
	/// <summary>
	/// Raised with a fixed string while the slot is active; the owning GUI hooks these on
	/// activation.
	/// </summary>
	public System.Action<string> onClickUp;
	public System.Action<string> onClickDown;
	
	[HideInInspector]
	public bool isActive;
	
	[HideInInspector]
	public int category;
	
	void Awake()
	{
	}

	/// <summary>
	/// Leaves only the main collider clickable and every overlay invisible, so a fresh slot starts
	/// collapsed.
	/// </summary>
	public void Init( int cat )
	{
		this.category = cat;
		this.collider.enabled = true;
		upButton.collider.enabled = false;
		downButton.collider.enabled = false;
		
		customizeIcon.alpha = 0;
		lockIcon.alpha = 0;
		
		sparkles.GetComponent<UISprite>().alpha = 0;
		flourishTop.GetComponent<UISprite>().alpha = 0;
		flourishBottom.GetComponent<UISprite>().alpha = 0;
		btnGlint.GetComponent<UISprite>().alpha = 0;
		
		expandedContent.SetActiveRecursively(false);
	}

	public void DeInit()
	{
		
	}
	
	public void onEnter()
	{
	}
	
	public void onExit()
	{
	}
	
	/// <summary>
	/// Forwards an arrow click only while active, so clicks that arrive after collapse do nothing.
	/// </summary>
	void OnClickUp( GameObject go )
	{
		if (isActive && onClickUp != null) {
			onClickUp("OnClickUp");
		}
	}
	
	void OnClickDown( GameObject go )
	{
		if (isActive && onClickDown != null) {
			onClickDown("OnClickDown");
		}
	}
	
	public void SetItem( int itemID, string sprName ){
		SetItem(itemID, sprName, true);
	}
	
	/// <summary>
	/// A locked item shows the lock and a half-transparent icon; the two-argument overload always
	/// treats the item as unlocked.
	/// </summary>
	public void SetItem( int itemID, string sprName, bool unlocked )
	{
		if(unlocked){
			lockIcon.alpha = 0.0f;
			customizeIcon.alpha = 1.0f;
		}else{
			lockIcon.alpha = 1.0f;
			customizeIcon.alpha = 0.5f;
		}
	
		customizeIcon.spriteName = sprName;
	}
	
	public void Activate()
	{
		isActive = true;
		
		expandedContent.SetActiveRecursively(true);
		sparkles.GetComponent<UISprite>().alpha = 1;
		flourishTop.GetComponent<UISprite>().alpha = 1;
		flourishBottom.GetComponent<UISprite>().alpha = 1;
				
		upButton.collider.enabled = true;
		downButton.collider.enabled = true;

		// Listeners are added only when an arrow's click delegate is empty, so repeated
		// activations don't stack handlers.
		if( UIEventListener.Get(upButton.gameObject).onClick == null )
			UIEventListener.Get(upButton.gameObject).onClick += OnClickUp;
		if( UIEventListener.Get(downButton.gameObject).onClick == null )
			UIEventListener.Get(downButton.gameObject).onClick += OnClickDown;
		
		StartSheenAnim();
		
		sparkles.Reset();
		bgSpriteAnim.Reset();
		flourishBottom.Reset();
				
		flourishTop.Reset();
		
		bgSpriteAnim.Play();
		flourishBottom.Play();
		flourishTop.Play();
				
		TweenColor.Begin(buttonIcon.gameObject, 0.2f, Color.clear );
		TweenColor.Begin(customizeIcon.gameObject, 0.2f, Color.white );
	}
	
	/// <summary>
	/// Stops any running loop before starting a new one, so only one glint loop runs at a time.
	/// </summary>
	private void StartSheenAnim()
	{
		StopCoroutine("PlaySheenAnim");	
		StartCoroutine("PlaySheenAnim");	
	}
	
	private void StopSheenAnim()
	{
		StopCoroutine("PlaySheenAnim");	
	}
	
	/// <summary>
	/// Shows and replays the glint, waits the interval, then starts itself again by name. Starting
	/// by name is what lets StopCoroutine("PlaySheenAnim") end the loop.
	/// </summary>
	private IEnumerator PlaySheenAnim()
	{
		//show glow-sprite
		if(btnGlint.GetComponent<UISprite>().alpha!=1){
			btnGlint.GetComponent<UISprite>().alpha=1;
		}		
		btnGlint.Reset();
		
		yield return new WaitForSeconds(SHINE_ANIMATION_INTERVAL);
		
		StartCoroutine("PlaySheenAnim");	
	}
	

	public void DeActivate()
	{
		isActive = false;

		StopSheenAnim();
		sparkles.GetComponent<UISprite>().alpha = 0;
		flourishTop.GetComponent<UISprite>().alpha = 0;
		flourishBottom.GetComponent<UISprite>().alpha = 0;
		btnGlint.GetComponent<UISprite>().alpha = 0;
		
		upButton.collider.enabled = false;
		downButton.collider.enabled = false;

		UIEventListener.Get(upButton.gameObject).onClick -= OnClickUp;
		UIEventListener.Get(downButton.gameObject).onClick -= OnClickDown;

		bgSpriteAnim.Play(true);
		flourishBottom.Play(true);
		flourishTop.Play(true);
		
		expandedContent.SetActiveRecursively(false);

		TweenColor.Begin( buttonIcon.gameObject, 0.2f, Color.white );
		TweenColor.Begin( customizeIcon.gameObject, 0.2f, Color.clear );
	}
	
	/// <summary>
	/// Works like DeActivate but snaps rather than animates back: the background animation is
	/// rewound instead of played, the flourishes are not replayed, and the icon fades take 0.1
	/// seconds.
	/// </summary>
	public void Reset()
	{
		isActive = false;

		StopSheenAnim();

		bgSpriteAnim.Rewind();
		
		sparkles.GetComponent<UISprite>().alpha = 0;
		flourishTop.GetComponent<UISprite>().alpha = 0;
		flourishBottom.GetComponent<UISprite>().alpha = 0;
		btnGlint.GetComponent<UISprite>().alpha = 0;
		
		upButton.collider.enabled = false;
		downButton.collider.enabled = false;

		UIEventListener.Get(upButton.gameObject).onClick -= OnClickUp;
		UIEventListener.Get(downButton.gameObject).onClick -= OnClickDown;
		
		expandedContent.SetActiveRecursively(false);
		
		TweenColor.Begin( buttonIcon.gameObject, 0.1f, Color.white );
		TweenColor.Begin( customizeIcon.gameObject, 0.1f, Color.clear );
	}
}
