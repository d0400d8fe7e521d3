/*
 * Clicking shows the hover texture and hides the developer panel and its camera again.
 */
using UnityEngine;

public class OkDeveloperCourtesy : MonoBehaviour {

	public Camera camDev;
	public Texture2D texOkHover;
	public GameObject goDev;

	void OnMouseDown() {

		Debug.Log("ok button on mouse down");

		renderer.material.mainTexture = texOkHover;

		goDev.SetActive(false);
		camDev.gameObject.SetActive(false);
	}

}
