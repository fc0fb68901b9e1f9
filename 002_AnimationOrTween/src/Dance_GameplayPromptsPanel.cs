/*
 * Shows the direction prompt for each challenge: a sprite naming the move and the matching
 * progress slider slide in from off-screen, and slide back out on close. Elements are moved with
 * iTween instead of the base panel's scale tween. Closing schedules CloseComplete by name once the
 * slide-out time has passed.
 */
using UnityEngine;

public class Dance_GameplayPromptsPanel : GenericPanel
{
	public UISprite directionSprite;
	public UISlider horizontalSlider;
	public UISlider verticalSlider;
	
	private RotationDirection challengeDirection;
	
	/// <summary>
	/// On-screen resting spot, in local coordinates, for both the sprite and the slider in use.
	/// </summary>
	private Vector3 directionSpriteOffset = new Vector3(0, -10, 0);
	private float gameplayPromptsAnimationTime = 0.5f;
	
	/// <summary>
	/// The parameterless Open from the base type shows the Left prompt.
	/// </summary>
	public override void Open()
	{
		Enable();
		Open(RotationDirection.Left);
	}
	
	public void Open(RotationDirection direction)
	{
		challengeDirection = direction;

		// Each element is reset to its off-screen start (sprite 200 above, vertical slider 200
		// right, horizontal slider 200 below), so every open slides in from the same place.
		directionSprite.transform.localPosition = new Vector3(0, 200, 0);
		verticalSlider.transform.localPosition = new Vector3(200, 0, 0);
		horizontalSlider.transform.localPosition = new Vector3(0, -200, 0);

		Enable();

		switch (direction)
		{
			case RotationDirection.Left:
				directionSprite.spriteName = "BallroomUI_SpinLeft";
				// A local x scale of −1 mirrors the slider so it fills the other way. Left mirrors
				// the horizontal slider and Up the vertical one, while Right and Down set the
				// scale back to 1.
				horizontalSlider.transform.localScale = new Vector3(-1,1,1);
				iTween.MoveTo(horizontalSlider.gameObject, iTween.Hash("position", directionSpriteOffset, "time", gameplayPromptsAnimationTime, "easeType", iTween.EaseType.easeOutCubic, "isLocal", true));
				break;
			
			case RotationDirection.Up:
				directionSprite.spriteName = "BallroomUI_LookUp";
				verticalSlider.transform.localScale = new Vector3(-1,1,1);
				iTween.MoveTo(verticalSlider.gameObject, iTween.Hash("position", directionSpriteOffset, "time", gameplayPromptsAnimationTime, "easeType", iTween.EaseType.easeOutCubic, "isLocal", true));
				break;
			
			case RotationDirection.Right:
				directionSprite.spriteName = "BallroomUI_SpinRight";
				horizontalSlider.transform.localScale = new Vector3(1,1,1);
				iTween.MoveTo(horizontalSlider.gameObject, iTween.Hash("position", directionSpriteOffset, "time", gameplayPromptsAnimationTime, "easeType", iTween.EaseType.easeOutCubic, "isLocal", true));
				break;
			
			case RotationDirection.Down:
				directionSprite.spriteName = "BallroomUI_LookDown";
				verticalSlider.transform.localScale = new Vector3(1,1,1);
				iTween.MoveTo(verticalSlider.gameObject, iTween.Hash("position", directionSpriteOffset, "time", gameplayPromptsAnimationTime, "easeType", iTween.EaseType.easeOutCubic, "isLocal", true));
				break;
		}
		
		// Resizes the sprite to its new image before it slides in.
		directionSprite.MakePixelPerfect();
		iTween.MoveTo(directionSprite.gameObject, iTween.Hash("position", directionSpriteOffset, "time", gameplayPromptsAnimationTime, "easeType", iTween.EaseType.easeOutCubic, "isLocal", true));
	}
	
	public override void Close()
	{
		iTween.MoveTo(directionSprite.gameObject, iTween.Hash("position", new Vector3(0, 200, 0), "time", gameplayPromptsAnimationTime, "easeType", iTween.EaseType.easeInCubic, "isLocal", true));
		iTween.MoveTo(verticalSlider.gameObject, iTween.Hash("position", new Vector3(200, 0, 0), "time", gameplayPromptsAnimationTime, "easeType", iTween.EaseType.easeInCubic, "isLocal", true));
		iTween.MoveTo(horizontalSlider.gameObject, iTween.Hash("position", new Vector3(0, -200, 0), "time", gameplayPromptsAnimationTime, "easeType", iTween.EaseType.easeInCubic, "isLocal", true));
		
		// Uses the same time as the slide-out, so CloseComplete runs as the tweens end.
		Invoke("CloseComplete", gameplayPromptsAnimationTime);
	}
}
