/*
 * On each left-button press, casts a ray from the main camera through the cursor and acts on the
 * tag of the collider it hits. The ok tag loads the PlayGame scene, and two other tags open
 * external websites. Releasing the button restores the ok object's normal texture.
 */
using UnityEngine;

public class DeveloperCourtesy : MonoBehaviour {

    public Texture2D texOk;
    public Texture2D texOkHover;
    public GameObject goOk;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // This ray is only drawn in the Scene view for debugging and plays no part in hit
            // detection.
            Vector3 down = new Vector3(0, 0, -10);
            Vector3 ups = Input.mousePosition;
            ups.z = 20;
            Vector3 up = Camera.main.ScreenToWorldPoint(ups);
            Debug.DrawRay(down, up, Color.red);


            // Hits more than 100 world units away are ignored, so clickable colliders must sit
            // within that distance of the camera.
            if (Physics.Raycast(ray, out hit, 100))
            {

                Debug.Log("hit with " + hit.collider.name);

                if (hit.collider.tag == "ok")
                {

                    Debug.Log("ok");

                    Application.LoadLevel("PlayGame");

                    goOk.renderer.material.mainTexture = texOkHover;

                }
                else if (hit.collider.tag == "bestsolutions")
                {

                    Debug.Log("bestsolutions");

                    Application.OpenURL("http://www.studio-north.example");

                }
                else if (hit.collider.tag == "conceptapps")
                {

                    Debug.Log("conceptapps");

                    Application.OpenURL("http://www.studio-south.example");

                }

            }

        }

        else if (Input.GetMouseButtonUp(0))
        {
            goOk.renderer.material.mainTexture = texOk;
        }
    }
}
