/*
 * On trigger contact, destroys both this object and the other, spawning an explosion; Boundary,
 * Ground and Enemy contacts are ignored.
 */
using UnityEngine;

public class DestroyByContact : MonoBehaviour
{

    public GameObject explosion;
    public GameObject playerExplosion;
    public int scoreValue;
    private GameController gameController;

    void Start()
    {
        GameObject gameControllerObject = GameObject.FindGameObjectWithTag("GameController");
        if (gameControllerObject != null)
        {
            gameController = gameControllerObject.GetComponent<GameController>();
        }

        else
        {
            Debug.Log("Cannot find 'gameControllerObject'");
        }

        if (gameController == null)
        {
            Debug.Log("Cannot find 'GameController' script");
        }
    }

    void OnTriggerEnter(Collider other)
    {
		// Contact with a Boundary, Ground or Enemy object leaves both objects intact.
		if( other.tag == "Boundary" || other.tag == "Ground" || other.tag == "Enemy")
		{
			return;
		}

		if(this.tag == "Boss" && other.tag == "Enemy")
		{
			return;
		}
		if(this.tag == "Enemy" && other.tag == "Boss")
		{
			return;
		}

		if(explosion != null) {
			// The explosion is placed at this object's position and rotation, not the other's.
			Instantiate(explosion , this.transform.position , this.transform.rotation);
		}
		// A Player also gets its own explosion through its controller before it is destroyed.
		if(other.tag == "Player") {
			PlayerController controller = other.GetComponent<PlayerController>();
			controller.CreateExplosion();
		}
		Destroy(other.gameObject);
		Destroy(this.gameObject);

    }
}
