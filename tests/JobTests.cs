/*
 * Checks the game's scripts through the example host, sending the same text commands that clicks
 * and contacts become and then reading objects, prefs and printed output. Console output goes to a
 * StringWriter, so Count can find the lines that the ad stubs and OpenURL print. Get, Bar and
 * Bullets read Engine.objects directly, while Active goes through GameObject.Find and so sees only
 * objects active in the hierarchy. Play opens every level in every mode before choosing one, so a
 * level test need not unlock anything first.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	readonly StringWriter output = new StringWriter();

	/// <summary>
	/// xUnit builds a new instance for each test, so each test starts from a fresh Program.Start:
	/// scene 0 built, one frame run, and output captured from here on.
	/// </summary>
	public JobTests()
	{
		Console.SetOut(output);
		Program.Start();
	}

	static void Run(params string[] lines)
	{
		foreach (var line in lines)
			Program.Run(line);
	}

	static void Repeat(int times, string line)
	{
		for (int i = 0; i < times; i++)
			Program.Run(line);
	}

	// Every level open in every mode, then the level chosen in the menu and its scene started.
	static void Play(string mode, int level)
	{
		foreach (var key in new[] { "Locked", "Locked2", "Locked3" })
			PlayerPrefs.SetInt(key, 8);
		// The click's own frame ends with the level load; frames 1 then runs Start in the level
		// scene.
		Run("click UiManager Mode " + mode, "click UiManager LevelSelect " + level, "frames 1");
	}

	/// <summary>
	/// Counts literal occurrences in all output since the constructor; Escape keeps characters such
	/// as ? and ( literal.
	/// </summary>
	int Count(string text) => Regex.Matches(output.ToString(), Regex.Escape(text)).Count;
	/// <summary>
	/// Active sees only objects active in the hierarchy, while Get finds any object still in the
	/// scene.
	/// </summary>
	static bool Active(string name) => GameObject.Find(name) != null;
	static GameObject Get(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
	static bool Flag(string name, string flag) => Get(name).GetComponent<Animator>().GetBool(flag);
	static float Bar(string name) => Get(name + "Bar").transform.localScale.y;
	static GameObject[] Bullets() => Engine.objects.Where(o => o.name == "Bullet(Clone)").ToArray();
	static bool[] Screens() => new[] { "MainMenu", "Difficulty", "LevelSelection" }.Select(Active).ToArray();
	/// <summary>
	/// Lock2 to Lock(n+2) must be hidden and the rest shown: n = 3 hides Lock2 to Lock5 and shows
	/// Lock6 to Lock10, and n = -1 shows all nine.
	/// </summary>
	static void AssertLocksOpenTo(int n) => Assert.Equal(Enumerable.Range(0, 9).Select(i => i > n), Enumerable.Range(2, 9).Select(i => Active("Lock" + i)));

	[Fact]
	public void MenuScreensFollowTheButtonsAndBackToSelection()
	{
		Assert.Equal(new[] { true, false, false }, Screens());
		Run("click UiManager start");
		Assert.Equal(new[] { false, true, false }, Screens());
		Run("click UiManager back");
		Assert.Equal(new[] { true, false, false }, Screens());
		Run("click UiManager back2");
		Assert.Equal(new[] { false, true, false }, Screens());
		UiManager.BackToSelection = true;
		Application.LoadLevel(0);
		// The first frame ends with scene 0 rebuilt; the second runs Start in the new menu.
		Run("frames 2");
		Assert.Equal(new[] { false, false, true }, Screens());
	}

	[Fact]
	public void DifficultySavesTheModeAndAnyOtherNameKeepsIt()
	{
		// The cases run in order, so other follows hard and the mode stays 3.
		foreach (var (name, mode) in new[] { ("easy", 1), ("medium", 2), ("hard", 3), ("other", 3) })
		{
			Run("click UiManager start", "click UiManager Mode " + name);
			Assert.Equal(mode, PlayerPrefs.GetInt("Modes"));
			Assert.Equal(new[] { false, false, true }, Screens());
		}
	}

	[Fact]
	public void LocksOpenUpToTheModesUnlockValue()
	{
		PlayerPrefs.SetInt("Locked", 3);
		PlayerPrefs.SetInt("Locked2", 1);
		PlayerPrefs.SetInt("Locked3", 7);
		Run("frames 1");
		AssertLocksOpenTo(-1);
		foreach (var (mode, key, n) in new[] { ("easy", "1", 3), ("medium", "2", 1), ("hard", "3", 7) })
		{
			Run("click UiManager Mode " + mode);
			AssertLocksOpenTo(n);
			// Once a mode is chosen, the key named by its number holds that mode's Locked value,
			// e.g. 3 under key 1 for easy.
			Assert.Equal(n, PlayerPrefs.GetInt(key));
		}
	}

	[Fact]
	public void LevelSelectionLoadsTheLevelsSceneOnlyWhenItsLockIsOpen()
	{
		Run("click UiManager Mode easy", "click UiManager LevelSelect 3");
		// With Locked at 0, level 3 is refused: there is no load and levelSelected stays unset.
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(0, PlayerPrefs.GetInt("levelSelected"));
		// The object is taken before the load removes it from Engine.objects; the reference still
		// shows it was switched on.
		var loading = Get("Loading");
		Run("click UiManager LevelSelect 1");
		Assert.True(loading.activeSelf);
		Assert.Equal(1, Application.loadedLevel);
		PlayerPrefs.SetInt("Locked", 8);
		// Each level must load the scene listed with it, checked after going home and letting the
		// menu start.
		foreach (var (level, scene) in new[] { (4, 2), (8, 2), (9, 1) })
		{
			Run("click Canvas Home", "frames 1", "click UiManager LevelSelect " + level);
			Assert.Equal(scene, Application.loadedLevel);
			Assert.Equal(level, PlayerPrefs.GetInt("levelSelected"));
		}
	}

	[Fact]
	public void SoundSwapsTheMusicAndItsButtons()
	{
		Run("click UiManager Sound");
		Assert.Equal(new[] { false, true, false }, new[] { "Music", "SoundOff", "SoundOn" }.Select(Active));
		Run("click UiManager Sound");
		Assert.Equal(new[] { true, false, true }, new[] { "Music", "SoundOff", "SoundOn" }.Select(Active));
	}

	[Fact]
	public void MoreAndRateOpenTheStore()
	{
		Run("click UiManager more", "click UiManager rate");
		Assert.Equal(1, Count("OpenURL https://play.google.com/store/apps/dev?id="));
		Assert.Equal(1, Count("OpenURL https://play.google.com/store/apps/details?id="));
	}

	[Fact]
	public void MenuAdsPollChartboostUntilOneIsShown()
	{
		Assert.Equal(1, Count("Interstitial: MainMenu"));
		Assert.Equal(1, Count("Tenlogix: screen MainMenu"));
		// Chartboost is first asked on the fifth frame after the start frame, and shows only after
		// more than 23 further frames but within 124; it is cached just once.
		Run("frames 4");
		Assert.Equal(0, Count("Chartboost"));
		Run("frames 1");
		Assert.Equal(1, Count("Chartboost: interstitial cached"));
		Run("frames 23");
		Assert.Equal(0, Count("Chartboost: interstitial shown"));
		Run("frames 101");
		Assert.Equal(1, Count("Chartboost: interstitial cached"));
		Assert.Equal(1, Count("Chartboost: interstitial shown"));
		UiManager.BackToSelection = true;
		Application.LoadLevel(0);
		Run("frames 100", "click UiManager LevelSelect 1");
		Assert.Equal(2, Count("Interstitial: LevelSelection"));
		Assert.Equal(2, Count("Tenlogix: screen LevelSelection"));
		Assert.Equal(1, Count("Chartboost: interstitial cached"));
	}

	[Fact]
	public void LevelStartTakesTheSelectedLevel()
	{
		Play("easy", 5);
		Assert.Equal(5, Get("GameManager").GetComponent<GameManager>().level);
	}

	[Fact]
	public void NextKeepsTheLargerUnlockAndOpensLevelSelection()
	{
		// Here stored is the mode's key before Next on level 5, and the Locked value afterwards is
		// the larger of it and 4: 6 stays 6, 0 and 2 give 4, and 7 stays 7.
		foreach (var (mode, key, locked, stored, expected) in new[] { ("easy", "1", "Locked", 6, 6), ("easy", "1", "Locked", 0, 4), ("medium", "2", "Locked2", 2, 4), ("hard", "3", "Locked3", 7, 7) })
		{
			Play(mode, 5);
			PlayerPrefs.SetInt(key, stored);
			Run("click Canvas Next", "frames 1");
			Assert.Equal(expected, PlayerPrefs.GetInt(locked));
			Assert.Equal(new[] { false, false, true }, Screens());
			AssertLocksOpenTo(expected);
		}
	}

	[Fact]
	public void RestartReloadsTheLevelAndHomeOpensTheMainMenu()
	{
		Play("easy", 5);
		var manager = Get("GameManager");
		Run("click Canvas Paused", "click Canvas Restart", "frames 1");
		// Level 5 plays in scene 2, and Restart builds a new GameManager that still gets level 5.
		Assert.Equal(2, Application.loadedLevel);
		Assert.NotSame(manager, Get("GameManager"));
		Assert.Equal(5, Get("GameManager").GetComponent<GameManager>().level);
		Assert.Equal(1, Time.timeScale);
		Run("click Canvas Paused", "click Canvas Home", "frames 1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(new[] { true, false, false }, Screens());
	}

	[Fact]
	public void PauseStopsTimeUntilResumeOrOk()
	{
		Play("easy", 1);
		Run("hit Enemy PlayerHand", "click Canvas Paused", "frames 100");
		Assert.Equal(1, Count("Interstitial: Pause"));
		Assert.Equal(new[] { false, true }, new[] { "GUI", "PausePanel" }.Select(Active));
		// Routines and invokes wait on the scaled clock, which stands still at timeScale 0; over
		// 100 frames no bullet is fired and isHitting is not cleared.
		Assert.Equal(0, Time.timeScale);
		Assert.Empty(Bullets());
		Assert.True(Flag("Enemy", "isHitting"));
		Run("click Canvas Resume", "frames 60");
		Assert.Equal(new[] { true, true, false }, new[] { "GUI", "InGame", "PausePanel" }.Select(Active));
		Assert.Equal(1, Time.timeScale);
		Assert.NotEmpty(Bullets());
		Assert.False(Flag("Enemy", "isHitting"));
		Run("click Canvas Paused", "click Canvas Ok");
		Assert.False(Active("Brief"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void PlayerAndHelicopterSlidersFallPerHitAndFailTheLevelAtZero()
	{
		Play("easy", 1);
		Run("frames 30", "hit Helicopter Bullet(Clone)", "hit Player EnemyHand");
		// A bullet takes 0.005 from the helicopter's slider, and an enemy hand takes 0.01 from the
		// player's.
		Assert.Equal(0.995f, Get("Helicopter").GetComponent<Slider>().value, 4);
		Assert.Equal(0.99f, Get("Player").GetComponent<Slider>().value, 4);
		Repeat(98, "hit Player EnemyHand");
		Assert.False(Active("LevelFailed"));
		var slider = Get("Player").GetComponent<Slider>();
		// After 99 hits of 0.01, float rounding may leave a sliver, so hits go on, at most five of
		// them, until the clamped slider reaches 0.
		for (int hits = 0; slider.value > 0 && hits < 5; hits++)
			Run("hit Player EnemyHand");
		Assert.Equal(0, slider.value);
		Assert.True(Active("LevelFailed"));
	}

	[Fact]
	public void Player3DiesBelowZeroAndFailsTheLevelFiveSecondsLater()
	{
		Play("easy", 1);
		Run("hit Player3 EnemyHand");
		Assert.True(Flag("Player3", "isHitting"));
		Assert.Equal(0.049f, Bar("Player3"), 4);
		Run("leave Player3 EnemyHand");
		Assert.False(Flag("Player3", "isHitting"));
		for (int hits = 0; !Flag("Player3", "isDead") && hits < 100; hits++)
			Run("hit Player3 EnemyHand");
		Assert.False(Get("Player3").GetComponent<Attack>().enabled);
		Assert.False(Get("Player3").GetComponent<healthScript>().enabled);
		Assert.Null(Get("Player3Bar"));
		// Counting the frame of the killing hit, the panel shows on the 300th frame: 300 × 1/60 =
		// 5 s.
		Run("frames 298");
		Assert.False(Active("LevelFailed"));
		Run("frames 1");
		Assert.True(Active("LevelFailed"));
	}

	[Fact]
	public void HandHitsKillEnemiesAndTheSecondKillOnLevel2OpensTheGate()
	{
		Play("easy", 2);
		Run("hit Enemy PlayerHand");
		var sound = Get("Enemy").GetComponent<AudioSource>();
		Assert.True(sound.isPlaying);
		Assert.Contains(sound.clip, Get("Enemy").GetComponent<healthScript>().clip);
		Assert.True(Flag("Enemy", "isHitting"));
		// One hand hit takes 0.149 off the bar: six hits leave 0.106 and the seventh kills.
		Assert.Equal(1 - 0.099f - 0.05f, Bar("Enemy"), 4);
		Run("frames 60");
		Assert.False(Flag("Enemy", "isHitting"));
		Repeat(6, "hit Enemy PlayerHand");
		Assert.True(Flag("Enemy", "isDead"));
		Assert.False(Get("Enemy").GetComponent<Attack>().enabled);
		Assert.Null(Get("EnemyBar"));
		Assert.False(Active("MainGate"));
		Repeat(7, "hit Police PlayerHand");
		Assert.True(Active("MainGate"));
		// 240 frames are 4 s; by then the dead Enemy is removed and both hand kills are stored.
		Run("frames 240");
		Assert.Null(Get("Enemy"));
		Assert.Equal(2, PlayerPrefs.GetInt("Kill"));
	}

	[Fact]
	public void BulletsKillWithoutRaisingTheLevelsKillCount()
	{
		Play("easy", 2);
		Run("frames 30", "hit GunMan Bullet(Clone)");
		// A bullet takes 0.09: eleven leave about 0.01 and the twelfth kills.
		Assert.Equal(0.91f, Bar("GunMan"), 4);
		Repeat(11, "hit GunMan Bullet(Clone)");
		Repeat(12, "hit Police Bullet(Clone)");
		Assert.True(Flag("GunMan", "isDead") && Flag("Police", "isDead"));
		Repeat(7, "hit Enemy PlayerHand");
		Assert.False(Active("MainGate"));
		Run("frames 240");
		// The gate stays shut after a single hand kill, yet the stored Kill total counts all three
		// deaths.
		Assert.Equal(3, PlayerPrefs.GetInt("Kill"));
	}

	[Fact]
	public void LevelFailedShowsTheFailedPanel()
	{
		Play("easy", 1);
		Run("click GameManager LevelFailed");
		Assert.True(Active("LevelFailed"));
	}

	[Fact]
	public void GunsFireEvery25FramesAndTheRifleAlongTheAimRay()
	{
		Play("easy", 1);
		Get("Player").GetComponent<Animator>().SetBool("ShootingRifle", false);
		Run("frames 23");
		// With the rifle idle, the first bullet comes on the 24th frame after the level's start
		// frame and moves along -z.
		Assert.Empty(Bullets());
		Run("frames 1");
		var shot = Assert.Single(Bullets());
		Assert.True(shot.GetComponent<Rigidbody>().velocity.z < 0);
		Run("frames 25");
		Assert.Equal(2, Bullets().Length);
		Run("frames 35");
		// Sixty frames after it was fired, the first bullet is gone.
		Assert.DoesNotContain(shot, Bullets());
		Get("Player").GetComponent<Animator>().SetBool("ShootingRifle", true);
		Run("frames 1");
		// The aim ray from the viewport centre points straight down +z, and this host adds thrust
		// 500 directly to velocity, giving z 500.
		Assert.Equal(500, Bullets().Last().GetComponent<Rigidbody>().velocity.z, 3);
		Run("frames 24");
		Assert.Single(Bullets(), b => b.GetComponent<Rigidbody>().velocity.z > 0);
		Run("frames 1");
		Assert.Equal(2, Bullets().Count(b => b.GetComponent<Rigidbody>().velocity.z > 0));
	}

	[Fact]
	public void BulletsStayOnLevel10()
	{
		Play("easy", 10);
		Run("frames 25");
		var first = Bullets().First();
		Run("frames 120");
		Assert.Contains(first, Bullets());
	}

	[Fact]
	public void UnityAdsStartsStaysAcrossScenesAndShowsOneAdACall()
	{
		Assert.Equal(1, Count("Unity Ads: started"));
		var ads = Get("UnityAds");
		Run("click UnityAds ShowUnityVideo", "click UnityAds ShowUnityVideo");
		Assert.Equal(2, Count("Unity Ads: video ad shown"));
		Play("easy", 1);
		Assert.Contains(ads, Engine.objects);
	}

	[Fact]
	public void CameraFollowSettingsHoldTheirDefaults()
	{
		Assert.Equal(7.66f, new BRIDAVEX.CameraSmoothFollowSettings().distance);
	}
}
