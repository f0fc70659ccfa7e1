/*
 * Keeps one car's paint, rim and decal indices and stores them in PlayerPrefs as one text line
 * under "dict" plus carNo. LoadCar either fills the fields from that line or seeds a dictionary
 * from them. SaveCar writes into that dictionary, so LoadCar must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class CarCustomSettings : MonoBehaviour {
	
	public int carNo;
	public int colorInt;
	public int rimInt;
	public int decalInt;

	private Dictionary<string, int> _dictionary;

	void Awake () {
	}
	
	void Start () {
	}

	void Update () {
	}

	public void SaveCar() {
		_dictionary ["colorInt"] = colorInt;
		_dictionary ["rimInt"] = rimInt;
		_dictionary ["decalInt"] = decalInt;

		string s = GetLine (_dictionary);
		PlayerPrefs.SetString ("dict" + carNo, s);
		PlayerPrefs.Save ();
	}

	public void LoadCar() {
		if (PlayerPrefs.HasKey ("dict" + carNo)) {
			_dictionary = GetDict (PlayerPrefs.GetString ("dict" + carNo));
			colorInt = _dictionary ["colorInt"];
			rimInt = _dictionary ["rimInt"];
			decalInt = _dictionary ["decalInt"];
		} else {
			_dictionary = new Dictionary<string, int>{{"carNo", carNo}, {"colorInt",colorInt}, {"rimInt",rimInt}, {"decalInt",decalInt}};
		}
	}

	private string GetLine (Dictionary<string, int> d) {
		var sb = new StringBuilder();
		foreach (var pair in d) {
			// Each entry becomes key:value plus a comma, for example colorInt:2,rimInt:0, and the
			// last comma is trimmed after the loop.
			sb.Append(pair.Key).Append(":").Append(pair.Value).Append(',');
		}
		return sb.ToString().TrimEnd(',');
	}
	
	private Dictionary<string, int> GetDict (string input) {
		var result = new Dictionary<string, int>();
		var values = input.Split(new[] { ':', ','}, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < values.Length; i += 2) {
			var key = values[i];
			var value = values[i+1];
			int x = int.Parse(value);
			// A repeated key has its values added, so colorInt:1,colorInt:2 loads as 3.
			if (result.ContainsKey(key)) {
				result[key] += x;
			} else {
				result.Add(key, x);
			}
		}
		return result;
	}

}
