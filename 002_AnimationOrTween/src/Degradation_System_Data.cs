/*
 * Stores per-platform grade settings and applies them at runtime. Degradation_Data gives fixed
 * mesh, material, UI and script grades plus a quality level, while Degradation_Data_Dynamic
 * derives each grade from criteria. Platform entries pair such data with an iOS generation, a
 * standalone ID or Android's extra criteria, and Degradation_System_Data holds them all as a
 * ScriptableObject. The static Degradation class loads that asset through a wrapper prefab in
 * Initialize. It then copies grades into static fields that GetGrade serves to DegradableObject,
 * and pushes grades to registered objects in bulk.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
[System.Serializable]
public class Degradation_Data_Dynamic : Degradation_Data {
	[SerializeField] public Degradation_Criteria meshCriteria;
	[SerializeField] public Degradation_Criteria materialCriteria;
	[SerializeField] public Degradation_Criteria uiCriteria;
	[SerializeField] public Degradation_Criteria scriptsCriteria;

	/// <summary>
	/// The base grades are all NONE. The real grades come from the criteria through the hiding
	/// properties below.
	/// </summary>
	public Degradation_Data_Dynamic(Degradation_Criteria meshCrit, Degradation_Criteria materialCrit, Degradation_Criteria uiCrit, Degradation_Criteria scriptsCrit, int quality) : base(Gradation.NONE, Gradation.NONE, Gradation.NONE, Gradation.NONE, quality){
		meshCriteria = meshCrit;
		materialCriteria = materialCrit;
		uiCriteria = uiCrit;
		scriptsCriteria = scriptsCrit;
	}

	/// <summary>
	/// These hide rather than override, so code holding this object as Degradation_Data reads the
	/// NONE base fields. Each read here re-runs every factor's device check.
	/// </summary>
	public new Gradation mesh {get {return meshCriteria;}}
	public new Gradation material {get {return materialCriteria;}}
	public new Gradation ui {get {return uiCriteria;}}
	public new Gradation scripts {get {return scriptsCriteria;}}

	/// <summary>
	/// Keeps only the quality level. All four grades become NONE instead of the current criteria
	/// results.
	/// </summary>
	public Degradation_Data MakeSimple(){
		return new Degradation_Data(Gradation.NONE, Gradation.NONE, Gradation.NONE, Gradation.NONE, quality);
	}

	/// <summary>
	/// Only the four category keys are accepted. "quality" is not, matching the indexer, which
	/// throws on it.
	/// </summary>
	public bool ContainsKey(string key){
		switch (key){
		case MESH:
		case MATERIAL:
		case UI:
		case SCRIPTS:
			return true;
		}
		return false;
	}

	/// <summary>
	/// Also hides the base indexer, which returns grades. Through a Degradation_Data reference, the
	/// base version runs instead.
	/// </summary>
	public new Degradation_Criteria this[string key]{
		get{
			switch (key){
			case MESH:
				return meshCriteria;
			case MATERIAL:
				return materialCriteria;
			case UI:
				return uiCriteria;
			case SCRIPTS:
				return scriptsCriteria;
			}
			throw new Exception("Key \"" + key + "\" is invalid.");
		}
		set{
			switch (key){
			case MESH:
				meshCriteria = value;
				break;
			case MATERIAL:
				materialCriteria = value;
				break;
			case UI:
				uiCriteria = value;
				break;
			case SCRIPTS:
				scriptsCriteria = value;
				break;
			default:
				throw new Exception("Key \"" + key + "\" is invalid.");
			}
		}
	}
}

[System.Serializable]
public class Degradation_Data {
	protected const string QUALITY = "quality";
	protected const string MESH = "mesh";
	protected const string MATERIAL = "material";
	protected const string UI = "ui";
	protected const string SCRIPTS = "scripts";
	
	[SerializeField] public int quality;
	[SerializeField] public Gradation mesh;
	[SerializeField] public Gradation material;
	[SerializeField] public Gradation ui;
	[SerializeField] public Gradation scripts;

	public Degradation_Data(Gradation meshGradation, Gradation materialGradation, Gradation uiGradation, Gradation scriptGradation, int qualityOverride){
		mesh = meshGradation;
		material = materialGradation;
		ui = uiGradation;
		scripts = scriptGradation;
		quality = qualityOverride;
	}

	/// <summary>
	/// Builds a new instance on each call, so entries made from it share no data.
	/// </summary>
	public static Degradation_Data Empty { get { return new Degradation_Data(Gradation.NONE, Gradation.NONE, Gradation.NONE, Gradation.NONE, 0);}}


	/// <summary>
	/// Needs an exact match with the lowercase constants; "quality" and any other key throw.
	/// </summary>
	public virtual Gradation this[string key] {
		get {
			switch (key){
			case MESH:
				return mesh;
			case MATERIAL:
				return material;
			case UI:
				return ui;
			case SCRIPTS:
				return scripts;
			}
			throw new System.Exception("Key \"" + key + "\" is invalid.");
		}
	}

	/// <summary>
	/// Each category gets its own empty criteria whose manual grade defaults to High. Every grade
	/// of the result therefore reads High until factors or a manual grade are set.
	/// </summary>
	public Degradation_Data_Dynamic MakeDynamic(){
		return new Degradation_Data_Dynamic(Degradation_Criteria.Empty, Degradation_Criteria.Empty, Degradation_Criteria.Empty, Degradation_Criteria.Empty, quality);
	}
}

[System.Serializable]
public class Degradation_Platform {
	public Degradation_Data data;
	public RuntimePlatform rtPlatform;

	public Degradation_Platform(RuntimePlatform platform, Degradation_Data degradationData){
		data = degradationData;
		rtPlatform = platform;
	}
}

[System.Serializable]
public class Degradation_Android : Degradation_Platform {
	[SerializeField] Degradation_Criteria _additionalCriteria;
	/// <summary>
	/// This constructor leaves the additional criteria unassigned.
	/// </summary>
	public Degradation_Android(Degradation_Data data) : base(RuntimePlatform.Android, data){}
	public Degradation_Android(Degradation_Data data, Degradation_Criteria criteria) : base(RuntimePlatform.Android, data){
		_additionalCriteria = criteria;
	}

	public Degradation_Criteria additionalCriteria {
		get {return _additionalCriteria;}
		set {_additionalCriteria = value;}
	}
}

[System.Serializable]
public class Degradation_iOS : Degradation_Platform {
	public iPhoneGeneration generation;
	public Degradation_iOS(iPhoneGeneration deviceGen, Degradation_Data data) : base(RuntimePlatform.IPhonePlayer, data){
		generation = deviceGen;
	}
}

[System.Serializable]
public class Degradation_Standalone : Degradation_Platform {
	public string platformID;
	public Degradation_Standalone(string id, RuntimePlatform platform, Degradation_Data data) : base (platform, data){
		platformID = id;
	}
}

public class Degradation_Utils {
}

public class Degradation {
	/// <summary>
	/// Until Initialize runs, mesh reads Low and the other grades hold the enum's default value.
	/// </summary>
	static Gradation _meshGradation = Gradation.Low;
	static Gradation _matGradation;
	static Gradation _uiGradation;
	static Gradation _scriptGradation;
	static int _quality = 0;
	const string RESOURCE_PATH = "Bully_Sys/Degradation_System_Utility";
	static Degradation_System_Data systemData;
	
	public static Gradation mesh {get {return _meshGradation;}}
	public static Gradation material {get {return _matGradation;}}
	public static Gradation ui {get {return _uiGradation;}}
	public static int quality {get {return _quality;}}

	public static void Initialize (string id, bool degradeQuality){
		// The asset is reached through a prefab instance carrying the wrapper. The instance is
		// destroyed once the data reference is taken, and DetermineGrade needs systemData set
		// first.
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(RESOURCE_PATH));
		Degradation_System_Data_Wrapper ref_sys_wrapper = go.GetComponent<Degradation_System_Data_Wrapper>();
		systemData = ref_sys_wrapper.systemData;
		UnityEngine.Object.Destroy(go);
		DetermineGrade(id);
		// The quality level is applied only when asked for and only when it differs from the
		// current one.
		if (degradeQuality && _quality != QualitySettings.GetQualityLevel()){
			QualitySettings.SetQualityLevel(_quality);
		}
	}

	public static void Initialize (bool degradeQuality){
		Initialize(string.Empty, degradeQuality);
	}	
	public static void Initialize (){
		Initialize(string.Empty, true);
	}
	
	public static Gradation GetGrade<T> (){
		return GetGrade(typeof(T));
	}
	/// <summary>
	/// Matches the exact type, so subclasses and any other type get NONE, which SetGrade ignores.
	/// This includes DegradableObject's default, Component. No type maps to the UI grade.
	/// </summary>
	public static Gradation GetGrade (System.Type t){
		if (t == typeof(Material)) {
			return _matGradation;
		} else if (t == typeof(Mesh)) {
			return _meshGradation;
		} else if (t == typeof(MonoBehaviour)){
			return _scriptGradation;
		}
		return Gradation.NONE;
	}
	/// <summary>
	/// Unlike the criteria conversion, an empty list gives High here rather than the manual grade.
	/// </summary>
	public static Gradation GradeBasedOnAdditionalCriteria(Degradation_Criteria additionalCriteria){
		if (additionalCriteria == null) {
			throw new System.NullReferenceException("Null Criteria.");
		}
		if (additionalCriteria.Length == 0){
			return Gradation.High;
		}
		for (int i = 0; i < additionalCriteria.Length; i++){
			if (!additionalCriteria[i]){
				return Gradation.Low;
			}
		}
		return Gradation.High;
	}
	/// <summary>
	/// Always reads the Android entry; the id argument is not consulted.
	/// </summary>
	static void DetermineGrade(string id){
		_meshGradation = systemData.android.data.mesh;
		_matGradation = systemData.android.data.material;
		_uiGradation = systemData.android.data.ui;
		_scriptGradation = systemData.android.data.scripts;
		_quality = systemData.android.data.quality;
	}

	/// <summary>
	/// Only the UI grade is stored statically. Mesh and material grades reach the registered
	/// objects, but GetGrade keeps returning the values set by DetermineGrade.
	/// </summary>
	public static void SetGlobal(Gradation mesh, Gradation material, Gradation ui){
		// Each loop picks out the registered objects of its own kind.
		foreach (DegradableMesh m in DegradableObject.objects.OfType<DegradableMesh>()){
			m.SetGrade(mesh);
		}
		foreach (DegradableMaterial m in DegradableObject.objects.OfType<DegradableMaterial>()){
			m.SetGrade(material);
		}
		_uiGradation = ui;
		foreach (DegradableAtlas a in DegradableObject.objects.OfType<DegradableAtlas>()){
			a.SetGrade(ui);
		}
	}

	/// <summary>
	/// These pick out the registered objects that are a T.
	/// </summary>
	public static void DegradeType<T>() where T : DegradableObject{
		foreach (T t in DegradableObject.objects.OfType<T>()){
			t.Degrade();
		}
	}
	
	public static void SetGradeOfType<T>(Gradation g) where T : DegradableObject{
		foreach (T t in DegradableObject.objects.OfType<T>()){
			t.SetGrade(g);
		}
	}

	/// <summary>
	/// Returns a snapshot array, so later registration changes leave it as it is.
	/// </summary>
	public static T[] GetAllOfType<T>() where T : DegradableObject{
		List<T> tList = new List<T>();
		foreach (T t in DegradableObject.objects.OfType<T>()){
			tList.Add(t);
		}
		return tList.ToArray();
	}

	/// <summary>
	/// Has no duplicate check. An object added twice gets each bulk call twice, and Remove takes
	/// out only its first entry.
	/// </summary>
	public static void Add(DegradableObject degradableObject){
		DegradableObject.objects.Add(degradableObject);
	}
	public static void Remove(DegradableObject degradableObject){
		DegradableObject.objects.Remove(degradableObject);
	}

}

[System.Serializable]
public class Degradation_System_Data : ScriptableObject {
	public const string PATH = "Assets/Resources/Bully_Sys/Degradation_System_Data.asset";

	[SerializeField] public List<Degradation_iOS> ios = new List<Degradation_iOS>();
	[SerializeField] public List<Degradation_Standalone> standalone = new List<Degradation_Standalone>();
	[SerializeField] public Degradation_Android android = new Degradation_Android(Degradation_Data.Empty);

	/// <summary>
	/// Clear runs on construction, so a new instance starts with its default entries.
	/// </summary>
	public Degradation_System_Data(){
		Clear();
	}

	public void Clear(){
		// Makes one iOS entry per iPhoneGeneration value, with generations taken as the integers 0
		// to count minus 1.
		int qualityLevelCount = System.Enum.GetValues(typeof(iPhoneGeneration)).Length;
		ios = new List<Degradation_iOS>();
		for (int i = 0; i < qualityLevelCount; i++){
			ios.Add(new Degradation_iOS((iPhoneGeneration)i, Degradation_Data.Empty));
		}
		standalone = new List<Degradation_Standalone>{ new Degradation_Standalone("Default Standalone", RuntimePlatform.WindowsPlayer, Degradation_Data.Empty)};
		android = new Degradation_Android(Degradation_Data.Empty);
	}
	
	/// <summary>
	/// Linear search that returns the first entry with that generation, or null.
	/// </summary>
	public Degradation_iOS this[iPhoneGeneration value] { 
		get{ 
			foreach (Degradation_iOS deg_ios in ios){
				if (deg_ios.generation == value){
					return deg_ios;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Returns the first standalone entry with a matching ID, or null. AddStandalone does not
	/// prevent duplicate IDs.
	/// </summary>
	public Degradation_Standalone this[string value] { 
		get{ 
			foreach (Degradation_Standalone deg_sa in standalone){
				if (deg_sa.platformID == value){
					return deg_sa;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Lists IDs in list order; a null list yields an empty array.
	/// </summary>
	public string[] StandalonePlatforms { 
		get {
			if (standalone == null){return new string[0];}
			string[] ret = new string[standalone.Count];
			for (int i = 0; i < ret.Length; i++){
				ret[i] = standalone[i].platformID;
			}
			return ret;
		}
	}

	public void RemoveStandalone(int index){
		standalone.RemoveAt(index);
	}

	public void AddStandalone(Degradation_Standalone newStandalone){
		standalone.Add(newStandalone);
	}
}

[AddComponentMenu("Kestrel!/Degradation System/__Internal__/.System_Data_Wrapper")]
[System.Serializable]
public class Degradation_System_Data_Wrapper : MonoBehaviour {
	[SerializeField] public Degradation_System_Data systemData = new Degradation_System_Data();

	/// <summary>
	/// Creates the data when it is missing, otherwise resets its contents in place.
	/// </summary>
	public void Clear(){
		if (systemData == null){
			systemData = ScriptableObject.CreateInstance<Degradation_System_Data>();
		}
		else {
			systemData.Clear();
		}
	}
}
