/*
 * Clicking shows the hover image and calls StartGame on the assigned controller.
 */
using UnityEngine;

public class HT_StartGame : MonoBehaviour {

	public HT_GameController gameController;
	
    public Texture2D texStartHover;

	void OnMouseDown() {

        Debug.Log("start on mouse down");

        guiTexture.texture = texStartHover;

		gameController.StartGame();

	}

}
