/*
 * Loads the scene named Game two seconds after this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadLevel : MonoBehaviour
{
	void Start()
	{
		Invoke("LoadGame", 2f);
	}

	void Update()
	{

	}

	void LoadGame()
	{
		Application.LoadLevel("Game");
	}
}
