using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public float smoothing = 5f;        // The speed with which the camera will be following.

	public float zoomSpeed = 10f;
	public float minZoom = 1f;
	public float maxZoom = 30f;

	public Transform target;            // Reference to the player's transform.
	public Vector3 lastKnownPos;
	private Vector3 offset;             // The initial offset from the target.


	void Start()
	{
		// Seeding lastKnownPos with the camera position makes the first target the character
		// nearest the camera.
		lastKnownPos = transform.position;
		FindNewTarget(lastKnownPos);
		// Offset is captured once; with no characters target stays null here and this line throws.
		offset = transform.position - target.position;
	}


	void Update()
	{
		if(Input.GetMouseButtonUp(0))
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            FindNewTarget(mousePos);
        }


        // When the followed character is destroyed or deactivated, the camera retargets the one
        // nearest its last position and skips moving this frame.
        if (target == null || !target.gameObject.activeSelf)
        {
			FindNewTarget(lastKnownPos);
			return;
        }
		// Create a postion the camera is aiming for based on the offset from the target.
		Vector3 targetCamPos = target.position + offset;
		lastKnownPos = target.position;
		// Smoothly interpolate between the camera's current position and it's target position.
		transform.position = Vector3.Lerp(transform.position, targetCamPos, smoothing * Time.deltaTime);

		var scroll = Input.GetAxis("Mouse ScrollWheel"); 

        // Scrolling up gives a positive axis value, which shrinks orthographicSize and zooms in.
        var zoom = gameObject.GetComponent<Camera>().orthographicSize - scroll * zoomSpeed;

		// Clamped so zoom stays between minZoom and maxZoom.
		zoom = Mathf.Clamp(zoom, minZoom, maxZoom);
        gameObject.GetComponent<Camera>().orthographicSize = zoom;
	}

	/// <summary>
	/// Picks the Player-tagged object closest to searchPos; with none found the current target is
	/// kept.
	/// </summary>
	void FindNewTarget(Vector3 searchPos)
	{
		GameObject[] allCharacters = GameObject.FindGameObjectsWithTag("Player");

        if (allCharacters.Length == 0)
		{
			return;
		}

        GameObject closestDude = allCharacters[0];
		float closestDist = Vector3.Distance(searchPos, closestDude.transform.position);

		foreach(GameObject dude in allCharacters)
        {
			float dist = Vector3.Distance(searchPos, dude.transform.position);
			if(dist < closestDist)
            {
				closestDude = dude;
				closestDist = dist;
            }
        }

        target = closestDude.transform;

	}
}
