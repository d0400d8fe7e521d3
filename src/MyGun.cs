/*
 * Handles the gun's hits and the score. Start counts the spiders by tag and builds one small GUI
 * icon per spider, with red and black in separate rows. Shoot plays a shot sound when the Sound
 * preference is 1 and raycasts from the screen centre. On a spider, it spawns blood, plays a death
 * animation, removes one icon of that colour, adds to the score and destroys the spider two
 * seconds later. Update refreshes the tagged spider arrays, whose lengths Shoot uses as icon
 * indexes.
 */
using UnityEngine;

public class MyGun : MonoBehaviour {

	Animator anim;

	Animator animSpider;

	public Transform tfmCrosshair; 

	public GameObject goSpider;
	public GameObject goParticleBlood;

	public GUIText scoreText;

	public int scoreValue = 0;
	private int score;
	
	private GameObject[] goSpidersRed;
	private GameObject[] goSpidersBlack;

	private GUITexture[] guiSpiders;
	private GUITexture[] guiSpidersB;
	
	public Texture2D texSpider;
	public Texture2D texSpiderB;

	public Texture2D texShoot;

	GameObject[] goRed;
	GameObject[] goBlack;

	public AudioClip adoGun;
	public AudioClip adoSpider;

	// Use this for initialization
	void Start () {

		score = 0;
		UpdateScore();

		anim = GetComponent<Animator>();
		animSpider = goSpider.GetComponent<Animator>();

		goSpidersRed = GameObject.FindGameObjectsWithTag("SpiderRed");
		goSpidersBlack = GameObject.FindGameObjectsWithTag("SpiderBlack");

		Debug.Log("Red Spiders = " + goSpidersRed.Length);
		Debug.Log("Black Spiders = " + goSpidersBlack.Length);

		goRed = new GameObject[goSpidersRed.Length];
		guiSpiders = new GUITexture[goSpidersRed.Length];

		goBlack = new GameObject[goSpidersBlack.Length];
		guiSpidersB = new GUITexture[goSpidersBlack.Length];

		for (int i = 0; i < goSpidersRed.Length; i++) {

			goRed[i] = new GameObject("RedSpiders" + i);
			goRed[i].transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);

			guiSpiders[i] = (GUITexture)goRed[i].AddComponent(typeof(GUITexture));
			guiSpiders[i].transform.position = new Vector3(0.25f, 0.5f, 1);
			guiSpiders[i].texture = texSpider;
			// Each icon steps 50 pixels to the right, so icon 2 sits at x = 100 from its anchor.
			guiSpiders[i].pixelInset = new Rect(0 + (i*50), (Screen.height / 2) - 65, 20,30);

		}

		for (int i = 0; i < goSpidersBlack.Length; i++) {

			goBlack[i] = new GameObject("BlackSpiders" + i);
			goBlack[i].transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);

			guiSpidersB[i] = (GUITexture)goBlack[i].AddComponent(typeof(GUITexture));
			guiSpidersB[i].transform.position = new Vector3(0.25f, 0.4f, 1);
			guiSpidersB[i].texture = texSpiderB;
			guiSpidersB[i].pixelInset = new Rect(0 + (i*50), (Screen.height / 2) - 85, 20,30);

		}

	}
	
	void UpdateScore () {

		scoreText.text = "SCORE:\n" + score;
	
	}

	// Update is called once per frame
	void Update () {

		// Refreshed each frame so Shoot sees current counts; a shot spider drops out once it is
		// untagged.
		goSpidersRed = GameObject.FindGameObjectsWithTag("SpiderRed");
		goSpidersBlack = GameObject.FindGameObjectsWithTag("SpiderBlack");

		Debug.Log("Red Spiders = " + goSpidersRed.Length);
		Debug.Log("Black Spiders = " + goSpidersBlack.Length);

		float dis = Vector3.Distance(goSpider.transform.position,transform.position);

	}


	public void Shoot() {
			

		// Aims through the centre of the screen, not at the touch position.
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		RaycastHit hit;

		if (PlayerPrefs.GetInt("Sound") == 1) {

			gameObject.audio.PlayOneShot(adoGun);
			
		}

		Vector3 down = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Vector3 up = Camera.main.ScreenToWorldPoint( down );
		Debug.DrawRay(transform.position, up, Color.red);

		if (Physics.Raycast(ray, out hit)) {

			if (hit.collider.gameObject.tag == "SpiderRed" || hit.collider.gameObject.tag == "SpiderBlack") {
					
		            Debug.Log(hit.collider.gameObject.tag );

					Vector3 headPosition = hit.collider.gameObject.transform.position;
					GameObject particleHead = Instantiate(goParticleBlood, headPosition, hit.collider.gameObject.transform.rotation) as GameObject;
					particleHead.transform.parent = hit.collider.gameObject.transform;

					if (hit.collider.gameObject.tag == "SpiderRed") {

						hit.collider.gameObject.animation.CrossFade("death1");

						// Removes the last remaining red icon: with 3 red spiders tagged,
						// including the one hit, goRed[2] is destroyed.
						Destroy(goRed[goSpidersRed.Length-1]);

					}
						
					if (hit.collider.gameObject.tag == "SpiderBlack") {

						hit.collider.gameObject.animation.CrossFade("death2");

						Destroy(goBlack[goSpidersBlack.Length-1]);

					}

					// Both colours add the same scoreValue; with its default of 0, the score stays
					// 0 unless the value is set in the Inspector.
					score += scoreValue;
				
					UpdateScore();
				
					if (PlayerPrefs.GetInt("Sound") == 1) {

						gameObject.audio.PlayOneShot(adoSpider);
						
					}
					
					// Untagged at once so the dying spider is neither scored nor counted again.
					hit.collider.gameObject.tag = "Untagged";

					// The two-second delay leaves time for the death animation and the blood
					// particles, which are parented to the spider and go with it.
					Destroy(hit.collider.gameObject, 2);

			}else {

				Debug.Log(hit.collider.gameObject.name);

			}


		}
		
	}

}
