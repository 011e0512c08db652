using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The player as a test drives it: its own PlayerPrefs file, its printed lines kept, typed commands.
/// </summary>
public class Game : IDisposable
{
	public readonly string Prefs = Path.GetTempFileName();
	readonly StringBuilder printed = new StringBuilder();
	Player player;

	public Game(string language = "English")
	{
		PlayerPrefs.UseFile(Prefs);
		Engine.Out = new StringWriter(printed);
		Restart();
		Do("language " + language);
	}

	/// <summary>A new run of the program on the same saved preferences.</summary>
	public void Restart()
	{
		PlayerPrefs.UseFile(Prefs);
		player = new Player();
		player.Start();
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Do(params string[] lines)
	{
		int from = printed.Length;
		foreach (string line in lines) {
			player.Do(line);
		}
		return printed.ToString(from, printed.Length - from);
	}

	public string Boot()
	{
		return Do("wait 0.2", "send Logo PlayLogoSound", "send Logo MainScene", "wait 0.2");
	}

	public string Map()
	{
		return Boot() + Do("send Main Start_Button", "send Episode_Button LevelSelectButton", "wait 0.2");
	}

	/// <summary>Places the layout, opens the stage from the map and waits until the first shot is armed.</summary>
	public string Play(int stage, params string[] layout)
	{
		MadLevelManager.MadLevelProfile.SetLocked("Stage" + stage, false);
		string text = Map();
		foreach (string line in layout) {
			text += Do("place " + stage + " " + line);
		}
		text += Do("level Stage" + stage);
		for (int i = 0; i < 20 && !Get<MarbleShoot>("Core").bShootReady; i++) {
			text += Do("wait 0.5");
		}
		return text;
	}

	/// <summary>Fires, and names the fired marbles shot1, shot2, ... in slot order.</summary>
	public string Fire()
	{
		string text = Do("send Core shoot", "wait 0.2");
		int k = 0;
		foreach (Transform t in GameObject.Find("Stage").transform) {
			if (t.GetComponent<Marble>()) {
				t.name = "shot" + ++k;
			}
		}
		return text;
	}

	/// <summary>Fires and waits until the fired marbles are back in their slots.</summary>
	public string Shoot()
	{
		return Do("send Core shoot", "wait 4");
	}

	public static T Get<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static string Shown(string name)
	{
		return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
	}

	/// <summary>No script may have thrown on the way.</summary>
	public void Dispose()
	{
		Engine.Out = Console.Out;
		File.Delete(Prefs);
		Assert.DoesNotContain("exception ", printed.ToString());
	}
}
