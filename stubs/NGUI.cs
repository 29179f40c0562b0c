// Stand-in for the NGUI user interface kit: NGUITools.PlaySound (noted for the host, no audio),
// NGUITools.SetActive and UILabel.text.
using UnityEngine;

public static class NGUITools {
	public static void PlaySound (AudioClip clip) {
		PlaySound(clip, 1f);
	}

	public static void PlaySound (AudioClip clip, float volume) {
		if (clip != null) Host.Note("Sound " + clip.name);
	}

	public static void SetActive (GameObject go, bool state) {
		go.SetActive(state);
	}
}

public class UILabel : MonoBehaviour {
	public string text;
}
