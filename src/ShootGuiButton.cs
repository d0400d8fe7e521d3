/*
 * Drives the on-screen shoot and reload buttons. LoadGun creates five bullet icons tagged Bullet,
 * and the number of objects with that tag is the ammo left. When no tagged bullet remains, Update
 * shows the empty-gun texture and the reload button. While the game is not paused, a touch that
 * begins on this button removes the top icon, calls MyGun.Shoot and plays the shoot animation for
 * half a second. A touch on the reload button refills the icons.
 */
using UnityEngine;
using System.Collections;

public class ShootGuiButton : MonoBehaviour {

	Animator anim;
	MyGun myGun;

	GameObject[] goBullet;
	GUITexture[] guiBullet;
	
	public Texture2D texBullet;

	public Texture2D texGun;
	public Texture2D texGunBan;

	public GameObject goReload;

    private int startCalls;

	// Use this for initialization
	void Start () {

		// Both components are found on the object named MachineGun_01, which must exist at Start.
		anim = GameObject.Find("MachineGun_01").GetComponent<Animator>();
		myGun = GameObject.Find("MachineGun_01").GetComponent<MyGun>();

		LoadGun();

	    startCalls++;
        Debug.Log("Start called  = " + startCalls);

    }

	private void LoadGun() {

		goBullet = new GameObject[5];
		guiBullet = new GUITexture[5];

		for (int i = 0; i < goBullet.Length; i++) {
		
			goBullet[i] = new GameObject("Bullet" + i);
			goBullet[i].transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
			goBullet[i].tag = "Bullet";

			guiBullet[i] = (GUITexture)goBullet[i].AddComponent(typeof(GUITexture));
			guiBullet[i].transform.position = new Vector3(0, 0.2f, 1);
			guiBullet[i].texture = texBullet;
			// Icons rise 50 pixels each, from bullet 0 at y = 10 to bullet 4 at y = 210.
			guiBullet[i].pixelInset = new Rect(50, 10 + (i*50), 30, 8);
		
		}

	}


	IEnumerator GunAnim() {

		anim.SetBool("isShoot", true);
		yield return new WaitForSeconds(0.5f);
		anim.SetBool("isShoot", false);

	}

	// Update is called once per frame
	void Update () {

		Debug.Log("bullets = " + GameObject.FindGameObjectsWithTag("Bullet").Length);

		if (GameObject.FindGameObjectsWithTag("Bullet").Length == 0) {

			guiTexture.texture = texGunBan;
			anim.SetBool("isShoot", false);

			goReload.SetActive(true);

		}else {

			guiTexture.texture = texGun;

			goReload.SetActive(false);
			
		}

		if (!PauseScript.paused) {

			if (Input.touches.Length > 0) {
				
				for (int i = 0; i < Input.touchCount; i++) {
					
					if (guiTexture.HitTest(Input.GetTouch(i).position)) {
						
						if (Input.GetTouch(i).phase == TouchPhase.Began) {

											if (GameObject.FindGameObjectsWithTag("Bullet").Length > 0) {
											
												Debug.Log("Time (now) = " + Time.time);

												// The count picks the highest remaining icon: with 3
												// bullets left, goBullet[2] is fired.
												GameObject goShot = goBullet[GameObject.FindGameObjectsWithTag("Bullet").Length - 1];
												// Untagged at once, as Destroy waits for the frame's end.
												goShot.tag = "Untagged";
												Destroy(goShot);
												myGun.Shoot();

												StartCoroutine(GunAnim());	

												Debug.Log("Time (now before compare) = " + Time.time);

											}else {

												Debug.Log("Need Reload");
											}

						}
						
						if (Input.GetTouch(i).phase == TouchPhase.Ended) {
							
								anim.SetBool("isShoot", false);
								anim.SetBool("DoReload", false);

						}
					}


					if (goReload.activeInHierarchy) {

						if (goReload.guiTexture.HitTest(Input.GetTouch(i).position)) {
							
							if (Input.GetTouch(i).phase == TouchPhase.Began) {
								
								anim.SetBool("DoReload", true);

								// The reload button is active only once the count reaches 0, so
								// the new set of five starts from an empty gun.
								LoadGun();

								goReload.SetActive(false);

							}
							
							if (Input.GetTouch(i).phase == TouchPhase.Ended) {
								
								anim.SetBool("isShoot", false);
								anim.SetBool("DoReload", false);

								goReload.SetActive(false);

							}
							
						}

					}
					

				}

			}

		}


	}

}
