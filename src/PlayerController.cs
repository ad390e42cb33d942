/*
 * Drives one player. A seed object flies in, the character and stick images grow into view, and
 * then touch or mouse steers the stick. Every frame the player sends a ray from shotSpawn to the
 * shared LaserController under playerID. Awake starts the seed flight, Start saves the images'
 * scales and shrinks them to zero, and LandParticlePlay restores those scales when the flight
 * ends. Stop halts input and firing and turns off the collider.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

[System.Serializable]
public class Boundary 
{
	public float xMin, xMax, zMin, zMax;
}

public class PlayerController : MonoBehaviour
{
	public Transform shotSpawn;
	public Transform stick;
	public int playerID;
	/// <summary>
	/// Screen rectangle in pixels where presses steer this stick; presses outside it are ignored.
	/// </summary>
	public Rect uiArea;
	
	public float uiRadius = 5.0f;

	public GameObject explosion;
	public GameObject characterImage;
	public GameObject stickImage;

	public GameObject seed;
	public GameObject land;

	public Collider collider;
	
	private bool isStop = false;
	private float startTime;

	private LaserController laserController;
	private Vector3 characterLocalScale;
	private Vector3 stickLocalScale;

	private SoundManager sm;

	public string stickSe = "twin_se_light01";

	/// <summary>
	/// Seconds after Start before firing begins: 1.5, which is the 1-second seed flight plus the
	/// 0.5-second grow-in.
	/// </summary>
	private float delay = 1.5f;

	void Start()
	{
		GameObject obj = GameObject.FindGameObjectWithTag ("LaserController");
		laserController = obj.GetComponent<LaserController>();

		obj = GameObject.FindGameObjectWithTag ("SoundManager");
		sm = obj.GetComponent<SoundManager>();

		startTime = Time.time;

		//inactive at first
		characterLocalScale = characterImage.transform.localScale;
		stickLocalScale = stickImage.transform.localScale;
		// The images stay invisible at zero scale until LandParticlePlay grows them back to the
		// scales saved just above, so those scales must be read before being zeroed.
		characterImage.transform.localScale = Vector3.zero;
		stickImage.transform.localScale = Vector3.zero;
	}

	void Awake(){
		if (seed != null) {
			float flyTime = 1.0f;
			iTween.MoveTo (seed, gameObject.transform.position, flyTime); //start float
			// Invoke finds the method by name, so LandParticlePlay must keep its name; without a
			// seed the images are never scaled back up.
			Invoke ("LandParticlePlay", flyTime);
		}
	}

	void LandParticlePlay ()
	{
		seed.particleSystem.Stop ();
		land.particleSystem.Play ();

		//end float
		iTween.ScaleTo (characterImage, characterLocalScale, 0.5f);
		iTween.ScaleTo (stickImage, stickLocalScale, 0.5f);
	}
	
	void Update ()
	{
		if (isStop) {
			return;
		}

		if (Time.time < startTime + delay) {
			return;
		}

		Ray r = new Ray (shotSpawn.transform.position, shotSpawn.transform.forward);
		// Sent every frame because LaserController drops rays on each physics step.
		laserController.Shoot (playerID, r);
	}

	public void Stop(){
		isStop = true;
		collider.enabled = false;
	}

	public void CreateExplosion(){
		Instantiate (explosion, gameObject.transform.position, Quaternion.identity);
	}

	void FixedUpdate ()
	{
		if (isStop) {
			return;
		}

		// The mouse button and every touch are gathered together; if several fall inside uiArea,
		// the last one sets the stick's angle.
		List<Vector2> touches = new List<Vector2>();
		//mouse
		if (Input.GetMouseButton (0)) {
			touches.Add(Input.mousePosition);
		}
		//touch
		foreach (Touch touch in Input.touches) {
			touches.Add(touch.position);
		}

		FixedUpdateBySlider(touches);
	}

	void FixedUpdateBySlider(List<Vector2> touches)
	{
		foreach (Vector2 touchPos in touches) {
			if (!uiArea.Contains(touchPos)) {
				continue;
			}
						
			// get current rotation
			float curRot;
			Vector3 axis = new Vector3(0.0f, 1.0f, 0.0f);
			stick.transform.rotation.ToAngleAxis(out curRot, out axis);
			//angle adjust
			float touchAngle = (touchPos.x - uiArea.xMin) / uiArea.width;
			// Maps the press's horizontal fraction across uiArea to an angle from -77 to 77
			// degrees: the left edge gives -77, the center 0 and the right edge 77.
			touchAngle = (-1 * 90 + 13) + touchAngle * (2 * (90 - 13));

			// A jump of more than 30 degrees from the current angle plays the stick sound; the
			// current angle comes from ToAngleAxis and is signed by the axis's y.
			if (30 < Mathf.Abs(touchAngle - curRot * axis.y)) {
				sm.PlaySE(stickSe);
			}
			
			stick.transform.rotation = Quaternion.AngleAxis(touchAngle, new Vector3(0, 1, 0));
		}
	}
}
