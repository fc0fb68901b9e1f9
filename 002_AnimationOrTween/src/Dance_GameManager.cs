/*
 * Runs a head-turning dance minigame as a chain of event callbacks: an instructions prompt, then
 * rounds of challenges where the player must turn the camera Left, Right, Up or Down, then
 * game-over, unlock and photo-op screens. Each challenge sets a RotationMonitor target and a
 * timeout, and whichever comes first ends it and closes the prompts. The prompts-closed callback
 * then moves the challenge and round counters on. Those counters are shared by the callbacks and
 * reset only on entering Gameplay. The photo op opens or closes when a white fade tagged with one
 * of two ids finishes.
 */
using UnityEngine;
using System.Collections;

public class Dance_GameManager : MonoBehaviour
{
	private enum State
	{
		Introduction,
		Gameplay,
		GameComplete
	}
	
	#region PhotoOp Stuff
	/// <summary>
	/// Transition ids that TransitionEnded matches to tell which photo-op fade just finished.
	/// </summary>
	private const string OPEN_DANCE_PHOTO_OP = "OPEN_DANCE_PHOTO_OP";
	private const string CLOSE_DANCE_PHOTO_OP = "CLOSE_DANCE_PHOTO_OP";
	
	public InvitationGUI invitationGUI;
	public PhotoOpGUI PhotoUI;
	public PhotoOpLogic photoOpLogic;
	
	public PhysicalCamera physicalCamera;
	public RotationMonitor rotationMonitor;
	
	public Dance_BirdManager birdManager;
	public Dance_GUIManager guiManager;
	
	public Camera mainCamera;
	#endregion
	
	private State currentState;
	
	private RotationDirection challengeDirection;
	/// <summary>
	/// Keeps the last chosen direction so ChallengePlayer can avoid two vertical challenges in a
	/// row.
	/// </summary>
	private RotationDirection previousChallengeDirection;
	
	public int totalRounds = 3;
	public int totalChallenges = 4;
	
	/// <summary>
	/// Horizontal targets are drawn from half of this value up to the value itself; vertical
	/// targets use maxVerticalAngle directly, and it also sets the head-room check.
	/// </summary>
	public float maxHorizontalAngle = 360f;
	public float maxVerticalAngle = 45f;
	
	private int currentRound;
	private int currentChallenge;

	public float timeoutDuration = 10f;
	
	public event System.Action OnGameComplete;
	
	void Start()
	{
		GameData.GetPlaythroughs();
		
		physicalCamera.Go();
		SetState(State.Introduction);
	}
	
	void OnEnable()
	{
		// Every handler added here is removed in OnDisable, so the two lists must be kept in step.
		rotationMonitor.OnTargetAngleReached += TargetAngleReached;
		
		guiManager.OnLetsDanceClosed += LetsDanceClosed;
		guiManager.OnEncouragementClosed += EncouragementClosed;
		guiManager.OnGameOverFirstPromptClosed += GameOverFirstPromptClosed;
		guiManager.OnGameOverSecondPromptClosed += GameOverSecondPromptClosed;
		guiManager.OnIntroClosed += IntroClosed;
		guiManager.OnGameplayPromptsClosed += GameplayPromptsClosed;
		guiManager.OnReplayButtonTapped += ReplayButtonTapped;
		guiManager.OnUnlockClosed += UnlockClosed;
		guiManager.OnPhotoOpButtonTapped += PhotoOpButtonTapped;

		TransitionController.TransitionBegan += TransitionBegan;
		TransitionController.TransitionEnded += TransitionEnded;
		
		// The photo UI starts inactive; the open branch of TransitionEnded calls its OnEnter.
		PhotoUI.gameObject.SetActiveRecursively(false);
		PhotoUI.OnBack += PhotoOpBackButtonTapped;
	}
		
	void OnDisable()
	{
		rotationMonitor.OnTargetAngleReached -= TargetAngleReached;
		
		guiManager.OnLetsDanceClosed -= LetsDanceClosed;
		guiManager.OnEncouragementClosed -= EncouragementClosed;
		guiManager.OnGameOverFirstPromptClosed -= GameOverFirstPromptClosed;
		guiManager.OnGameOverSecondPromptClosed -= GameOverSecondPromptClosed;
		guiManager.OnIntroClosed -= IntroClosed;
		guiManager.OnGameplayPromptsClosed -= GameplayPromptsClosed;
		guiManager.OnReplayButtonTapped -= ReplayButtonTapped;
		guiManager.OnUnlockClosed -= UnlockClosed;
		guiManager.OnPhotoOpButtonTapped -= PhotoOpButtonTapped;
		
		TransitionController.TransitionBegan -= TransitionBegan;
		TransitionController.TransitionEnded -= TransitionEnded;
		
		PhotoUI.OnBack -= PhotoOpBackButtonTapped;
	}
	#region PhotoOp Stuff
	void PhotoOpButtonTapped ()
	{
		// Taps are ignored while a fade or camera dolly move is running, so a second fade can't
		// start over one in progress.
		if( TransitionController.isTransitioning || CameraDolly.isTrucking )
			return;
		
		if( invitationGUI != null )
		{
			invitationGUI.HideMenuButton();
		}
		AudioManager.Play("DancePhotoButton").loop = false;
		guiManager.CloseGameCompletePrompt();
		guiManager.CloseTools();
		
		// The photo op opens only when this fade ends, in TransitionEnded.
		TransitionController.FadeIn(OPEN_DANCE_PHOTO_OP, 1f, Color.white);
	}

