/*
 * Shows one sprite panel as either a "let's dance" banner or a random encouragement, playing
 * sparkles on open. Each swap also sets panelID, so whoever handles the close can tell which
 * message was on screen.
 */
using UnityEngine;

public class Dance_EncouragementPanel : GenericPanel 
{
	public UISprite sprite;
	public SparkleBurst sparkles;
	private string letsDanceSprite = "BallroomUI_LetsDance";
	private string[] encouragementMessages = {"Ballroom_GoodJob", "BallroomUI_Fantastic", "BallroomUI_GreatDancing"};


	public override void Open()
	{
		base.Open();
		
		sparkles.Play();
	}

	public void SwapToLetsDance()
	{
		panelID = Dance_GUIManager.LETS_DANCE_PANEL;
		sprite.spriteName = letsDanceSprite;
		sprite.MakePixelPerfect();
	}
	
	public void SwapToEncouragement()
	{
		panelID = Dance_GUIManager.ENCOURAGEMENT_PANEL;
		// Picks any of the three messages, because the integer Random.Range excludes its upper
		// bound.
		sprite.spriteName = encouragementMessages[Random.Range(0, encouragementMessages.Length)];
		sprite.MakePixelPerfect();
	}
}
