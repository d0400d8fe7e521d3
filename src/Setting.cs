/*
 * Keeps the Music and Sound preferences in step with their checkbox textures. Start stores 1 for
 * any missing key, so both default to on, then SetCheckbox draws the boxes and starts the music if
 * it is on. While the game is not paused, Update starts or stops the audio to match Music each
 * frame. A touch that begins on an active checkbox flips its texture and its stored value.
 */
using UnityEngine;

public class Setting : MonoBehaviour {

	public GameObject goSound;
	public GameObject goMusic;

	public Texture2D texChecked;
	public Texture2D texUnchecked;

	public GameObject goAudio;
   
	// Use this for initialization
	void Start () {

		if (!PlayerPrefs.HasKey("Sound")) {

			Debug.Log("first time and now setting sound key");

			PlayerPrefs.SetInt("Sound", 1);

		}else {

		}

		if (!PlayerPrefs.HasKey("Music")) {

			Debug.Log("first time and now setting music key");

			PlayerPrefs.SetInt("Music", 1);

		}else {
			
		}

		SetCheckbox();
    }

	private void SetCheckbox() {

		if (PlayerPrefs.GetInt("Music") == 0) {

			goMusic.guiTexture.texture = texUnchecked;

			

		}else if (PlayerPrefs.GetInt("Music") == 1) {
			
			goMusic.guiTexture.texture = texChecked;

			if (!goAudio.audio.isPlaying) {
				
				goAudio.audio.Play();
				
			}
			
		}

		if (PlayerPrefs.GetInt("Sound") == 0) {
			
			goSound.guiTexture.texture = texUnchecked;
			
			
		}else if (PlayerPrefs.GetInt("Sound") == 1) {
			
			goSound.guiTexture.texture = texChecked;
			
		}

	}

	// Update is called once per frame
	void Update () {

		// Skipped while paused, so this does not restart music that PauseScript has paused.
		if (!PauseScript.paused) {

			if (PlayerPrefs.GetInt("Music") == 0) {

				if (goAudio.audio.isPlaying) {

					goAudio.audio.Stop();
				}

			}else if (PlayerPrefs.GetInt("Music") == 1) {

				if (!goAudio.audio.isPlaying) {

					goAudio.audio.Play();

				}

			}

		}

		if (Input.touches.Length > 0) {
			
			for (int i = 0; i < Input.touchCount; i++) {
								
				// Hidden checkboxes are ignored; HT_GameController hides them during a round.
				if (goMusic.activeInHierarchy) {

					if (goMusic.guiTexture.HitTest(Input.GetTouch(i).position)) {

						if (Input.GetTouch(i).phase == TouchPhase.Began) {
							
							// The current texture acts as the checkbox state: a checked box stores
							// 0, and otherwise it ends up checked with 1 stored.
							if (goMusic.guiTexture.texture == texChecked) {
							
								goMusic.guiTexture.texture = texUnchecked;

								PlayerPrefs.SetInt("Music", 0);

							}else {

								goMusic.guiTexture.texture = texUnchecked;
								
								if (texUnchecked)
								{

									goMusic.guiTexture.texture = texChecked;

									PlayerPrefs.SetInt("Music", 1);
								}
								
							}
							
						}
						
						if (Input.GetTouch(i).phase == TouchPhase.Ended) {
							
							
						}
						
					}

				}
				
				if (goSound.activeInHierarchy) {

					if (goSound.guiTexture.HitTest(Input.GetTouch(i).position)) {
						
						if (Input.GetTouch(i).phase == TouchPhase.Began) {
							
							// The same toggle as the music box, stored under the Sound key that
							// MyGun checks before playing effects.
							if (goSound.guiTexture.texture == texChecked) {
								
								goSound.guiTexture.texture = texUnchecked;

								PlayerPrefs.SetInt("Sound", 0);
								
							}else {
								
								goSound.guiTexture.texture = texUnchecked;
								
								if (texUnchecked)
								{
									
									goSound.guiTexture.texture = texChecked;
									
									PlayerPrefs.SetInt("Sound", 1);
								}
								
							}
							
						}
						
						if (Input.GetTouch(i).phase == TouchPhase.Ended) {
							
							
						}
					}

				}

			}
		
		}

    }

}
