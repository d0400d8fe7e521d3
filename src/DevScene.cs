using UnityEngine;

public class DevScene : MonoBehaviour {

	public static int devScene;

	// Use this for initialization
	void Start () {

		// Stored statically so other scripts can read the current scene index without a reference.
		devScene = Application.loadedLevel;
	}
	
	// Update is called once per frame
	void Update () {

	}
}
