using UnityEngine;

/// <summary>
/// Keeps a bool array in PlayerPrefs under one key, as a string with a '1' or '0' for each entry.
/// </summary>
public class PPArray {

	/// <summary>
	/// Returns an empty array when nothing has been saved under the key.
	/// </summary>
	public static bool[] GetBoolArray(string _key) {
		string tValue = PlayerPrefs.GetString(_key);
		bool[] b = new bool[tValue.Length];
		for (int i = 0; i < tValue.Length; i++) {
			b[i] = tValue[i] == '1';
		}
		return b;
	}

	public static void SetBoolArray(string _key, bool[] _values) {
		char[] c = new char[_values.Length];
		for (int i = 0; i < _values.Length; i++) {
			c[i] = _values[i] ? '1' : '0';
		}
		PlayerPrefs.SetString(_key, new string(c));
	}
}
