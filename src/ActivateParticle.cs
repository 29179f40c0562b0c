/*
 * Shows this object when Activate is called; Start does nothing.
 */
using UnityEngine;

public class ActivateParticle : MonoBehaviour
{
	void Start()
	{

	}

	public void Activate()
	{
		gameObject.SetActive(true);
	}
}
