using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		static readonly GD.Powers[] LevelPowers = { GD.Powers.super, GD.Powers.bat, GD.Powers.spider, GD.Powers.iron, GD.Powers.hulk };

		/// <summary>The part every level scene shares: hero, timer, score, win screen, balloons,
		/// background, weather and pause; then the threat's own part, whose obstacles the track
		/// plan carries toward the hero.</summary>
		static void Level(GD.Threat threat)
		{
			Camera cam = Build.Basics();
			Build.Add<LocationManager>(Build.Obj("LocationManager"));
			GameObject gd = Build.Obj("GD");
			Build.Add<GD>(gd, g =>
			{
				g.AllHeroes = Array.ConvertAll(LevelPowers, p => new GD.Hero { type = p, Object = LevelHero(p) });
				g.AllUIHeroes = Array.ConvertAll(LevelPowers, p => new GD.Hero { type = p, Object = LevelFigure("Win " + p, 2, 4) });
				g.AllPersonages = Array.ConvertAll((GD.Animal[])Enum.GetValues(typeof(GD.Animal)), a => new GD.Family { type = a, Object = LevelFigure("Family " + a, 5, 4) });
				g.Spark1 = Build.Particles("Spark1", gd.transform);
				g.Spark2 = Build.Particles("Spark2", gd.transform);
				g.Spark1transform = g.Spark1.transform;
				g.Spark2transform = g.Spark2.transform;
			});

			// Ground and Finish: the hero stands on the first, balloons burst on the second.
			// Ground lies behind the track (z 1), so a tap on an obstacle's base finds the obstacle.
			GameObject ground = Build.Obj("Ground", null, 0, -5.23f, 1);
			Build.Add<SpriteRenderer>(ground, r => r.sprite = Build.Sprite("Ground", 60, 2));
			ground.tag = "Ground";
			Build.Box(ground, 60, 2);
			GameObject finish = Build.Obj("Finish", null, 0, 8);
			finish.tag = "Finish";
			Build.Box(finish, 60, 1);
			Transform holder = Build.Obj("BaseHolder").transform;

			// Background: sky, clouds and three plans, the last one the track with the obstacles.
			SpriteRenderer sky = Build.SpriteObj("Sky", null, 0, 0, 30, 15);
			sky.transform.position = new Vector3(0, 0, 30);
			Light general = Build.Add<Light>(Build.Obj("GeneralLight")), front = Build.Add<Light>(Build.Obj("ForegroundLight"));
			CloudsControler clouds = Build.Add<CloudsControler>(Build.Obj("CloudsControler", null, 0, 0, 8), c =>
			{
				c.Cam = cam;
				c.ActionCamera = cam.transform;
				c.GeneralLight = general;
				c.ParentObj = c.transform;
				c.CloudPrefabs = new[] { LevelCloud("Cloud1", 5), LevelCloud("Cloud2", 3) };
				c.CloudsCount = 5;
				c.min_velocity = 0.5f;
				c.max_velocity = 1.5f;
			});
			GameObject back = Build.Obj("ParalaxBackground");
			ParalaxPlanDecorated track = null;
			Build.Add<ParalaxBackground>(back, b =>
			{
				b.Cam = cam;
				b.ActionCamT = cam.transform;
				b.Sky = sky;
				b.Clouds = clouds;
				track = LevelPlan<ParalaxPlanDecorated>("Track", back.transform, 0, 1, 2);
				b.Paralaxers = new ParalaxPlan[] { LevelPlan<ParalaxPlan>("Far", back.transform, 10, 0.25f, 8), LevelPlan<ParalaxPlan>("Mid", back.transform, 5, 0.5f, 5), track };
			});
			// Decoration slots under a panel (panels are 43 apart: 20 wide + Overlap 15, then 8): x at
			// most 12, so a panel's obstacles are off screen when it wraps; y on the ground line. The
			// first panels take sprite 0's single far slot, which leaves the hero time to arrive.
			const float G = -4.23f;
			track.Decor = true;
			track.BackgroundDecPos = new List<ParalaxPlanDecorated.BackDecorPos>
			{
				new ParalaxPlanDecorated.BackDecorPos(new[] { new Vector2(12, G) }),
				new ParalaxPlanDecorated.BackDecorPos(new[] { new Vector2(3, G), new Vector2(12, G) }),
				new ParalaxPlanDecorated.BackDecorPos(new[] { new Vector2(8, G) }),
			};
			track.DecPrefabFixed = new ParalaxPlanDecorated.BackDecorFixed[0];
			track.DecFixedChance = 0;
			track.emptyDecorationChance = 0.2f;

			// Weather: sun, moon, stars, rain, snow, fog, thunder, over the sky and the clouds.
			GameObject weather = Build.Obj("WeatherController", null, 0, 1, 20);
			Build.Add<WeatherController>(weather, w =>
			{
				w.Cam = cam;
				w.Sky = sky;
				w.GeneralLight = general;
				w.ForegroundLight = front;
				w.Sun_obj = Build.SpriteObj("Sun", weather.transform, 0, 0, 2, 2).transform;
				w.Moon_obj = Build.SpriteObj("Moon", weather.transform, 0, 0, 1.5f, 1.5f).transform;
				w.Stars_particle = Build.Particles("Stars", weather.transform, 1, true);
				w.LightRainParticle = Build.Particles("LightRain", weather.transform, 1, true);
				w.HeavyRainParticle = Build.Particles("HeavyRain", weather.transform, 1, true);
				w.FogParticle = Build.Particles("Fog", weather.transform, 1, true);
				w.SnowParticle = Build.Particles("Snow", weather.transform, 1, true);
				w.ThunderCtr = Build.Add<ThunderController>(Build.Obj("ThunderController"), t =>
				{
					t.Flash = Build.SpriteObj("Flash", t.transform, 0, 0, 30, 15);
					t.Flash.color = Color.clear;
				});
				w.CloudsCtr = clouds;
				w.max_height = 4;
				w.Transition_time = 0.5f;
				w.WeatherChangePeriod = 3;
			});

			// The level's UI: timer, score, pause button, win screen.
			Transform canvas = Build.Ui("Canvas").transform;
			Image timer = Build.Add<Image>(Build.Ui("Timer", canvas, -500, 300));
			Text score = Build.Label("ScoreTxt", canvas, "0");
			Build.Add<ScoreEfect>(score.gameObject);
			Build.Add<Animator>(score.gameObject, a =>
			{
				a.AddState("Idle");
				a.AddState("Punch", 0.3f);
				a.AddTransition("Any", "Punch", "Punch");
				a.AddTransition("Punch", "Idle", atEnd: true);
			});
			PauseSlider slider = null;
			GameObject pause = Build.Button("PauseButton", canvas, () => slider.ShowMenu()).gameObject;
			GameObject win = Build.Ui("Winscreen", canvas);
			win.SetActive(false);
			Text scoreWin = Build.Label("ScoreTxtWin", win.transform, "0");
			// Restart's own target is this level; GoToScene swaps in the stored threat's level.
			LevelGoTo("Restart", win.transform, threat == GD.Threat.fire ? FenveFen.Scenes.PlayGround_Meteor : threat == GD.Threat.water ? FenveFen.Scenes.PlayGround_Water : FenveFen.Scenes.PlayGround_Spiders).tag = "Restart";
			LevelGoTo("Menu", win.transform, FenveFen.Scenes.Intro);
			GameObject ballons = Build.Ui("Ballons", canvas);
			ballons.SetActive(false);
			Text popped = Build.Label("PoppedCount", ballons.transform, "");
			UIController ui = Build.Add<UIController>(Build.Obj("UIController"), u =>
			{
				u.ScoreTxt = score;
				u.ScoreTxtWin = scoreWin;
				u.Winscreen = win;
				u.Ballons = ballons;
				// Ground goes with the win screen too: the balloons rise from below it (Unity's layer
				// collision matrix keeps them apart; the stand-in has none).
				u.PlaygroundObjects = new[] { pause, timer.gameObject, score.gameObject, ground };
				u.Fade = Build.SpriteObj("Fade", u.transform, 0, 0, 30, 15);
				u.Fade.color = Color.clear;
			});

			// Pause: the slider with its fade and menu button, toggled by the button or Escape.
			GameObject sliderObj = Build.Ui("PauseSlider", canvas);
			slider = Build.Add<PauseSlider>(sliderObj, s =>
			{
				GameObject fade = Build.Ui("PauseFade", sliderObj.transform);
				s.Fade = Build.Add<Image>(fade, i => { i.color = new Color(0, 0, 0, 0.5f); i.enabled = false; });
				s.FadeColl = Build.Add<BoxCollider>(fade, c => { c.size = new Vector3(30, 15, 1); c.enabled = false; });
				s.Slider = (RectTransform)Build.Ui("Slider", sliderObj.transform).transform;
			});
			GameObject menu = LevelGoTo("MenuButton", slider.Slider, FenveFen.Scenes.Intro);
			MenuTimeFix fix = Build.Add<MenuTimeFix>(menu);
			menu.GetComponent<Button>().onClick.AddListener(fix.FixTime);
			Build.Add<PauseManager>(Build.Obj("PauseManager"));

			// Win balloons: a pool of rising balloons, popped by tap or at the Finish line. The
			// controller stays active outside the Ballons group the win screen shows: its burst
			// answers LevelWon, which comes before ShowWinScreen activates that group.
			Build.Add<BalloonController>(Build.Obj("Balloons"), c =>
			{
				c.BalloonPrefabs = new[] { LevelBalloon("BalloonRed"), LevelBalloon("BalloonBlue"), LevelBalloon("BalloonGreen") };
				c.PoofParticles = new[] { Build.Particles("Poof1", c.transform), Build.Particles("Poof2", c.transform), Build.Particles("Poof3", c.transform) };
				c.poppedCountLabel = popped;
				c.Balloons = new Transform[0];
			});

			PlaygroundController playground = Build.Add<PlaygroundController>(Build.Obj("PlaygroundController"), p =>
			{
				p.ParalaxBack = back.GetComponent<ParalaxBackground>();
				p.MainCam = cam;
				p.UIManager = ui;
				p.Timer = timer;
			});

			LevelParts parts = new LevelParts { Cam = cam, Playground = playground, Track = track, TrackGroup = track.BackgroundGroup, BaseHolder = holder, GroundY = G, Ground = ground.transform };
			GameObject[] obstacles = threat == GD.Threat.fire ? Meteor(parts) : threat == GD.Threat.water ? Water(parts) : Spiders(parts);
			track.DecPrefab = obstacles ?? new GameObject[0];
			track.DecWeights = Array.ConvertAll(track.DecPrefab, o => 1f);
			if (track.DecPrefab.Length == 0) track.emptyDecorationChance = 1;
			Build.Localization();
		}

		/// <summary>A hero as its prefab holds him: on Ignore Raycast, body and near-mark sensor,
		/// a falling body, the animator states whose events drive him, and his weapons.</summary>
		static GameObject LevelHero(GD.Powers power)
		{
			GameObject h = Build.Prefab("Hero " + power);
			h.layer = 2;
			Build.Add<SpriteRenderer>(h, r => r.sprite = Build.Sprite("Hero " + power, 1.5f, 3));
			Build.Add<Animator>(h, a =>
			{
				a.AddState("Run", 0, "SetMoovingState");
				a.AddState("Stand", 0, "SetIdleState");
				a.AddState("Hit", 0.5f, "Check4ObjectsAhead");
				a.AddState("FarHit", 0.4f);
				a.AddState("Fall", 1);
				a.AddTransition("Any", "Hit", "Hit");
				a.AddTransition("Any", "FarHit", "FarHit");
				a.AddTransition("Any", "Fall", "Fall");
				a.AddTransition("Run", "Stand", null, "isStanding", true);
				a.AddTransition("Stand", "Run", null, "isStanding", false);
				foreach (string s in new[] { "Hit", "FarHit" })
				{
					a.AddTransition(s, "Stand", null, "isStanding", true, true);
					a.AddTransition(s, "Run", null, "isStanding", false, true);
				}
				// He gets up through Stand, whose SetIdleState ends Falling (SetMoovingState never
				// does), then runs on if nothing is ahead: a meteor or small spider that hit him is
				// gone by the time Fall checks.
				a.AddTransition("Fall", "Stand", atEnd: true);
			});
			Build.Box(h, 1.5f, 3, false, 0, 1.5f);
			Build.Box(h, 4, 6, true, 2.5f, 3);
			Build.Add<Rigidbody2D>(h);
			GameObject weapon = Build.Obj("ParticleWeapon", h.transform, 0.8f, 2);
			Build.Add<LineRenderer>(weapon, l => l.enabled = false);
			ParticleWeapon pw = Build.Add<ParticleWeapon>(weapon, w => w.Particles = Build.Particles("WeaponParticles", weapon.transform));
			GameObject laser = Build.Obj("LaserGun", h.transform, 0.8f, 2);
			Build.Add<LineRenderer>(laser);
			LaserGun gun = Build.Add<LaserGun>(laser, l => l.drawspeed = 1);
			laser.SetActive(false);
			ParticleSystem close = Build.Particles("CloseShotParticles", h.transform, 0.5f, false, 1, 1.5f);
			Build.Add<PersonageHero>(h, p =>
			{
				p.LayerMask = Physics2D.DefaultRaycastLayers;
				p.FarHitDuration = 0.5f;
				p.Type = Enum.Parse<PersonageHero.HeroType>(power.ToString());
				p.HeroParticleWeapons = pw;
				p.Laser = gun;
				p.CloseShotParticles = close;
			});
			return h;
		}

		static GameObject LevelFigure(string name, float width, float height)
		{
			GameObject g = Build.Prefab(name);
			Build.Add<SpriteRenderer>(g, r => r.sprite = Build.Sprite(name, width, height));
			return g;
		}

		static GameObject LevelCloud(string name, float width)
		{
			GameObject g = LevelFigure(name, width, width / 2);
			Build.Add<Rigidbody2D>(g, r => r.gravityScale = 0);
			Build.Add<CloudLevitateScr>(g);
			return g;
		}

		static GameObject LevelBalloon(string name)
		{
			GameObject g = LevelFigure(name, 1.2f, 1.6f);
			Build.Box(g, 1.2f, 1.6f);
			Build.Add<ParticleEmitter>(g);
			Rigidbody2D rb = Build.Add<Rigidbody2D>(g, r => r.gravityScale = -0.6f);
			Build.Add<BalloonCenter>(g, b => { b._rigidbody = rb; b.Center = Build.Obj("Center", g.transform, 0, -0.3f).transform; });
			return g;
		}

		/// <summary>A plan of three panels with placeholder sprites, under a group of its own.</summary>
		static T LevelPlan<T>(string name, Transform parent, float z, float paralax, float height) where T : ParalaxPlan
		{
			GameObject g = Build.Obj(name, parent);
			Transform group = Build.Obj(name + "Group", g.transform, 0, 0, z).transform;
			return Build.Add<T>(g, p =>
			{
				p.BackgroundGroup = group;
				p.secondPlanParalax = paralax;
				p.Sprites = new[] { Build.Sprite(name + " A", 20, height), Build.Sprite(name + " B", 20, height), Build.Sprite(name + " C", 20, height) };
				p.BacksSR = new SpriteRenderer[3];
				p.BacksT = new Transform[3];
				for (int i = 0; i < 3; i++)
				{
					p.BacksSR[i] = Build.Add<SpriteRenderer>(Build.Obj(name + i, group), r => r.sprite = p.Sprites[0]);
					p.BacksT[i] = p.BacksSR[i].transform;
				}
			});
		}

		/// <summary>A button whose click loads its target scene, as GoToSceneButton.GoToScene.</summary>
		static GameObject LevelGoTo(string name, Transform parent, FenveFen.Scenes target)
		{
			GoToSceneButton go = null;
			GameObject b = Build.Button(name, parent, () => go.GoToScene()).gameObject;
			go = Build.Add<GoToSceneButton>(b, s => s.target = target);
			return b;
		}
	}
}
