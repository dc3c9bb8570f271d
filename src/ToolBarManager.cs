/*
 * On Awake, moves its object to the world y of the screen's top edge, keeping its x and z.
 */
using UnityEngine;

public class ToolBarManager : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        GameObject ToolBarObj = this.gameObject;
		Vector3 pos = this.gameObject.transform.position;

		Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(0.0f, Screen.height, 0.0f));
		
		ToolBarObj.transform.position = new Vector3 (pos.x, worldPos.y, pos.z);
    }
}
