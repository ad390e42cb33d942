/*
 * Draws a laser as two lines between startPoint and endPoint, with particle effects at both ends.
 * Activate and Deactivate switch the lines and the particle emission together, and Update redraws
 * only while the inner line is enabled.
 */
using UnityEngine;

public class Laser : MonoBehaviour {

	public LineRenderer		inner;
	public LineRenderer		outer;
	public Vector3			startPoint;
	public Vector3			endPoint;
	public ParticleSystem	startParticle;
	public ParticleSystem	endParticle;
	private	float			startEmissionRateBackup;
	private	float			endEmissionRateBackup;

	// Use this for initialization
	void Start () {
		// The emission rates that Activate restores after Deactivate has set them to zero.
		startEmissionRateBackup = 5.0f;
		endEmissionRateBackup = 100.0f;
	}

	public void	Deactivate(){
		startParticle.emissionRate = 0.0f;
		endParticle.emissionRate = 0.0f;
		inner.enabled = false;
		outer.enabled = false;
	}

	public void	Activate(){
		startParticle.emissionRate = startEmissionRateBackup;
		endParticle.emissionRate = endEmissionRateBackup;
		inner.enabled = true;
		outer.enabled = true;
	}
	
	// ------------------------------------------------
	// Name : Update
	// Desc : 毎フレーム
	// ------------------------------------------------
	private void Update()
	{
		if (false == inner.enabled)
		{
			return;
		}

		// Both line textures scroll by 5 units per second of game time.
		float uvAnimationRate = Time.time * 5.0f;
		inner.material.SetTextureOffset("_MainTex", new Vector2(-uvAnimationRate, 0));
		outer.material.SetTextureOffset("_MainTex", new Vector2(-uvAnimationRate, 0));
		
		startParticle.transform.position = startPoint;
		// LookRotation needs a non-zero direction, so the rotation is left as is when both points
		// coincide; each end's particles face the other end.
		if((endPoint - startPoint) != Vector3.zero)
		{
			startParticle.transform.rotation = Quaternion.LookRotation(endPoint - startPoint);
		}

		
		endParticle.transform.position = endPoint;
		if((startPoint - endPoint) != Vector3.zero)
		{
			endParticle.transform.rotation = Quaternion.LookRotation(startPoint - endPoint);
		}
		
		inner.SetPosition(0, startPoint);
		outer.SetPosition(0, startPoint);
		inner.SetPosition(1, endPoint);
		outer.SetPosition(1, endPoint);
	}
}
