/*
 * Plays the carriage cutscene. Init starts its audio and hooks GUI and animation events, which
 * Deinit unhooks. The animation's SequenceComplete event loads the dance scene, and menu id 0
 * disables the scene camera while the invitation is open.
 */
using UnityEngine;

public class CastleCutsceneLogic : SceneLogic 
{
	public InvitationLogic invitationLogic;
	public Camera sceneCam;
	public FakeGUI gui;
	public AnimationController anim;
	
	protected override void Init()
	{
		gui.OnMenu += OnMenu;
		gui.OnInvitationClosed += OnInvitationClosed;
		anim.OnEvent += OnEvent;
		AudioManager.Play("CarriageCutscene");
	}

	protected override void Deinit()
	{
		gui.OnMenu -= OnMenu;
		gui.OnInvitationClosed -= OnInvitationClosed;
		anim.OnEvent -= OnEvent;
	}
	
	private void OnEvent(string s)
	{
		if (s == "SequenceComplete")
			LevelManager.LoadScene(Scenes.Dance);
	}		
	
	private void OnMenu(int id)
	{
		if (id == 0)
		{
			sceneCam.enabled = false;
			invitationLogic.Open();
		}
	}
	
	private void OnInvitationClosed()
	{
		sceneCam.enabled = true;
	}
}
