/*
 * Hands the grade to a separate script implementing IDegradable instead of loading resources. Auto
 * grading takes the script grade from Degradation.GetGrade.
 */
using UnityEngine;

[AddComponentMenu("Kestrel!/Degradation System/Degradable Script")]
public class DegradableScript : DegradableObject {
	public MonoBehaviour script;

	protected override System.Type _typeModified {
		get {return typeof(MonoBehaviour);}
	}

	public override void SetGrade (Gradation gradation){
		IDegradable id = script as IDegradable;
		if (id == null) {throw new System.Exception("Invalid parameter \"script\". Monobehaviour \"script\" must implement interface IDegradable!");}
		id.Degrade(gradation);
	}
}
