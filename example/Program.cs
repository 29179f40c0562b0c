using UnityEngine;

/// <summary>
/// The start: builds the Game scene, then plays one second a line of standard input; a, s or d
/// presses that gun's key.
/// </summary>
public static class Program {

	public static void Main () {
		GameScene scene = GameScene.Build();
		string line;
		while ((line = System.Console.ReadLine()) != null) {
			string key = line.Trim();
			if (key == "a" || key == "s" || key == "d") {
				scene.Press(key);
				scene.Run(59 / 60f);
			} else {
				scene.Run(1);
			}
			System.Console.WriteLine(scene.Status());
		}
	}
}
