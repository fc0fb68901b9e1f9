/*
 * Base component for objects whose content is swapped by quality grade. Awake adds instances with
 * auto off to a shared static list, runs the Init hook, and then lets auto instances pick a grade
 * at once from the global settings, a fixed assumption or criteria. SetGrade either destroys the
 * object or unloads it, frees unused assets and loads a resource. That resource path joins the
 * subclass path, a grade folder and the per-grade name in levels, and subclasses receive the
 * result through OnLoad.
 */
using UnityEngine;
using System.Collections.Generic;
public abstract class DegradableObject : MonoBehaviour {
	public bool auto;
	public DegradationMode degradationMode = DegradationMode.UseGlobal;
	public Degradation_Criteria criteria;

	public enum InstantiationMode {
		PreInstantiated,
		LoadFromResources, 
		LoadAdditiveScene,
		LoadAssetBundle,
	}

	public InstantiationMode instantiationMode = InstantiationMode.LoadFromResources;
	/// <summary>
	/// With the default -1, grades with non-negative values never destroy. With 0, a grade whose
	/// value is 0 destroys the object and higher grades load.
	/// </summary>
	[SerializeField] protected int destroyLevel = -1;
	[SerializeField] string[] _levels = {string.Empty, string.Empty, string.Empty}; //A [3] that holds strings that shouldn't be null.
	/// <summary>
	/// Only instances with auto off are added, so the bulk setters in Degradation never reach auto
	/// instances.
	/// </summary>
	static List<DegradableObject> _objects = new List<DegradableObject>();
	public static List<DegradableObject> objects {get {return _objects;}}

	protected virtual System.Type _typeModified {
		get {return typeof(Component);}
	}
	public System.Type typeModified {get {return _typeModified;}}

	protected virtual string _path {get {return string.Empty;}}
	public string path {get {return _path;}}

	public string[] levels {get {return _levels;}}

	void Awake (){
		if (!auto) {_objects.Add(this);}

		Init();
		if (auto){
			switch (degradationMode)
			{
				case DegradationMode.UseGlobal:
					SetGrade(Degradation.GetGrade(typeModified));
					break;
				case DegradationMode.AssumeLowest:
					SetGrade(Gradation.Low);
					break;
				case DegradationMode.AssumeMedium:
					SetGrade(Gradation.Medium);
					break;
				case DegradationMode.AssumeHighest:
					SetGrade(Gradation.High);
					break;
				case DegradationMode.BasedOnCriteria:
					// A null criteria throws here.
					SetGrade(Degradation.GradeBasedOnAdditionalCriteria(criteria));
					break;
			}
		}
	}

	/// <summary>
	/// Use this function to initialize anything that must happen before degradation occurs. Any custom awake behaviour must be written here instead of the MonoBehaviour Awake().
	/// </summary>
	protected virtual void Init(){
	}

	public virtual void Degrade(){
		SetGrade(Gradation.Low);
	}

	public void SetGrade(){
		Gradation grade = Degradation.GetGrade(typeModified);
		Debug.Log(typeModified.ToString() + " is " + grade.ToString());
		SetGrade(grade);
	}

	public virtual void SetGrade(Gradation gradation){
		if (gradation == Gradation.NONE){return;}
		if (destroyLevel >= (int)gradation){
			DestroyOnDegrade();
			return;
		}
		Unload();
		// Runs after Unload so the assets just released can be freed before the next grade loads.
		Resources.UnloadUnusedAssets();
		LoadGrade((int)gradation);
	}

	protected virtual void DestroyOnDegrade(){
		Destroy(this.gameObject);
	}

	protected virtual void Unload(){
	}

	void LoadGrade(int g){
		// For a grade value of 1 this loads path + "MED/" + levels[1]. A value outside 0 to 2 gets
		// no folder.
		OnLoad(Resources.Load(path + QualityPath(g) + levels[g]));
	}

	public string QualityPath(int g){
		string s = string.Empty;
		switch (g){
		case 0:
			s = "LO/";
			break;
		case 1:
			s = "MED/";
			break;
		case 2:
			s = "HI/";
			break;
		}
		return s;
	}

	protected virtual void OnLoad(Object obj){
	}

	void OnDestroy(){
		_objects.Remove(this);
	}
}
