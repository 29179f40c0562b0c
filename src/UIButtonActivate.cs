using UnityEngine;
using System.Collections;

/// <summary>
/// This script sets the activation status of the target game object to the chosen state when the button is clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;		// Target game object that's set active or inactive
	public float delay = 0f;		// How long to delay the operation
	public bool state = true;		// State the target game object will be set to

	void OnClick ()
	{
		// Any nonzero delay, even negative, takes the coroutine path, which is started by name, so
		// renaming ClickButton breaks it.
		if (delay != 0f) StartCoroutine("ClickButton");
		else if (target != null) NGUITools.SetActive(target, state);
	}

	IEnumerator ClickButton ()
	{
		yield return new WaitForSeconds(delay);
		// Target is read after the wait, not at click time.
		if (target != null) NGUITools.SetActive(target, state);
	}
}
