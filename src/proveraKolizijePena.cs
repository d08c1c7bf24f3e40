/*
 * Counts particle collisions on this object. From the tenth one on, it plays "PenaReverse" and
 * destroys itself 0.1 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class proveraKolizijePena : MonoBehaviour
{
    int brojKolizija;

    // Use this for initialization
	void Start () {
		
	}
    
    private void OnParticleCollision(GameObject other)
    {
        brojKolizija++;
        // Because the check uses >=, hits during the 0.1 s wait replay the animation and start
        // another coroutine.
        if(brojKolizija >= 10)
        {
            gameObject.GetComponent<Animation>().Play("PenaReverse");
            StartCoroutine("UnistiObjekat");
        }
    }
    IEnumerator UnistiObjekat()
    {
        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);
    }
}
