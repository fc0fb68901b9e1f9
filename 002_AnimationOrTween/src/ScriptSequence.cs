/*
 * Base for scripted scene sequences: subclasses override Run and Cancel, and invoke PhaseCompleted
 * with a phase name for whoever has subscribed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScriptSequence : SceneLogic
{
	public System.Action<string> PhaseCompleted;

	List<SSActionBase> actions = new List<SSActionBase>();

	public virtual void Run ()
	{

	}

	public virtual void Cancel ()
	{

	}

	public void runSequence()
	{
	}

	void Wait(float time)
	{
		// Appends a wait step of the given seconds to the action list.
		SSWaitAction waitAction = new SSWaitAction();
		waitAction.waitTime = time;
		actions.Add(waitAction);
	}
}

public class SSWaitOnAction : SSActionBase
{

}

public class SSWaitAction : SSActionBase
{
	public float waitTime;
}

public class SSActionBase
{

}