	void PhotoOpBackButtonTapped (string id)
	{		
		if( TransitionController.isTransitioning || CameraDolly.isTrucking )
			return;
		AudioManager.Play("DanceBackButton").loop = false;
		TransitionController.FadeIn(CLOSE_DANCE_PHOTO_OP, 1f, Color.white);
	}
	#endregion
	
	void IntroClosed()
	{
		SetState(State.Gameplay);
	}
	
	/// <summary>
	/// Ends the current challenge, whether called by the monitor or by Timeout. Stopping
	/// LinkVisuals freezes the sliders and bird at their last value. The next challenge is started
	/// from GameplayPromptsClosed.
	/// </summary>
	void TargetAngleReached()
	{
		rotationMonitor.CancelLookFor();
		CancelInvoke("Timeout");
		
		StopCoroutine("LinkVisuals");
		
		guiManager.CloseGameplayPrompts();
		
		birdManager.BirdMoveOut();
		
		AudioManager.Play("NineSliceAppear").loop = false;
	}
	
	/// <summary>
	/// With 4 challenges per round, the first comes from LetsDanceClosed at currentChallenge 1, and
	/// each closing raises the counter to 2, 3, 4. The fourth closing makes it 5, which starts
	/// round 2 at challenge 1 behind the encouragement prompt. After round 3 the round becomes 4,
	/// the music switches to the outro and EncouragementClosed ends the game, so 3 × 4 = 12
	/// challenges are played.
	/// </summary>
	void GameplayPromptsClosed()
	{
		// Once the rounds are over, later closings leave the counters alone.
		if (currentRound > totalRounds)
			return;
		
		currentChallenge++;
		
		if (currentChallenge > totalChallenges)
		{
			currentRound++;
			
			currentChallenge = 1;
			
			guiManager.OpenEncouragementPrompt();
						
			if (currentRound > totalRounds)
			{
				AudioManager.Stop("DanceSongLoop");
				AudioManager.Play("DanceSongOutro").loop = false;
			}
			return;
		}
		
		// Starts the next challenge of the same round half a second later.
		Invoke("ChallengePlayer",0.5f);
	}
	
	void LetsDanceClosed()
	{
		ChallengePlayer();
	}
	
	/// <summary>
	/// Finishes the game once the round count has passed totalRounds; otherwise starts the first
	/// challenge of the new round.
	/// </summary>
	void EncouragementClosed()
	{
		if (currentRound > totalRounds)
		{
			SetState(State.GameComplete);
		}
		else
		{
			ChallengePlayer();
		}
	}

	void ReplayButtonTapped()
	{		
		guiManager.CloseTools();
		guiManager.CloseGameCompletePrompt();
		
		SetState(State.Gameplay);
	}
	
	void GameOverFirstPromptClosed()
	{		
		guiManager.OpenGameCompleteSecondPrompt();
	}
	
	void GameOverSecondPromptClosed()
	{
		// Playthrough 2 is marked complete only the first time, and only then is the unlock prompt
		// shown; later wins go straight to the tools.
		if( GameData.HasPlayedThrough(2) == false )
		{
			GameData.CompletePlaythrough(2);
			guiManager.OpenDanceUnlockedPrompt();
		}
		else
		{
			guiManager.OpenTools();
		}
	}
	
	void UnlockClosed()
	{
		guiManager.OpenTools();
	}

	
	
	void TransitionBegan (string id, TransitionController.TransitionState state)
	{
		switch (state)
		{
		case TransitionController.TransitionState.In:
			break;
			
		case TransitionController.TransitionState.Out:
			break;
		}
	}
	
