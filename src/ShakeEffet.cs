/*
 * Declares only a speed value and an isShaking flag that starts false, with no methods.
 */
using UnityEngine;

public class ShakeEffet : MonoBehaviour {
	float speed;
	bool isShaking = false;
}
