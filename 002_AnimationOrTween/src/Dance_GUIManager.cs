/*
 * Turns closings of dialog panels and button taps into named events for a game controller, and
 * offers methods that open or close each prompt. Each text prompt stamps an ID on the shared text
 * box before opening, and TextBoxClosed switches on that ID to raise the matching event. The
 * encouragement panel works the same way through its panelID. DANCE_UNLOCKED_TEXTBOX_ID and
 * LETS_DANCE_PANEL hold the same string, but they arrive through different handlers, so they don't
 * collide.
 */
using UnityEngine;

public class Dance_GUIManager : MonoBehaviour
{
	private const string INSTRUCTIONS_TEXTBOX_ID = "introPanelID";
	private const string DANCE_OVER_1_TEXTBOX_ID = "gameOver1TextBoxID";
	private const string DANCE_OVER_2_TEXTBOX_ID = "gameOver2TextBoxID";
	private const string DANCE_UNLOCKED_TEXTBOX_ID = "unlockedTextBoxID";
	
	public const string ENCOURAGEMENT_PANEL = "gameOverTextBoxID";
	public const string LETS_DANCE_PANEL = "unlockedTextBoxID";
	
	public event System.Action OnIntroClosed;
	public event System.Action OnGameplayPromptsClosed;
	public event System.Action OnLetsDanceClosed;
	public event System.Action OnEncouragementClosed;
	public event System.Action OnUnlockClosed;
	public event System.Action OnGameOverFirstPromptClosed;
	public event System.Action OnGameOverSecondPromptClosed;
	public event System.Action OnReplayButtonTapped;
	public event System.Action OnPhotoOpButtonTapped;
	
	public Dance_EncouragementPanel encouragementPanel;
	public UIPopupPanel textBox;
	public Dance_GameplayPromptsPanel gameplayPromptsPanel;
	public GenericPanel photoButtonPanel;
	public GenericPanel replayButtonPanel;
	public UIButton replayButton;
	public UIButton photoOpButton;
	public SparkleBurst unlockedSparkles;
	
	private void OnEnable()
	{
		textBox.OnClose += TextBoxClosed;
		gameplayPromptsPanel.OnClosed += GameplayPromptsPanelClosed;
		encouragementPanel.OnClosed += EncouragementPanelClosed;
		
		UIEventListener.Get(replayButton.gameObject).onClick += ReplayButtonClick;
		UIEventListener.Get(photoOpButton.gameObject).onClick += PhotoOpButtonTapped;
	}
	
	private void OnDisable()
	{
		textBox.OnClose -= TextBoxClosed;
		gameplayPromptsPanel.OnClosed -= GameplayPromptsPanelClosed;
		encouragementPanel.OnClosed -= EncouragementPanelClosed;
	}
	
	/// <summary>
	/// Closings whose ID matches none of the four constants raise no event.
	/// </summary>
	private void TextBoxClosed(string textboxID)
	{
		switch(textboxID)
		{
			case INSTRUCTIONS_TEXTBOX_ID:
				FireEvent(OnIntroClosed);
				break;
			
			case DANCE_OVER_1_TEXTBOX_ID:
				FireEvent(OnGameOverFirstPromptClosed);
				break;
			
			case DANCE_OVER_2_TEXTBOX_ID:
				FireEvent(OnGameOverSecondPromptClosed);
				break;
			
			case DANCE_UNLOCKED_TEXTBOX_ID:
				FireEvent(OnUnlockClosed);
				break;
		}
	}
	
	private void EncouragementPanelClosed(string panelID)
	{
		switch(panelID)
		{
			case ENCOURAGEMENT_PANEL:
				FireEvent(OnEncouragementClosed);
				break;
			
			case LETS_DANCE_PANEL:
				FireEvent(OnLetsDanceClosed);
				break;
		}
	}

