/*
 * Clicking swaps this GUI texture's image, then shows the developer panel and its camera.
 */
using UnityEngine;

public class DeveloperButton : MonoBehaviour {

	public Camera camDev;
	public Texture2D texDeveloper;
	public GameObject goDev;

	void OnMouseDown() {

		Debug.Log("developer button on mouse down");

		guiTexture.texture = texDeveloper;

		goDev.SetActive(true);
		camDev.gameObject.SetActive(true);
	}

}
