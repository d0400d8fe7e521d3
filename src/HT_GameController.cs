/*
 * Runs one timed round. Start shows a banner ad, requests an interstitial and displays the
 * starting time. StartGame swaps the menu objects for the gameplay ones and starts Spawn, which
 * sets counting after two seconds so FixedUpdate runs the timer down. Once time is out, Spawn
 * waits two more seconds, restores the menu and game-over objects and shows ads again.
 */
using UnityEngine;
using System.Collections;

public class HT_GameController : MonoBehaviour {

	public Camera cam;

	public float timeLeft;
	public GUIText timerText;
        	
	public GameObject gameOverText;
	public GameObject restartButton;
	public GameObject startButton;
	public GameObject exitButton;

	public GameObject goMusicCheck;
	public GameObject goSoundCheck;

	public GameObject goMusicTxt;
	public GameObject goSoundTxt;

    public GameObject goPlayPause;

	/// <summary>
	/// Stays false until Spawn's first delay ends, so the timer is frozen while the round starts.
	/// </summary>
	private bool counting = false;

	public GameObject goMyPlayer;

	public GameObject goSpidersSlow;
	public GameObject goSpidersFast;
	
	public GameObject goCrosshair;
	public GameObject goShoot;
	public GameObject goDeveloperButton;
	public GameObject goTutorial;
	public GameObject goReload;

    void OnApplicationPause(bool pauseStatus) {

    	Debug.Log("on app pause = " + pauseStatus);
    }


	// Use this for initialization
	void Start () {

		AdMobAndroid.createBanner("YOUR_ADMOB_BANNER_UNIT_ID", AdMobAndroidAd.SmartBanner, AdMobAdPlacement.TOP_LEFT);

		AdMobAndroid.requestInterstital("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
        
		if (cam == null) {

			cam = Camera.main;

		}

		timerText.text = "TIME LEFT:\n" + Mathf.RoundToInt(timeLeft);

	}
	
	void FixedUpdate () {

		if (counting) {

			// Time.deltaTime read inside FixedUpdate gives the fixed timestep, so timeLeft drops
			// by real seconds.
			timeLeft -= Time.deltaTime;

			// Clamped at zero so the label cannot show a negative value, such as -1 from rounding
			// -0.7.
			if (timeLeft < 0) {

				timeLeft = 0;

			}

			timerText.text = "TIME LEFT:\n" + Mathf.RoundToInt(timeLeft);
		}

	}


	public void StartGame() {

		goMyPlayer.SetActive(true);
		goCrosshair.SetActive(true);
		goSpidersSlow.SetActive(true);
		goSpidersFast.SetActive(true);
		goPlayPause.SetActive(true);

		goShoot.SetActive(true);
		goTutorial.SetActive(false);

		startButton.SetActive(false);

		AdMobAndroid.destroyBanner();

		goMusicTxt.SetActive(false);
		goMusicCheck.SetActive(false);
		goSoundTxt.SetActive(false);
		goSoundCheck.SetActive(false);
		goDeveloperButton.SetActive(false);

		exitButton.SetActive(false);

		StartCoroutine(Spawn());
	
	}

	public IEnumerator Spawn() {

		yield return new WaitForSeconds(2);

		counting = true;

		// The timer is checked once a second, so the round may end up to a second after it reaches
		// zero.
		while (timeLeft > 0) {

			yield return new WaitForSeconds(1);

		}

			yield return new WaitForSeconds(2);

			goMyPlayer.SetActive(false);
			goCrosshair.SetActive(false);

			goShoot.SetActive(false);
			goReload.SetActive(false);

			goPlayPause.SetActive(false);

			gameOverText.SetActive(true);
			restartButton.SetActive(true);

			goMusicTxt.SetActive(true);
			goMusicCheck.SetActive(true);
			goSoundTxt.SetActive(true);
			goSoundCheck.SetActive(true);

			goTutorial.SetActive(true);

			goDeveloperButton.SetActive(true);

			exitButton.SetActive(true);

			AdMobAndroid.createBanner("YOUR_ADMOB_BANNER_UNIT_ID", AdMobAndroidAd.SmartBanner, AdMobAdPlacement.TOP_LEFT);

			if (AdMobAndroid.isInterstitalReady()) {
							
				AdMobAndroid.displayInterstital();
			}

	}
}
