/*
 * A titled conversation held as an ordered list of nested SerifData entries. Each entry pairs a
 * CharaFaceType face with one line of text. This nested SerifData is distinct from
 * GameTextData.SerifData.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LongTextData {
	//名称
	[SerializeField]
	private string 名称;
	//会話
	[SerializeField]
	private List<SerifData> 会話 = new List<SerifData>();

	public string SerifTitle {
		get {
			return 名称;
		}
	}

	public List<SerifData> SeirfData {
		get {
			return 会話;
		}
	}
	//表情と言葉
	[System.Serializable]
	public class SerifData {
		[SerializeField]
		private GameTextData.CharaFaceType 表情;

		[SerializeField, Multiline()]
		private string 会話;

		public GameTextData.CharaFaceType Face {
			get {
				return 表情;
			}
		}

		public string Serif {
			get {
				return 会話;
			}
		}
	}
}
