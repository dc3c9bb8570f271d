/*
 * Serializable text tables. SerifData holds one common SerifText and a list of per-stage SerifText
 * entries. Each SerifText pairs a title with arrays of short texts and conversations, all exposed
 * through getters.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameTextData {
	//共通とステージ別
	[System.Serializable]
	public class SerifData {
		[SerializeField]
		private SerifText 共通台詞;
		[SerializeField]
		private List<SerifText> ステージ別台詞 = new List<SerifText>();

		public SerifText CommomSerif {
			get {
				return 共通台詞;
			}
		}
		public List<SerifText> StageSerif {
			get {
				return ステージ別台詞;
			}
		}
	}
}

[System.Serializable]
public class SerifText {
	[SerializeField]
	private string 名称;
	//短文
	[SerializeField]
	private ShortTextData[] 短文;
	//会話
	[SerializeField]
	private LongTextData[] 会話;

	public string SerifTitle {
		get {
			return 名称;
		}
	}

	public ShortTextData[] ShortTextData {
		get {
			return 短文; 
		}
	}

	public LongTextData[] Conversation {
		get {
			return 会話; 
		}
	}

}
