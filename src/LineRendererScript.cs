/*
 * Keeps point 1 of this object's LineRenderer on the player's position, but pins it to the
 * player's starting position once the player moves past it in one vertical direction.
 * ResetPosition snaps it back to that start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LineRendererScript : MonoBehaviour
{
	public GameObject player;
	public Vector3 endPosition;

	void Start()
	{
		// Copies the sprite's sorting layer and order so the line draws with the sprite.
		transform.GetComponent<LineRenderer>().sortingLayerID = transform.GetComponent<SpriteRenderer>().sortingLayerID;
		transform.GetComponent<LineRenderer>().sortingOrder = transform.GetComponent<SpriteRenderer>().sortingOrder;
		transform.GetComponent<LineRenderer>().SetPosition(1, player.transform.position);
		// Stores the player's position at Start as both the clamp point and the reset point.
		endPosition = player.transform.position;
	}

	void Update()
	{
		transform.GetComponent<LineRenderer>().SetPosition(1, player.transform.position);

		// Players named FakeBall or FakeBall1 are clamped when above the start and all others when
		// below it; with a start y of 2, a fake ball at y 3 keeps the point at y 2.
		if (player.transform.name == "FakeBall1" || player.transform.name == "FakeBall")
		{
			if (player.transform.position.y > endPosition.y)
			{
				transform.GetComponent<LineRenderer>().SetPosition(1, endPosition);
			}
		}
		else
		{
			if (player.transform.position.y < endPosition.y)
			{
				transform.GetComponent<LineRenderer>().SetPosition(1, endPosition);
			}
		}
	}

	public void ResetPosition()
	{
		// The coroutine resets point 1 in its first step.
		StartCoroutine("CoResetPosition");
	}

	IEnumerator CoResetPosition()
	{
		// Puts the moving end back at the ball's start.
		transform.GetComponent<LineRenderer>().SetPosition(1, endPosition);
		yield return null;
	}
}
