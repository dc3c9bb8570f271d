using UnityEngine;

/// <summary>
/// 電話の音エフェクト（何回目の音か）
/// </summary>
public class SoundVisileEffect : MonoBehaviour {

	public int soundNo;
}
