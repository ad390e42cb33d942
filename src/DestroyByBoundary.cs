/*
 * Destroys Enemy-tagged objects when they leave this trigger volume, sparing any named "boss".
 */
using UnityEngine;

public class DestroyByBoundary : MonoBehaviour
{
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Enemy")
        {
            if ("boss" == other.name)
            {
                return;
            }

            Destroy(other.gameObject);
        }


    }

}
