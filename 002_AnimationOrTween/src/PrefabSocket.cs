/*
 * Maps string keys to components through two lists kept aligned by index. Lookups find the key's
 * position with IndexOf and read the same position in the other list.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Kestrel!/Prefab Socket")]
public class PrefabSocket : MonoBehaviour {
	[SerializeField] List<string> keys = new List<string>();
	[SerializeField] List<Component> values = new List<Component>();

	public T GetValue<T> (string key) where T : Component {
		// A missing key makes IndexOf return -1, which gives an out-of-range error. A component of
		// the wrong type throws on the cast.
		T value = (T)values[keys.IndexOf(key)];
		return value;
	}

	public Component GetValue (string key) {
		Component value = values[keys.IndexOf(key)];
		return value;
	}

	public string GetKey (Component value){
		return keys[values.IndexOf(value)];
	}

	public string GetKey (int index){
		return keys[index];
	}

	public int Length { 
		get{
			if (keys.Count == values.Count) {return keys.Count;} 
			throw new System.Exception("Inconsistency between keys and values.");
		}
	}

	public Component this[int index]{ 
		get{ 
			return values[index];
		}
	}

	public Component this[string key] { 
		get{ 
			return values[keys.IndexOf(key)];
		}
	}

}
