// The host that does Unity's part for the game's scripts: it builds the scenes in code, loads scene 0,
// runs frames and takes typed commands, one a line, in place of clicks and contacts.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each command that changes the scene ends by running one frame, so a scene load asked for by a
/// click happens before the next line is read.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Start();
		// The loop ends when input closes and ReadLine gives null; a blank line splits into no
		// words, so Run does nothing for it.
		for (string line; (line = Console.ReadLine()) != null;)
		{
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				// A command that throws before it reaches a script prints its message and the loop
				// reads on, for example frames with a non-number, or click on an int parameter
				// with no third word.
				Console.WriteLine(e.Message);
			}
		}
	}

	public static void Start()
	{
		// Reset empties the object, routine, invoke and destroy lists, the prefs and the ad stubs,
		// zeroes the clocks, and keeps Build for every later Load.
		Engine.Reset(Build);
		// Reset does not touch this static, so a value left by an earlier run is cleared here.
		UiManager.BackToSelection = false;
		Engine.Load(0);
		Engine.Frame();
	}

	public static void Run(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var command = words.FirstOrDefault();
		// Each command needs its word count or it falls through to unknown command: frames, hit
		// and leave take exactly two more words, and click takes two or three.
		if (command == "frames" && words.Length == 2)
			for (int i = int.Parse(words[1]); i > 0; i--)
				Engine.Frame();
		else if (command == "click" && words.Length >= 3)
			Click(words[1], words[2], words.ElementAtOrDefault(3));
		else if ((command == "hit" || command == "leave") && words.Length == 3)
			Touch(command == "hit" ? "OnTriggerEnter" : "OnTriggerExit", words[1], words[2]);
		else if (command == "show")
			Show(line.Substring(4).Trim());
		else if (command == "prefs")
			Console.WriteLine(string.Join(", ", PlayerPrefs.values.Select(p => p.Key + " = " + p.Value)));
		else if (command != null)
			Console.WriteLine("unknown command: " + line);
	}

	static void Click(string name, string method, string argument)
	{
		// The click goes to the first MonoBehaviour, in component order, on the first active
		// object of that name that has a public method of that name; inactive objects cannot be
		// clicked.
		var behaviour = GameObject.Find(name)?.components.OfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(method) != null);
		if (behaviour == null)
		{
			Console.WriteLine("nothing to click: " + name + " " + method);
			return;
		}
		var parameters = behaviour.GetType().GetMethod(method).GetParameters();
		// Every int parameter gets the third word parsed and any other parameter gets it as a
		// string, so click UiManager LevelSelect 3 passes 3; a method with no parameters ignores
		// the word.
		var arguments = parameters.Select(p => p.ParameterType == typeof(int) ? (object)int.Parse(argument) : argument).ToArray();
		Engine.Call(behaviour, method, arguments);
		Engine.Frame();
	}

	static void Touch(string message, string name, string otherName)
	{
		var target = GameObject.Find(name);
		// The target must be active, but the other object is sought among all objects, active or
		// not, and the first of a repeated name is used.
		var other = Engine.objects.FirstOrDefault(o => o.name == otherName)?.GetComponent<Collider>();
		if (target == null || other == null)
		{
			Console.WriteLine("no such objects: " + name + " " + otherName);
			return;
		}
		// Only enabled behaviours get the message; the list is copied first so that a handler that
		// adds components does not break the loop.
		foreach (var behaviour in target.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
			Engine.Call(behaviour, message, other);
		Engine.Frame();
	}

	static void Show(string name)
	{
		if (name == "")
		{
			// With no name, the active objects are listed with repeats counted, e.g. three live
			// clones print as Bullet(Clone) x3.
			var active = Engine.objects.Where(o => o.activeInHierarchy).GroupBy(o => o.name);
			Console.WriteLine(string.Join(", ", active.Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key)));
			return;
		}
		var found = Engine.objects.FirstOrDefault(o => o.name == name);
		if (found == null)
		{
			Console.WriteLine("no object " + name);
			return;
		}
		var text = name + (found.activeInHierarchy ? ": active" : ": inactive") + ", scale y " + found.transform.localScale.y;
		var slider = found.GetComponent<Slider>();
		if (slider != null)
			text += ", slider " + slider.value;
		var animator = found.GetComponent<Animator>();
		if (animator != null)
			text += ", animator: " + string.Join(" ", animator.flags.Where(f => f.Value).Select(f => f.Key));
		foreach (var behaviour in found.components.OfType<Behaviour>())
		{
			if (!behaviour.enabled)
				text += ", " + behaviour.GetType().Name + " off";
			foreach (var field in behaviour.GetType().GetFields().Where(f => f.FieldType == typeof(int)))
				text += ", " + field.Name + " " + field.GetValue(behaviour);
		}
		Console.WriteLine(text);
	}

	static GameObject Make(string name, bool active = true, string tag = "Untagged", GameObject parent = null)
	{
		var made = new GameObject(name) { tag = tag };
		made.SetActive(active);
		if (parent != null)
			made.transform.parent = parent.transform;
		return made;
	}

	// Scene 0 is the menu; scenes 1 and 2 are a level, with one layout for both.
	static void Build(int scene)
	{
		if (scene == 0)
		{
			var ui = Make("UiManager").AddComponent<UiManager>();
			ui.scenes = new[] { Make("MainMenu"), Make("Difficulty", false), Make("LevelSelection", false) };
			ui.loading = Make("Loading", false);
			// Range(2, 9) gives 2 to 10, so the locks are Lock2 to Lock10.
			ui.Locks = Enumerable.Range(2, 9).Select(i => Make("Lock" + i)).ToArray();
			ui.BG = Make("Music");
			ui.btns = new[] { Make("SoundOff", false), Make("SoundOn") };
			Make("UnityAds").AddComponent<UnityAdsSample>();
			return;
		}
		var manager = Make("GameManager");
		manager.AddComponent<GameManager>().failedPanel = Make("LevelFailed", false);
		manager.AddComponent<GeneratePrisonerRS>().no_enemies = 3;
		Make("Game").AddComponent<game>();
		var canvas = Make("Canvas").AddComponent<UI_manager>();
		canvas.Panel = Make("PausePanel", false);
		canvas.GUiPanel = Make("GUI");
		canvas.inGame = Make("InGame");
		canvas.brief = Make("Brief");
		Make("Main Camera", tag: "MainCamera").AddComponent<Camera>().transform.position = new Vector3(0, 2, -5);

		// The bullet prefab is held outside the scene, as Unity holds a prefab.
		var bullet = new GameObject("Bullet") { tag = "Bullet" };
		bullet.AddComponent<Rigidbody>();
		bullet.AddComponent<Collider>();
		// Out of Engine.objects, the prefab gets no frames and cannot be found or shown, yet
		// Instantiate still copies it; only its clones enter the scene.
		Engine.objects.Remove(bullet);

		var player = Make("Player", tag: "Player");
		player.AddComponent<healthScript>().slide = AddSlider(player);
		player.AddComponent<Animator>().SetBool("ShootingRifle", true);
		Make("PlayerHand", tag: "hand", parent: player).AddComponent<Collider>();
		var gate = Make("MainGate", false);
		var enemy = AddEnemy("Enemy", "Enemy", gate);
		Make("EnemyHand", tag: "EnemyHand", parent: enemy).AddComponent<Collider>();
		AddGun(Make("Rifle", parent: player), bullet, enemy, new Vector3(0, 1, 0));

		var player3 = Make("Player3", tag: "Player3");
		var bar = Make("Player3Bar", parent: player3);
		// The y scale holds the bar's value: 0.05 here, while enemy bars start at 1.
		bar.transform.localScale = new Vector3(1, 0.05f, 1);
		player3.AddComponent<healthScript>().barHealth = bar;
		player3.AddComponent<Animator>();
		player3.AddComponent<Attack>();
		var helicopter = Make("Helicopter");
		helicopter.AddComponent<healthScript>().slide = AddSlider(helicopter);

		AddEnemy("Police", "police", gate);
		var gunMan = AddEnemy("GunMan", "GunMan", gate);
		gunMan.transform.position = new Vector3(0, 0, 10);
		AddGun(Make("GunManGun", parent: gunMan), bullet, player, new Vector3(0, 1, 10));
	}

	static Slider AddSlider(GameObject owner)
	{
		var slider = owner.AddComponent<Slider>();
		slider.value = 1;
		return slider;
	}

	static GameObject AddEnemy(string name, string tag, GameObject gate)
	{
		var enemy = Make(name, tag: tag);
		var health = enemy.AddComponent<healthScript>();
		health.barHealth = Make(name + "Bar", parent: enemy);
		health.main_gate_endpoint = gate;
		// These are three one-second clips; an AudioSource counts as playing for the clip's length
		// in unscaled time.
		health.clip = Enumerable.Range(0, 3).Select(i => new AudioClip { length = 1 }).ToArray();
		enemy.AddComponent<Animator>();
		enemy.AddComponent<AudioSource>();
		enemy.AddComponent<Attack>();
		return enemy;
	}

	static void AddGun(GameObject gun, GameObject bullet, GameObject target, Vector3 position)
	{
		gun.transform.position = position;
		var shooting = gun.AddComponent<shooting>();
		shooting.Bullet = bullet;
		shooting.Gun = gun;
		shooting.Target = target;
		shooting.thrust = 500;
		shooting.rayOrigin = new Vector3(0.5f, 0.5f, 0);
	}
}
