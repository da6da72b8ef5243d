/*
 * Tests of play in a level. The bat hero runs in, the timer image drains and the win screen comes
 * with its balloons and its Restart and Menu buttons. The timer freezes while the hero is down and
 * while the game is paused. Taps on valves and hatches shoot from afar or hit up close, and only
 * some of them score. Each test starts through the Start helper with a fixed seed, so that the
 * obstacles and timings the asserts rely on repeat every run.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class LevelTests
	{
		// Seeds: Spiders 1 runs through without a fall; Water 1 brings a valve first, Water 2 a hatch.
		static PersonageHero Start(string level, int seed)
		{
			// The hero type is set before the level starts, so the spawned clone is the bat and
			// can be found by that name.
			BufferManager.SetVar(BufferManager.Vars.PersonageType, GD.Powers.bat);
			Play.Start(level, seed: seed);
			return Play.Get<PersonageHero>("Hero bat(Clone)");
		}

		/// <summary>
		/// This is the timer image's fill, from 1 when full down to 0 when run out.
		/// </summary>
		static float Fill => Play.Get<Image>("Timer").fillAmount;
		/// <summary>
		/// The parallax speed is 0 while the hero is down and 4.5 while he runs, as the last test
		/// asserts.
		/// </summary>
		static float Speed => Play.Get<ParalaxBackground>("ParalaxBackground").Movespeed;
		/// <summary>
		/// This counts printed lines that contain the text, for example the number of times an
		/// audio clip played.
		/// </summary>
		static int Count(string text) => Play.Lines.Count(l => l.Contains(text));
		/// <summary>
		/// This returns the active object of that name with the smallest x.
		/// </summary>
		static GameObject Nearest(string name) => Engine.SceneObjects().Where(g => g.name == name && g.activeInHierarchy).OrderBy(g => g.transform.position.x).First();
		/// <summary>A hatch's middle: its body collider and its near mark are there.</summary>
		static Vector3 Body(GameObject o) => o.transform.position + Vector3.up * 1.5f;

		[Fact]
		public void HeroArrivesTheTimerRunsDownAndTheWinComesFourSecondsAfterIt()
		{
			// Restart goes to the stored threat's level, not to its own.
			BufferManager.SetVar(BufferManager.Vars.ThreatType, GD.Threat.water);
			PersonageHero hero = Start("PlayGround_Spiders", 1);
			Play.Do("wait 2.5");
			// After 2.5 s the hero has stopped at x = -6, to two decimals.
			Assert.Equal(-6, hero.transform.position.x, 2);
			Play.Do("wait 20");
			// About halfway through, at 22.5 s, the fill is near 0.5.
			Assert.InRange(Fill, 0.48f, 0.52f);
			Play.Do("wait 26.3");
			// By 48.8 s the timer has run out, but the win screen only appears within the next 0.4
			// s.
			Assert.True(Fill <= 0.001f);
			Assert.False(Play.Find("Winscreen").activeSelf);
			Play.Do("wait 0.4");
			Assert.True(Play.Find("Winscreen").activeSelf);
			Assert.False(hero.gameObject.activeSelf);
			Assert.True(Play.Find("Win bat(Clone)").activeSelf);
			Assert.Contains(Engine.SceneObjects(), g => g.name.StartsWith("Family ") && g.activeSelf);
			Transform[] balloons = Play.Get<BalloonController>("Balloons").GetComponentsInChildren<BalloonCenter>().Select(b => b.transform).ToArray();
			Assert.Equal(20, balloons.Length);
			// A tap on the highest balloon pops one, and the popped count becomes 1.
			Play.Tap(balloons.OrderBy(b => b.position.y).Last().position);
			Assert.Equal("1", Play.Get<Text>("PoppedCount").text);

			Play.Click("Restart");
			Assert.Equal("PlayGround_Water", Engine.ActiveScene);
			// The win is forced directly, so that the Menu button can be reached without waiting
			// out the timer.
			Play.Do("wait 0.1", "call PlaygroundController WinLevel");
			Play.Click("Menu");
			Assert.Equal("Intro", Engine.ActiveScene);
			Play.NoErrors();
		}

		[Fact]
		public void TheTimerStandsWhileTheHeroIsDownAndRunsWhenHeGetsUp()
		{
			PersonageHero hero = Start("PlayGround_Spiders", 1);
			Play.Do("wait 2.5");
			// What running into an obstacle does; nothing is ahead, so he gets up and runs on.
			hero.gameObject.SendMessage("Fall");
			Play.Do("wait 0.1");
			float fill = Fill;
			Play.Do("wait 0.8");
			// While the hero is down, the fill stays the same over 0.8 s.
			Assert.Equal(fill, Fill);
			Assert.Equal(0, Speed);
			Play.Do("wait 1");
			Assert.Equal(PersonageHero.state.Running, hero.State);
			Assert.True(Fill < fill);
		}

		[Fact]
		public void EachPopBringsOneBalloonUntilTwentyFivePopsThenUpToTwo()
		{
			Start("PlayGround_Spiders", 1);
			BalloonController c = Play.Get<BalloonController>("Balloons");
			Transform[] pool = c.transform.Cast<Transform>().Where(t => t.GetComponent<BalloonCenter>()).ToArray();
			int[] brought = new int[40];
			for (int i = 0; i < brought.Length; i++)
			{
				// What a tap reaches (BalloonCenter.OnPop), before the win: after it all 20 are up, so a pop brings back only itself.
				Transform b = pool.FirstOrDefault(t => t.gameObject.activeSelf) ?? pool[0];
				// The balloon about to be popped is not counted in before, so a pop that brings
				// one back gives 1. For example, with 5 up: before is 4, 5 are up 0.2 s later, so
				// 1 is brought.
				int before = pool.Count(t => t.gameObject.activeSelf) - (b.gameObject.activeSelf ? 1 : 0);
				c.PopBalloon(b);
				Play.Do("wait 0.2");
				brought[i] = pool.Count(t => t.gameObject.activeSelf) - before;
			}
			// The popped count records all 40 pops.
			Assert.Equal("40", Play.Get<Text>("PoppedCount").text);
			Assert.All(brought.Take(25), n => Assert.Equal(1, n));
			// The next tier starts at the 26th pop (seed 1 brings two at the 28th).
			Assert.Contains(2, brought.Skip(25).Take(5));
			// Never more than two (none when ShowBallon's carried iterator is past the free list).
			Assert.All(brought.Skip(25), n => Assert.InRange(n, 0, 2));
		}

		[Fact]
		public void EscapePausesTheLevelWhileTheSliderStillMovesAndEscapeAgainResumes()
		{
			Start("PlayGround_Spiders", 1);
			Transform slider = Play.Find("Slider").transform;
			Play.Do("wait 1", "key Escape");
			float fill = Fill;
			Play.Do("wait 1");
			// A time scale of 0 freezes the timer, yet the slider reaches -8.5 and returns to 0
			// after the second Escape.
			Assert.Equal(0, Time.timeScale);
			Assert.Equal(fill, Fill);
			Assert.Equal(-8.5f, slider.localPosition.x, 2);
			Play.Do("key Escape", "wait 1");
			Assert.Equal(1, Time.timeScale);
			Assert.True(Fill < fill);
			Assert.Equal(0, slider.localPosition.x, 2);
		}

		[Fact]
		public void PauseButtonPausesAndMenuButtonBringsTheIntroWithTimeRunning()
		{
			Start("PlayGround_Spiders", 1);
			Play.Do("wait 1");
			Play.Click("PauseButton");
			Assert.Equal(0, Time.timeScale);
			Play.Click("MenuButton");
			Play.Do("wait 0.1");
			Assert.Equal("Intro", Engine.ActiveScene);
			Assert.Equal(1, Time.timeScale);
			// A name with no button is said, and the program goes on.
			System.IO.TextWriter stdout = System.Console.Out;
			System.IO.StringWriter said = new System.IO.StringWriter();
			System.Console.SetOut(said);
			Play.Click("NoSuch");
			System.Console.SetOut(stdout);
			Assert.Contains("no button NoSuch", said.ToString());
			Play.Click("Play");
			// The costume collider is enabled 10 s later, which shows that time runs again after
			// leaving a paused level.
			Play.Do("wait 10");
			Assert.True(Play.Get<BoxCollider>("Costume_bat").enabled);
		}

		[Fact]
		public void AFarShotOnAValveSparksScoresAndClosesItAndASecondShotFires()
		{
			Play.Clip("bt_2", 0.1f);
			PersonageHero hero = Start("PlayGround_Water", 1);
			// Before the hero has arrived no shot fires, and the valve is left as it is.
			Play.Do("wait 1");
			// The tap comes before the hero arrives, and the asserts expect no score from it.
			Play.Tap(Nearest("Kran(Clone)").transform.Find("KranValve").position);
			Play.Do("wait 1.5");
			Assert.Equal("0", Play.Score);
			// The valve is found again after the wait, from the nearest hatch that is active at
			// that moment.
			GameObject kran = Nearest("Kran(Clone)");
			Transform valve = kran.transform.Find("KranValve");
			ParticleSystem water = kran.transform.Find("KranWater").GetComponent<ParticleSystem>();
			Assert.True(water.isPlaying);
			Play.Tap(valve.position);
			Assert.Equal(1, Count("[audio] bt_2"));
			GD gd = Play.Get<GD>("GD");
			Assert.True(gd.Spark1.isPlaying);
			// The spark sits at most 0.2 to the left of the valve and at the valve's height.
			Assert.InRange(valve.position.x - gd.Spark1transform.position.x, -0.2f, 0);
			Assert.Equal(valve.position.y, gd.Spark1transform.position.y, 2);
			Assert.Equal("1", Play.Score);
			Play.Do("wait 0.6");
			Assert.False(water.isPlaying);
			// The closed valve's collider becomes a trigger, so the hero can run through it.
			Assert.True(kran.GetComponent<Collider2D>().isTrigger);
			// A tap on empty space still fires and plays bt_2 but leaves the score at 1.
			Play.Tap(new Vector3(4, 3));
			Assert.Equal(2, Count("[audio] bt_2"));
			Assert.Equal("1", Play.Score);
			Play.Do("wait 2");
			Assert.Equal(PersonageHero.state.Running, hero.State);
			Play.RemoveClips("bt_2");
			Play.NoErrors();
		}

		[Fact]
		public void AHatchIsShotFromAfarBeforeTheNearMarkAndHitCloseAfterIt()
		{
			Play.Clip("bt_1", 0.1f);
			Play.Clip("bt_2", 0.1f);
			PersonageHero hero = Start("PlayGround_Water", 2);
			Play.Do("wait 2.5");
			GameObject luk = Nearest("Luk(Clone)");
			Obsticle o = luk.GetComponent<Obsticle>();
			Assert.False(o.IsHeroNear);
			// From afar the tap is a shot: bt_2 plays, there is no score, and the hatch stays
			// solid.
			Play.Tap(Body(luk));
			Assert.Equal(1, Count("[audio] bt_2"));
			Assert.Equal(0, Count("[audio] bt_1"));
			Assert.Equal("0", Play.Score);
			Assert.True(luk.GetComponent<Collider2D>().enabled);
			Play.Do("wait 0.6");
			Assert.True(o.IsHeroNear);
			// Once the hero is near, the tap is a hit: bt_1 plays, it scores and the hatch's
			// collider is disabled.
			Play.Tap(Body(luk));
			Assert.Equal(1, Count("[audio] bt_1"));
			Assert.Equal("1", Play.Score);
			Assert.False(luk.GetComponent<Collider2D>().enabled);
			Play.Do("wait 2");
			Assert.Equal(PersonageHero.state.Running, hero.State);
			Play.RemoveClips("bt_1", "bt_2");
		}

		[Fact]
		public void RunningIntoAHatchFellsTheHeroUntilACloseHitClearsIt()
		{
			PersonageHero hero = Start("PlayGround_Water", 2);
			Play.Do("wait 4.2");
			GameObject luk = Nearest("Luk(Clone)");
			Assert.Equal(PersonageHero.state.Falling, hero.State);
			Assert.Equal(0, Speed);
			// A tap while the hero is falling leaves the hatch solid and the score at 0.
			Play.Tap(Body(luk));
			Assert.True(luk.GetComponent<Collider2D>().enabled);
			Assert.Equal("0", Play.Score);
			Play.Do("wait 2");
			Assert.Equal(PersonageHero.state.Standing, hero.State);
			Assert.Equal(0, Speed);
			// Once the hero is standing, the close hit clears the hatch, and after 1 s he runs at
			// speed 4.5.
			Play.Tap(Body(luk));
			Assert.Equal("1", Play.Score);
			Play.Do("wait 1");
			Assert.Equal(PersonageHero.state.Running, hero.State);
			Assert.Equal(4.5f, Speed);
			Play.NoErrors();
		}
	}
}
