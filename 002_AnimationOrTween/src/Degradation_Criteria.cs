/*
 * Holds a list of device checks plus a fallback grade and turns them into one grade. An empty list
 * yields the manual grade; otherwise every check must pass for High, and any failure gives Low.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[System.Serializable]
public class Degradation_Criteria {
	[SerializeField] List<Degradation_Factor> _factors = new List<Degradation_Factor>();
	[SerializeField] Gradation _manualGradation = Gradation.High;

	public Degradation_Criteria(){}


	public Degradation_Criteria(Gradation manualGradation){
		_manualGradation = manualGradation;
	}


	/// <summary>
	/// Returns a new array, so changes to it leave the list untouched. Use the indexer to replace a
	/// factor.
	/// </summary>
	public Degradation_Factor[] factors {get {return _factors.ToArray();}}

	public static Degradation_Criteria Empty {get {return new Degradation_Criteria();}}

	public bool isEmpty {get {return _factors.Count == 0;}}

	public bool Contains(Degradation_Factor factor){return _factors.Contains(factor);}

	/// <summary>
	/// The clone keeps the manual gradation and a copy of each factor.
	/// </summary>
	public Degradation_Criteria Clone(){
		Degradation_Criteria newCrit = new Degradation_Criteria(_manualGradation);
		newCrit._factors = new List<Degradation_Factor>();
		for (int i = 0; i < Length; i++){
			newCrit._factors.Add(_factors[i].Clone());
		}
		return newCrit;
	}

	public void Add(){
		_factors.Add(new Degradation_Factor());
	}

	public void Remove(int i){
		_factors.RemoveAt(i);
	}

	public Degradation_Factor this[int index]{
		get{
			return _factors[index];
		}
		set{
			_factors[index] = value;
		}
	}

	public int Length {get {return _factors.Count;}}

	public string[] StringifyFactors(){
		string[] str = new string[Length];
		for (int i = 0; i < Length; i++){
			str[i] = _factors[i].Stringify();
		}
		return str;
	}

	/// <summary>
	/// Example: with "Memory &gt;= 2048" and "Has Gyroscope == True" on a device with a gyroscope
	/// and 1024 MB, the first check fails and Low is returned. A criteria from the default
	/// constructor with no factors gives High.
	/// </summary>
	public static implicit operator Gradation(Degradation_Criteria criteria){
		if (criteria.isEmpty){return criteria._manualGradation;}
		for (int i = 0; i < criteria.Length; i++){
			if (!criteria[i]){return Gradation.Low;}
		}
		return Gradation.High;
	}
}
