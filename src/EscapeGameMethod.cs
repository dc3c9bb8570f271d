/*
 * Keeps one answer array in a static field set through answer. AnswerChecker returns true when
 * playerAnswer equals it element by element, in order.
 */
using UnityEngine;
using System.Linq;

public class EscapeGameMethod : Singleton<EscapeGameMethod> {
	//正解の数字配列、割り切れる数字など
	private static object[] _answer;

	void Awake() {

	}	

	public object[] answer {
		get {
			return _answer;
		}
		set {
			_answer = value;
		}
	}


	public static bool AnswerChecker(object[] answer, params object[] playerAnswer) {
		if (playerAnswer.SequenceEqual (_answer)) {
			return true;
		}

		return false;
	}

}
