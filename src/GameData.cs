/*
 * Asset exposing one serialized SerifData through a getter.
 */
using UnityEngine;

public class GameData : ScriptableObject {
	[SerializeField]
	private GameTextData.SerifData 文庫;

	public GameTextData.SerifData SerifData {
		get {
			return 文庫;
		}
	}
}
