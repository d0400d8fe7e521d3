/*
 * Clicking swaps this GUI texture's image, then quits the application.
 */
using UnityEngine;

public class Exit : MonoBehaviour {

    public Texture2D texExit;

	void OnMouseDown() {

        Debug.Log("exit on mouse down");

        guiTexture.texture = texExit;

		Application.Quit();

	}

}