	private void ReplayButtonClick(GameObject go)
	{
		// Taps are dropped while a scene transition or camera move is running.
		if (TransitionController.isTransitioning || CameraDolly.isTrucking)
			return;
		
		AudioManager.Play("DanceReplayButton").loop = false;
		
		FireEvent(OnReplayButtonTapped);
	}
	
	/// <summary>
	/// Every closing of the gameplay prompts raises the same event, whatever the ID.
	/// </summary>
	private void GameplayPromptsPanelClosed(string panelID)
	{
		FireEvent(OnGameplayPromptsClosed);
	}
	
	private void PhotoOpButtonTapped(GameObject go)
	{
		FireEvent(OnPhotoOpButtonTapped);
	}
	
	
	public void OpenGameplayPrompts(RotationDirection direction)
	{
		gameplayPromptsPanel.Open(direction);	
	}

	public void CloseGameplayPrompts()
	{
		gameplayPromptsPanel.Close();	
	}
	
	public void OpenLetsDancePrompt()
	{
		AudioManager.Play("DanceMoveComplete").loop = false;
		
		encouragementPanel.SwapToLetsDance();
		encouragementPanel.panelID = LETS_DANCE_PANEL;
		encouragementPanel.Open();
		
		// Closes the panel two seconds later by method name, which raises OnClosed and then
		// OnLetsDanceClosed through EncouragementPanelClosed.
		encouragementPanel.Invoke("Close", 2f);
	}
	
	public void OpenEncouragementPrompt()
	{
		AudioManager.Play("DanceMoveComplete").loop = false;

		encouragementPanel.SwapToEncouragement();
		encouragementPanel.panelID = ENCOURAGEMENT_PANEL;
		encouragementPanel.Open();
		
		encouragementPanel.Invoke("Close", 2f);
	}
	
	public void OpenInstructionsPrompt()
	{
		textBox.text = "We made it to the Royal Ball. You look so nice! Move the device to look around the ballroom. Follow the bird to dance!";
		// The ID must be set before Open so the later closing can be routed to OnIntroClosed.
		textBox.textBoxID = INSTRUCTIONS_TEXTBOX_ID;
		textBox.Open();
	}
	
	public void OpenGameCompleteFirstPrompt()
	{
		textBox.text = "That was such a wonderful ball and you're such a pretty princess!";
		textBox.textBoxID = DANCE_OVER_1_TEXTBOX_ID;
		textBox.Open();
	}
	
	public void OpenGameCompleteSecondPrompt()
	{
		textBox.text = "You can dance again or go back to the map to try on other pretty princess outfits or design a new dream carriage!";
		textBox.textBoxID = DANCE_OVER_2_TEXTBOX_ID;
		textBox.Open();
	}
	
	public void CloseGameCompletePrompt()
	{
		// Closing is skipped when no prompt is showing.
		if(textBox.isOpen)
			textBox.Close();	
	}
	
	public void OpenDanceUnlockedPrompt()
	{
		unlockedSparkles.Play();
		textBox.text = "Photoshoot unlocked! Take a picture of you in your pretty dress at the ball!";
		textBox.textBoxID = DANCE_UNLOCKED_TEXTBOX_ID;
		textBox.Open();
	}

	public void OpenTools()
	{
		photoButtonPanel.Open();
		replayButtonPanel.Open();
	}
	
	public void CloseTools()
	{
		photoButtonPanel.Close();
		replayButtonPanel.Close();
	}

	public void UpdateProgressSliders(float percent)
	{
		// Both sliders show the same progress value, from 0 to 1.
		gameplayPromptsPanel.horizontalSlider.sliderValue = percent;
		gameplayPromptsPanel.verticalSlider.sliderValue = percent;
	}
		
	/// <summary>
	/// An event with no subscribers is null, so this check keeps an unheard event from throwing.
	/// </summary>
	private void FireEvent(System.Action action)
	{
		if(action != null)
			action();	
	}
}
