/*
 * Toggles pause from the Escape key or from a touch on the play/pause GUI texture. togglePause
 * flips Time.timeScale between 0 and 1, swaps the button image, and pauses or resumes music when
 * the Music preference is 1. Its result goes into the static paused flag, which other scripts
 * read.
 */
using UnityEngine;

public class PauseScript : MonoBehaviour {


    public static bool paused = false;

    // the texture of the pause/play button
    public Texture2D texPlayBtn;
    public Texture2D texPauseBtn;

    public GameObject goPlayPause;
    public GameObject goMusic;

    

    void Start () {
	
	}


    //returns whether the game should be paused or not.
    private bool togglePause()
    {
        // Time.timeScale, not the paused flag, decides which way this toggles, so a timeScale
        // change made elsewhere changes the next toggle.
        if (Time.timeScale == 0.0f)
        {

                goPlayPause.guiTexture.texture = texPauseBtn;

				if (PlayerPrefs.GetInt("Music") == 1) {

					if (!goMusic.audio.isPlaying) {

						goMusic.audio.Play();

					}

				}
            
                Time.timeScale = 1;

            return false;
        }
        else
        {

                goPlayPause.guiTexture.texture = texPlayBtn;

				if (PlayerPrefs.GetInt("Music") == 1) {

					if (goMusic.audio.isPlaying) {

						goMusic.audio.Pause();
					}
					
				}
				
                Time.timeScale = 0;
             
                return true;
        }
    }

    // Update is called once per frame
    void Update () {

		Debug.Log("Paused by pause script: " + paused);

        //esc will also activate pause
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            paused = togglePause();
        }

        if (Input.touches.Length > 0) {

	        for (int i = 0; i < Input.touchCount; i++) {



				// Only the Began phase toggles, so a finger held on the button does not toggle
				// again each frame.
				if (goPlayPause.guiTexture.HitTest(Input.GetTouch(i).position)) {
					
					if (Input.GetTouch(i).phase == TouchPhase.Began) {

							if(goPlayPause.guiTexture.texture == texPauseBtn) {
							
								paused = togglePause();
							
							}else {

								goPlayPause.guiTexture.texture = texPlayBtn;
								
								if (texPlayBtn)
								{

									paused = togglePause();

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
