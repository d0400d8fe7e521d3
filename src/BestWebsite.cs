/*
 * Clicking this object's collider opens an external website.
 */
using UnityEngine;

public class BestWebsite : MonoBehaviour {
	void OnMouseDown() {

        Debug.Log("concept email on mouse down");

		Application.OpenURL("http://www.studio-north.example");

	}
}
