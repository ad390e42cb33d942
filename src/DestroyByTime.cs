/*
 * Activates this object after startDelay seconds and destroys it at startDelay + lifeTime seconds
 * after Start.
 */
using UnityEngine;

public class DestroyByTime : MonoBehaviour {

	public float startDelay;
    public float lifeTime;

	
    void Start()
    {
		Invoke("Activate", startDelay);
        Destroy(this.gameObject, startDelay + lifeTime);
    }
	
    void Update()
    {
    }

	void Activate()
	{
		this.gameObject.SetActive(true);
	}

}
