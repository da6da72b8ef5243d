using UnityEngine;

namespace Example
{
	/// <summary>
	/// Each threat's own part of a level: its controllers and boss in the scene, and the obstacle
	/// prefabs the track plan places as decorations. Obstacle prefabs have their pivot at the base,
	/// so their colliders start at y 0; the body collider comes first (Krater, Kran, Luk and the
	/// bosses disable the first Collider2D), then the near-mark trigger with the same left edge.
	/// </summary>
	public static partial class Scenes
	{
		/// <summary>The body (solid, or a trigger that Open makes solid) and the near-mark trigger:
		/// both start at the body's left edge and y 0; the mark reaches further right and up.</summary>
		static BoxCollider2D ThreatBody(GameObject g, float width, float height, float markWidth, float markHeight, bool trigger = false)
		{
			BoxCollider2D body = Build.Box(g, width, height, trigger, 0, height / 2);
			Build.Box(g, markWidth, markHeight, true, markWidth / 2 - width / 2, markHeight / 2);
			return body;
		}

		/// <summary>A boss's hidden obstacle: a child standing on the boss's base, shown at BossTime.</summary>
		static GameObject ThreatBossPart(string name, Transform boss, Obsticle.type type, string tag, float width, float height)
		{
			GameObject o = Build.SpriteObj(name, boss, 0, height / 2, width, height).gameObject;
			o.tag = tag;
			Build.Box(o, width, height);
			Build.Box(o, width + 1, height + 1.5f, true, 0.5f, 0.75f);
			Build.Add<Obsticle>(o, x => x.Type = type);
			o.SetActive(false);
			return o;
		}

		/// <summary>Meteors from MetorController (big ones leave craters), the lava boss; craters on the track.</summary>
		static GameObject[] Meteor(LevelParts parts)
		{
			GameObject meteor = Build.Prefab("Metor");
			meteor.tag = "Meteor";
			// Big ones keep this slower fall; Init gives small ones gravityScale 1.
			Build.Add<Rigidbody2D>(meteor, r => { r.isKinematic = true; r.gravityScale = 0.6f; });
			Build.Add<Metor>(meteor, m =>
			{
				m.MeteorSprite = Build.Add<SpriteRenderer>(meteor, r => r.sprite = Build.Sprite("meteor", 1.6f, 1.6f));
				m.Coll = Build.Box(meteor, 1.4f, 1.4f);
			});
			Build.Add<Obsticle>(meteor, o => o.Type = Obsticle.type.Meteor);

			GameObject crater = Build.Prefab("Krater");
			crater.tag = "Krater";
			Build.Add<SpriteRenderer>(crater, r => r.sprite = Build.Sprite("krater", 2.4f, 1.2f));
			ThreatBody(crater, 2.2f, 1.4f, 3, 3);
			Build.Add<Obsticle>(crater, o => o.Type = Obsticle.type.Krater);
			Build.Add<Krater>(crater);
			Build.SpriteObj("krater_kick", crater.transform, 0, 0.7f, 2, 2).gameObject.SetActive(false);
			Build.Obj("KraterCenter", crater.transform, 0, 0.7f);

			GameObject boss = Build.SpriteObj("LavaBoss", null, 14, parts.GroundY, 4, 5).gameObject;
			Build.Add<Animator>(boss);
			GameObject lava = ThreatBossPart("LavaBossObstacle", boss.transform, Obsticle.type.Boss, "Krater", 3, 4);
			Build.SpriteObj("krater_kick", lava.transform, 0, 0, 3, 3).gameObject.SetActive(false);
			Build.Add<Krater>(lava);
			Boss lavaBoss = Build.Add<Boss>(boss, b => { b.BossTr = boss.transform; b.base_holder = parts.BaseHolder; b.paralax_holder = parts.TrackGroup; });

			GameObject controller = Build.Obj("MetorController");
			Build.Add<MetorController>(controller, c =>
			{
				c.MeteorPrefab = meteor;
				c.CraterPrefab = crater;
				c.ParentMeteor = parts.TrackGroup;
				c.GroundPos = Build.Obj("GroundPos", controller.transform, 0, parts.GroundY).transform;
				// Below the Finish line (y 7.5), which would crash a meteor at once; from x 11 a big
				// one lands about 2 units right of the centre and its crater has a second to come.
				c.MeteorSpawnPosition = Build.Obj("MeteorSpawn", controller.transform, 11, 6.5f).transform;
				c.LavaBoss = lavaBoss;
				c.ExplosionPool = new GameObject[3];
				for (int i = 0; i < 3; i++)
				{
					c.ExplosionPool[i] = Build.SpriteObj("Explosion", controller.transform, 0, 0, 2, 2).gameObject;
					c.ExplosionPool[i].SetActive(false);
				}
			});
			parts.Playground.boss_here = true;
			return new[] { crater };
		}

