/*
 * Plays the meteor, water and spider levels with fixed random seeds, 0.1 s waits and taps at world
 * points, and checks the "[audio]" lines, score text, spawned objects and win screen. Run plays
 * the ordinary obstacles until an optional condition holds, and each test makes its boss hit
 * itself. Each test writes the silent clips whose "[audio]" lines it counts before Start and
 * deletes them at the end.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class ThreatTests
	{
		static Metor[] Meteors() => Object.FindObjectsOfType<Metor>();
		/// <summary>
		/// Picks the first enabled non-trigger collider, or null when there is none; taps aim at
		/// its bounds centre.
		/// </summary>
		static Collider2D Body(Component c) => c.GetComponents<Collider2D>().FirstOrDefault(x => x.enabled && !x.isTrigger);
		static void Tap(Collider2D c) => Play.Tap(c.bounds.center);

		/// <summary>Runs the level as a player would: a close hit on each crater, hatch or landed
		/// spider the hero has come near, a far hit on each spraying valve ahead of him.</summary>
		static void Run(float seconds, System.Func<bool> until = null)
		{
			// Ten 0.1 s steps per second.
			for (float t = 0; t < seconds; t += 0.1f)
			{
				Play.Do("wait 0.1");
				// The condition is checked after each wait and before any tap, so Run returns as
				// soon as it holds without tapping in that step; a null condition never stops it
				// early.
				if (until?.Invoke() ?? false) return;
				foreach (Obsticle o in Object.FindObjectsOfType<Obsticle>())
				{
					Collider2D body = Body(o);
					// Obstacles without a solid collider are skipped, and so are both bosses, so
					// only the test hits them.
					if (body == null || o.Type == Obsticle.type.Boss || o.Type == Obsticle.type.WaterBoss) continue;
					// A valve gets a far tap once its x is below 0; any other obstacle gets a tap
					// at its body centre only when it takes a close hit and the hero is near.
					if (o.Type == Obsticle.type.Kran ? o.transform.position.x < 0 : o.CloseHit && o.IsHeroNear)
						Play.Tap(o.Type == Obsticle.type.Kran ? o.GetPositionForAFarShot().position : body.bounds.center);
				}
			}
		}

		static void Clips(params string[] names)
		{
			foreach (string n in names) Play.Clip(n, 0.5f);
		}

		[Fact]
		public void MeteorsFallAndExplodeBigOnesLeaveCratersAndAHitOnTheLavaBossWins()
		{
			string[] clips = { "mt_fly", "mt_boom_big", "mt_boom_small" };
			Clips(clips);
			// With seed 1 no meteor exists at 0.9 s and exactly one exists at 1.1 s.
			Play.Start("PlayGround_Meteor", seed: 1);
			Play.Do("wait 0.9");
			Assert.Empty(Meteors());
			Play.Do("wait 0.2");
			Metor first = Assert.Single(Meteors());
			float y = first.transform.position.y;
			Play.Do("wait 0.3");
			// In 0.3 s the meteor must drop more than 0.2 units.
			Assert.True(first.transform.position.y < y - 0.2f);
			Play.Do("wait 1.5");
			Assert.True(Play.Printed("[audio] mt_boom_small"));
			// The first meteor is small, so only the small explosion is heard.
			Assert.False(Play.Printed("[audio] mt_boom_big"));

			// The meteor of 3 s, hit from afar while it falls: a point at once, the crash 0.5 s later.
			Play.Do("wait 0.3");
			// Exactly one meteor other than the first must exist, the one that falls at 3 s.
			Metor second = Assert.Single(Meteors(), m => m != first);
			Play.Tap(second.transform.position);
			// The far hit scores at once, before the crash.
			Assert.Equal("1", Play.Score);
			Run(0.8f);
			Assert.False(second.gameObject.activeSelf);
			Run(1.2f);
			Assert.Equal(3, Play.Lines.Count(l => l == "[audio] mt_fly"));

			// A big one leaves a crater on the moving track.
			Transform track = Play.Find("TrackGroup").transform;
			// Runs for up to 8 s, stopping at the first big explosion.
			Run(8, () => Play.Printed("[audio] mt_boom_big"));
			// The crater is parented to TrackGroup, so it moves with the track.
			Transform crater = Assert.Single(track.Cast<Transform>(), c => c.name == "Krater(Clone)");
			float x = crater.transform.position.x;
			Run(0.5f);
			// In 0.5 s the crater moves left by more than one unit, carried by the track.
			Assert.True(crater.transform.position.x < x - 1);

			// At the end of the time the meteors stop and the boss shows.
			GameObject boss = Play.Find("LavaBossObstacle");
			// Runs for up to 60 s, until the boss is shown.
			Run(60, () => boss.activeInHierarchy);
			Assert.True(boss.activeInHierarchy);
			// The count is taken here so that no more meteor flights after the boss shows can be
			// checked at the end.
			int flown = Play.Lines.Count(l => l == "[audio] mt_fly");
			Obsticle obstacle = boss.GetComponent<Obsticle>();
			Run(10, () => obstacle.IsHeroNear);
			// A second tap finds the boss dead: one victory.
			Vector3 at = Body(obstacle).bounds.center;
			Play.Tap(at);
			Play.Tap(at);
			// The win screen must appear after 3.7 s and by 4.2 s after the hit.
			Play.Do("wait 3.7");
			Assert.False(Play.Find("Winscreen").activeSelf);
			Play.Do("wait 0.5");
			Assert.True(Play.Find("Winscreen").activeSelf);
			Assert.Single(Engine.SceneObjects(), g => g.name.StartsWith("Win "));
			Assert.Equal(flown, Play.Lines.Count(l => l == "[audio] mt_fly"));
			Play.RemoveClips(clips);
			Play.NoErrors();
		}

		[Fact]
		public void OnlyABigMeteorLeavesACraterWhereItLands()
		{
			Play.Start("PlayGround_Meteor", seed: 1);
			MetorController controller = Play.Get<MetorController>("MetorController");
			// Each meteor gets its own "Sky" parent so its crater can be looked up among that
			// parent's children.
			Transform Drop(float scale, float x)
			{
				Transform sky = new GameObject("Sky").transform;
				Metor m = Object.Instantiate(controller.MeteorPrefab, new Vector3(x, -2, 0), Quaternion.identity).GetComponent<Metor>();
				m.transform.SetParent(sky);
				// For the big meteor, dropped at x 4, the crater ends up at (4, -4.23): its x, and
				// the second Init argument as its y.
				m.Init(-2, -4.23f, scale);
				m.Fall();
				return sky;
			}
			Transform small = Drop(0.5f, 0), big = Drop(1, 4);
			// By 0.8 s both meteors have landed.
			Play.Do("wait 0.8");
			Assert.Empty(small.GetComponentsInChildren<Krater>());
			Krater crater = Assert.Single(big.GetComponentsInChildren<Krater>());
			Assert.Equal(new Vector2(4, -4.23f), (Vector2)crater.transform.position);
			Play.NoErrors();
		}

		[Fact]
		public void MeteorsWaitWhileTheHeroStandsAndComeAgainWhenHeRuns()
		{
			Clips("mt_fly");
			Play.Start("PlayGround_Meteor", seed: 1);
			// The track's first crater stops him at about 3.5 s, after the meteors of 1 and 3 s.
			Play.Do("wait 10");
			Assert.Equal(PersonageHero.state.Standing, Object.FindObjectOfType<PersonageHero>().State);
			// Two meteors, those of 1 and 3 s, have flown while he stands; no third comes until he
			// moves.
			Assert.Equal(2, Play.Lines.Count(l => l == "[audio] mt_fly"));
			// Tapping the obstacle he stands at lets him run again, and within 3 s a third meteor
			// flies.
			Tap(Body(Object.FindObjectsOfType<Obsticle>().First(o => o.IsHeroNear)));
			Play.Do("wait 3");
			Assert.Equal(3, Play.Lines.Count(l => l == "[audio] mt_fly"));
			Play.RemoveClips("mt_fly");
		}

		[Fact]
		public void OnTheWaterLevelValvesAndHatchesCloseAndAHitOnTheBossWins()
		{
			Clips("wt_valve");
			Play.Start("PlayGround_Water", seed: 5);
			Play.Do("wait 2.5");
			// The leftmost valve is the first the hero meets.
			KranScript kran = Object.FindObjectsOfType<KranScript>().OrderBy(k => k.transform.position.x).First();
			Assert.True(kran.Water.isPlaying);
			int valves = Play.Lines.Count(l => l == "[audio] wt_valve");
			// The hit scores at once; within 0.6 s the water stops and one more valve sound is
			// printed.
			Play.Tap(kran.Kran.position);
			Assert.Equal("1", Play.Score);
			Play.Do("wait 0.6");
			Assert.False(kran.Water.isPlaying);
			Assert.Equal(valves + 1, Play.Lines.Count(l => l == "[audio] wt_valve"));

			// A hatch counts only while its collider is enabled and the hero is near it.
			LukScript Near() => Object.FindObjectsOfType<LukScript>().FirstOrDefault(l => l.Collider.enabled && l.GetComponent<Obsticle>().IsHeroNear);
			Run(15, () => Near() != null);
			LukScript luk = Near();
			Assert.True(luk.Water.isPlaying);
			Tap(luk.Collider);
			Assert.Equal("2", Play.Score);
			Assert.False(luk.Water.isPlaying);
			// The close hit scores, stops the water and disables the hatch's collider.
			Assert.False(luk.Collider.enabled);

			GameObject boss = Play.Find("WaterBossObstacle");
			Run(60, () => boss.activeInHierarchy);
			Obsticle obstacle = boss.GetComponent<Obsticle>();
			Run(10, () => obstacle.IsHeroNear);
			Tap(Body(obstacle));
			// As on the meteor level, the win screen shows between 3.7 and 4.2 s after the hit.
			Play.Do("wait 3.7");
			Assert.False(Play.Find("Winscreen").activeSelf);
			Play.Do("wait 0.5");
			Assert.True(Play.Find("Winscreen").activeSelf);
			Play.RemoveClips("wt_valve");
			Play.NoErrors();
		}

		[Fact]
		public void AFarHitDropsASpiderSmallOnesCrashAndABigOneLandsForACloseHit()
		{
			Clips("sp_kill", "sp_kill_big");
			Play.Start("PlayGround_Spiders", seed: 5);
			Play.Do("wait 2.5");
			// With seed 5 the leftmost spider is small.
			SpiderScr small = Object.FindObjectsOfType<SpiderScr>().OrderBy(s => s.transform.position.x).First();
			Assert.False(small.isBig);
			// A tap on the far-hit point scores at once; the rope is gone within 0.6 s, and the
			// crash sound follows within another second.
			Play.Tap(small.Farhit.transform.position);
			Assert.Equal("1", Play.Score);
			Play.Do("wait 0.6");
			Assert.False(small.Rope.activeSelf);
			Play.Do("wait 1");
			Assert.Contains("[audio] sp_kill", Play.Lines);

			SpiderScr big = Object.FindObjectsOfType<SpiderScr>().First(s => s.isBig);
			Obsticle obstacle = big.GetComponent<Obsticle>();
			// Runs until the big spider's x is below 4, then cuts its rope from afar.
			Run(12, () => big.transform.position.x < 4);
			Play.Tap(big.Farhit.transform.position);
			Play.Do("wait 0.6");
			Assert.False(big.Rope.activeSelf);
			// Once landed, the big spider takes a close hit; the test then waits for the hero to
			// come near and taps its body.
			Run(3, () => obstacle.CloseHit);
			Assert.True(obstacle.CloseHit);
			Run(5, () => obstacle.IsHeroNear);
			Tap(Body(obstacle));
			Assert.Contains("[audio] sp_kill_big", Play.Lines);
			Play.RemoveClips("sp_kill", "sp_kill_big");
			Play.NoErrors();
		}
	}
}
