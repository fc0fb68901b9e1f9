/*
 * Fades a full-screen plane, seen by its own orthographic camera, in or out to cover scene
 * changes. One instance is kept in a static field, and the static methods forward to it. Fade
 * state, alpha and duration are static as well. FadeIn and FadeOut set the plane's texture and
 * tint as needed, then start a coroutine. That coroutine raises TransitionBegan, drives alpha
 * along inCurve or outCurve, and raises TransitionEnded with the same id. Kill stops a fade and
 * snaps to one end state without raising TransitionEnded.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Camera))]
public class TransitionController : MonoBehaviour {
	
	public static event System.Action<string, TransitionState> TransitionBegan;
	public static event System.Action<string, TransitionState> TransitionEnded;

	public enum TransitionState
	{
		In, Out, NONE = -1
	}

	static TransitionState _state = TransitionState.NONE;

	static TransitionController _Instance;
	public static TransitionController Instance
	{
		get
		{
			// Finds the object named "Transition Controller" when Awake hasn't run yet. Init is
			// guarded by the init flag, so calling it both here and in Awake sets things up only
			// once.
			if(!_Instance)
			{
				_Instance = GameObject.Find("Transition Controller").GetComponent<TransitionController>();
				_Instance.Init();
			}
			return _Instance;
		}
	}

	public static Camera camera { get { return Instance._camera; } }
	public static new Renderer renderer { get { return Instance._renderer; } }
	public Texture2D loadingTexture;
	public bool activeOnAwake;

	[HideInInspector]
	[SerializeField]
	public Transform plane;
	public AnimationCurve inCurve;
	public AnimationCurve outCurve;

	Renderer _renderer;
	Camera _camera;

	static float _alpha;

	public static bool inTransition { get { return _state != TransitionState.NONE; } }

	bool init;

	static float _time = 1;

	void Awake()
	{
		// A second instance throws instead of replacing the first.
		if(_Instance && _Instance != this)
			throw new System.Exception("Singleton Error");
		_Instance = this;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		Init();
	}

	void Init()
	{
		if(init)
			return;

		init = true;
		if(plane == null)
		{
			plane = GameObject.Find(gameObject.name + "/Plane").transform;
		}
			
		// This object, and with it the Plane child, is scaled to the longer screen side by the
		// shorter. orthographicSize is half the shorter side, so one unit is one pixel. At
		// 1024×768 the scale is (1024,768,1) and the size is 384, showing 768 units of height.
		transform.localScale = Screen.width > Screen.height ? new Vector3(Screen.width, Screen.height, 1) : new Vector3(Screen.height, Screen.width, 1);
		_renderer = plane.renderer;
		_camera = GetComponent<Camera>();
		_camera.orthographic = true;
		_camera.orthographicSize = Screen.width > Screen.height ? Screen.height / 2f : Screen.width / 2f;
		_camera.enabled = activeOnAwake;

		// The overlay starts opaque with its camera on only when activeOnAwake is set.
		alpha = activeOnAwake ? 1 : 0;

		_state = TransitionState.NONE;
	}

	public static void Kill(TransitionState revertedState)
	{
		Instance.StopAllCoroutines();
		_state = TransitionState.NONE;
		// In snaps to covered (alpha 1, camera on) and Out to uncovered (alpha 0, camera off).
		// NONE only stops the routines and clears the state.
		switch(revertedState)
		{
		case TransitionState.In:
			alpha = 1;
			camera.enabled = true;
			break;
		case TransitionState.Out:
			alpha = 0;
			camera.enabled = false;
			break;
		}
	}

	public static void OnLoad()
	{
		renderer.material.SetTexture("_MainTex", LoadingTexture);
		renderer.material.SetColor("_Color", Color.white);
	}

	public static bool isTransitioning { get { return _state != TransitionState.NONE; } }

	public static void FadeIn(string id, float seconds, Texture2D texture)
	{
		// The default tint is white with alpha 0, so the texture shows untinted once faded in.
		FadeIn(id, seconds, texture, new Color(1f, 1f, 1f, 0f));
	}

	public static void FadeIn(string id, float seconds, Texture2D texture, Color tint)
	{
		Color c = new Color(tint.r, tint.g, tint.b, 0);
		renderer.material.SetTexture("_MainTex", texture);
		renderer.material.SetColor("_Color", c);
		FadeIn(id, seconds);
	}

	public static void FadeIn(string id, float seconds, Color color)
	{
		Color c = new Color(color.r, color.g, color.b, 0);
		renderer.material.SetTexture("_MainTex", null);
		renderer.material.SetColor("_Color", c);
		FadeIn(id, seconds);
	}

	public static Texture2D LoadingTexture { get { return Instance.loadingTexture; } }

	public static void FadeIn(string id, float seconds)
	{
		// The duration passes through the static _time, which the routine copies when it starts.
		_time = seconds;
		Instance.DoFadeIn(id);
	}
	
	void DoFadeIn(string id)
	{
		// A running fade is stopped first, so only one routine drives the state and alpha.
		StopAllCoroutines();
		StartCoroutine(FadeInRoutine(id));
	}
	
	IEnumerator FadeInRoutine(string id)
	{
		// The state is set before the curve is used, since curve throws while the state is NONE.
		_state = TransitionState.In;

		alpha = 0;
		if(TransitionBegan != null)
			TransitionBegan(id, _state);
		camera.enabled = true;

		
		float fadeTime = _time;
		
		float startTime = Time.time;
		float endTime = startTime + fadeTime;
		
		float currTime = startTime;
		
		// Elapsed time is read after evaluating, so the first frame uses 0 and the last evaluated
		// value is below 1; alpha is then forced to 1. With seconds = 2, a frame at 0.5 s elapsed
		// evaluates the curve at 0.25. A duration of 0 or less skips the loop.
		while(currTime - startTime < endTime - startTime)
		{
			float percentage = (currTime - startTime) / (endTime - startTime);
			alpha = curve.Evaluate(percentage);
			
			currTime = Time.time;
			
			yield return 0;
		}
		alpha = 1;
		_state = TransitionState.NONE;

		if(TransitionEnded != null)
			TransitionEnded(id, TransitionState.In);
	}
	
	public static void FadeOut(string id, float seconds)
	{
		_time = seconds;
		Instance.DoFadeOut(id);
	}
	
	void DoFadeOut(string id)
	{
		StopAllCoroutines();
		StartCoroutine(FadeOutRoutine(id));
	}
	
	IEnumerator FadeOutRoutine(string id)
	{
		

		_state = TransitionState.Out;
		if(TransitionBegan != null)
			TransitionBegan(id, _state);

		alpha = 1;
		camera.enabled = true;
		
		float fadeTime = _time;
		
		float startTime = Time.time;
		float endTime = startTime + fadeTime;
		
		float currTime = startTime;
		
		while(currTime - startTime < endTime - startTime)
		{
			float percentage = (currTime - startTime) / (endTime - startTime);
			alpha = curve.Evaluate(percentage);
			
			currTime = Time.time;
			
			yield return 0;
		}
		// The fade-out ends with alpha back at 1 but the camera disabled.
		alpha = 1;
		camera.enabled = false;
		_state = TransitionState.NONE;

		if(TransitionEnded != null)
			TransitionEnded(id, TransitionState.Out);
	}
	
	public static AnimationCurve curve
	{
		get
		{
			switch(_state)
			{
			case TransitionState.In:
				return Instance.inCurve;
			case TransitionState.Out:
				return Instance.outCurve;
			default:
				throw new System.Exception("No curve for state! State " + _state + " is incorrect");
			}
		}
	}

	public static float alpha
	{
		get { return _alpha; }
		set
		{
			_alpha = value;
			SetAlpha();
		}
	}

	static void SetAlpha()
	{
		// Only the alpha of the material's _Color changes; the RGB tint set by FadeIn stays.
		Color _c = renderer.material.GetColor("_Color"); _c.a = _alpha; renderer.material.SetColor("_Color", _c);
	}
}
