/*
 * A titled short text; both strings are set in the inspector and read through getters.
 */
using UnityEngine;

[System.Serializable]
public class ShortTextData {
	[SerializeField]
	private string 名称;

	[SerializeField, Multiline()]
	private string 短文;

	public string TextTitle {
		get {
			return 名称;
		}
	}

	public string Serif {
		get {
			return 短文;
		}
	}
}
