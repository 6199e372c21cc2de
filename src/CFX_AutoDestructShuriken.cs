/*
 * After each enable, checks the particle system and its children every half second, and once all
 * have stopped, deactivates or destroys the object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;
	
	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator CheckIfAlive ()
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();
		
		while(true) {
			yield return new WaitForSeconds(0.5f);
			if(!ps.IsAlive(true))
			{
				// With OnlyDeactivate set the object survives, and a later enable starts a fresh
				// check.
				if(OnlyDeactivate)
				{
					gameObject.SetActive(false);
				}
				else
					GameObject.Destroy(gameObject);
				break;
			}
		}
	}	
}