		/// <summary>Valves (far hit) and hatches (close hit) on the track, the water boss.</summary>
		static GameObject[] Water(LevelParts parts)
		{
			GameObject kran = Build.Prefab("Kran");
			kran.tag = "Kran";
			Build.Add<SpriteRenderer>(kran, r => r.sprite = Build.Sprite("kran", 1.4f, 3.2f));
			BoxCollider2D kranBody = ThreatBody(kran, 1.4f, 3.2f, 3, 4.5f, true);
			Build.Add<Obsticle>(kran, o => o.Type = Obsticle.type.Kran);
			Build.Add<KranScript>(kran, k =>
			{
				k.Collider = kranBody;
				k.Kran = Build.SpriteObj("KranValve", kran.transform, 0, 2.8f, 1, 0.3f).transform;
				k.Water = Build.Particles("KranWater", kran.transform, 1, true, 0.9f, 2.8f);
				k.Source = Build.Add<AudioSource>(kran);
			});

			GameObject luk = Build.Prefab("Luk");
			luk.tag = "Luk";
			BoxCollider2D lukBody = ThreatBody(luk, 2, 3, 3, 4.5f);
			Build.Add<Obsticle>(luk, o => o.Type = Obsticle.type.Luk);
			Build.Add<LukScript>(luk, l =>
			{
				l.Collider = lukBody;
				l.Krushka = Build.SpriteObj("LukLid", luk.transform, 0, 0.15f, 2.4f, 0.3f).transform;
				l.Water = Build.Particles("LukWater", luk.transform, 1, true, 0, 1.5f);
				l.Source = Build.Add<AudioSource>(luk);
			});

			// Tagged Luk: it cannot be hit down but it does hit, so running into it is a fall.
			GameObject boss = Build.SpriteObj("WaterBoss", null, 9, parts.GroundY, 4, 5).gameObject;
			Build.Add<Animator>(boss);
			ThreatBossPart("WaterBossObstacle", boss.transform, Obsticle.type.WaterBoss, "Luk", 3, 4);
			Build.Add<WaterBoss>(boss, b => { b.base_holder = parts.BaseHolder; b.paralax_holder = parts.TrackGroup; });
			parts.Playground.boss_here = true;
			return new[] { kran, luk };
		}

		/// <summary>A spider on its rope, its body about height units above its base. Its colliders
		/// sit on the root (the hero looks for Obsticle on the collider's object): ColliderFall, the
		/// hanging body, is wider than ColliderSit so the hero's near mark reaches it first.</summary>
		static GameObject ThreatSpider(string name, float scale, float height)
		{
			GameObject s = Build.Prefab(name);
			s.tag = "Spider";
			s.transform.localScale = Vector3.one * scale;
			float y = height / scale;
			// Fall's impulse of 100 pushes it 4 units/s right; drag lets the track bring it back.
			Build.Add<Rigidbody2D>(s, r => { r.isKinematic = true; r.mass = 25; r.drag = 1; });
			Build.Add<Animator>(s);
			Build.Add<Obsticle>(s, o => o.Type = Obsticle.type.Spider);
			Build.Add<SpiderScr>(s, x =>
			{
				x.RBSpider = s.GetComponent<Rigidbody2D>();
				x.ColliderFall = Build.Box(s, 1.8f, 1.4f, false, 0, y);
				x.ColliderSit = Build.Box(s, 1.2f, 1.2f, false, 0, y);
				x.Farhit = Build.SpriteObj(name + "Hit", s.transform, 0, y, 1.6f, 1.2f).gameObject;
				x.Rope = Build.SpriteObj("Rope", s.transform, 0, y + 4.6f, 0.1f, 8).gameObject;
			});
			return s;
		}

		/// <summary>Small and big spiders hanging over the track, above the hero's head and inside his near mark.</summary>
		static GameObject[] Spiders(LevelParts parts)
		{
			return new[] { ThreatSpider("SpiderSmall", 0.5f, 3.8f), ThreatSpider("SpiderBig", 1, 4.2f) };
		}
	}
}
