/*
 * Clicking shows the hover image and reloads the current scene, which resets the round.
 */
using UnityEngine;

public class PlayAgain : MonoBehaviour {

    public Texture2D texRestartHover;

	void OnMouseDown() {

        Debug.Log("play again on mouse down");

        guiTexture.texture = texRestartHover;

        Application.LoadLevel(Application.loadedLevel);

	}

}