	void TransitionEnded (string id, TransitionController.TransitionState state)
	{
		// Each branch fades back out, and the main camera stays disabled for as long as the photo
		// op is open.
		switch( id )
		{
		case OPEN_DANCE_PHOTO_OP:
			TransitionController.FadeOut("", 1f);
			mainCamera.enabled = false;
			photoOpLogic.Open();
			PhotoUI.OnEnter();
			break;
		case CLOSE_DANCE_PHOTO_OP:
			TransitionController.FadeOut("", 1f);
			if( invitationGUI != null )
			{
				invitationGUI.ShowMenuButton();
			}
			// Closing the photo op reopens the first game-complete prompt.
			guiManager.OpenGameCompleteFirstPrompt();
			photoOpLogic.Close();
			mainCamera.enabled = true;
            PhotoUI.OnExit();
			break;
		}
	}
	
	
	void SetState(State nextState)
	{
		switch (nextState)
		{
			case State.Introduction:
			{
				guiManager.OpenInstructionsPrompt();
				break;
			}

			case State.Gameplay:
			{
				// Replay also comes through here, so the counters restart at round 1, challenge 1,
				// and any playing outro is stopped before the loop restarts.
				currentRound = 1;
				currentChallenge = 1;
				
				guiManager.OpenLetsDancePrompt();
				
				AudioManager.Stop("DanceSongOutro");
				
				AudioManager.Play("DanceSongLoop").loop = true;
				FlurryManager.GameWasPlayed();
				break;
			}
			
			case State.GameComplete:
			{
				guiManager.OpenGameCompleteFirstPrompt();
				
				// Goes through FireEvent because the event is null when nothing has subscribed.
				FireEvent(OnGameComplete);
				
				guiManager.CloseGameplayPrompts();
				break;
			}
		}
		
	}
	
	/// <summary>
	/// Each frame it feeds the monitor's progress to the sliders and the bird until
	/// TargetAngleReached stops it by name.
	/// </summary>
	IEnumerator LinkVisuals()
	{
		while(true)
		{
			guiManager.UpdateProgressSliders(rotationMonitor.percentage);
			birdManager.SetBirdPosition(challengeDirection, rotationMonitor.percentage);
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Sets up one challenge: it resets the timeout, picks a direction, sets the target angle and
	/// starts the visuals.
	/// </summary>
	void ChallengePlayer()
	{
		AudioManager.Play("DancePrompt").loop = false;
		
		// Clearing any pending Timeout first keeps a single timer per challenge.
		CancelInvoke("Timeout");
		Invoke("Timeout",timeoutDuration);
		
		// Draws an index from 0 to the number of RotationDirection names minus one and turns it
		// into the enum value with that number.
		int randomDirection = Random.Range(0, System.Enum.GetNames(typeof(RotationDirection)).Length);
		
		challengeDirection = (RotationDirection)System.Enum.ToObject(typeof(RotationDirection), randomDirection);
		
		// A vertical pick right after a vertical challenge is replaced by Left or Right at even
		// odds.
		if ((challengeDirection == RotationDirection.Up) || (challengeDirection == RotationDirection.Down))
		{
			if ((previousChallengeDirection == RotationDirection.Up) || (previousChallengeDirection == RotationDirection.Down))
			{
		    	if (Random.Range(0,2) == 0)
			    {				
					challengeDirection = RotationDirection.Left;
				}
				else
				{
					challengeDirection = RotationDirection.Right;
				}
			}
		}
		
		previousChallengeDirection = challengeDirection;

		// Verify user can move head if it's a vertical challenge.
		if (challengeDirection == RotationDirection.Up)
		{
			// Flips to Down when the view is within 65° of straight up. Looking level gives 90°,
			// and 90 − 20 = 70 is not below 45, so Up is kept. Looking 30° up gives 60°, and 40 <
			// 45, so it flips.
			float viewVectorAngle = Vector3.Angle(physicalCamera.transform.forward, Vector3.up);
			
			if (viewVectorAngle - 20 < maxVerticalAngle)
			{
				challengeDirection = RotationDirection.Down;
				Debug.Log("User vertical challenge inverted from Up to Down due to lack of rotation room.");
			}
		}

		// The angles to up and to down add up to 180°, so both checks can't trigger together, and
		// a flip from Up lands on a Down that this check keeps.
		if (challengeDirection == RotationDirection.Down)
		{
			float viewVectorAngle = Vector3.Angle(physicalCamera.transform.forward, -Vector3.up);
			
			if (viewVectorAngle - 20 < maxVerticalAngle)
			{
				challengeDirection = RotationDirection.Up;
				Debug.Log("User vertical challenge inverted from Down to Up due to lack of rotation room.");
			}
		}

		Debug.Log("User challenge selected to be: " + challengeDirection);
		
		float targetAngle;
		
		if (challengeDirection == RotationDirection.Left || challengeDirection == RotationDirection.Right)
		{
			// With the default of 360 this gives a float from 180 to 360 degrees.
			targetAngle = Random.Range(maxHorizontalAngle / 2, maxHorizontalAngle);
		}
		else
		{
			targetAngle = maxVerticalAngle;
		}
		
		rotationMonitor.LookFor(targetAngle, challengeDirection);
		
		guiManager.OpenGameplayPrompts(challengeDirection);
		
		birdManager.SetStartPosition(challengeDirection);
		
		birdManager.RandomizeBirdAppearance();

		// Started by name so TargetAngleReached can stop it by name.
		StartCoroutine("LinkVisuals");
	}

	/// <summary>
	/// A timeout ends the challenge the same way reaching the angle does, so the game moves on
	/// either way.
	/// </summary>
	void Timeout()
	{
		Debug.Log("Timeout!");
		TargetAngleReached();
	}

	void FireEvent (System.Action action)
	{
		
		if (action != null)
		{
			action();
		}
	}
}
