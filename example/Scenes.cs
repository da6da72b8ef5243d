using UnityEngine;

namespace Example
{
	/// <summary>
	/// The scene builders the host registers: each makes in code what the Unity scene of that
	/// name holds. The levels share Level(); each threat adds its own part.
	/// </summary>
	public static partial class Scenes
	{
		public static void Register()
		{
			Engine.RegisterScene("InitScene", () => { Build.Basics(); Build.Localization(); });
			Engine.RegisterScene("Intro", Intro);
			Engine.RegisterScene("Push", Push);
			Engine.RegisterScene("PlayGround_Meteor", () => Level(GD.Threat.fire));
			Engine.RegisterScene("PlayGround_Water", () => Level(GD.Threat.water));
			Engine.RegisterScene("PlayGround_Spiders", () => Level(GD.Threat.spider));
		}
	}

	/// <summary>What the shared level part hands to the part of each threat.</summary>
	public class LevelParts
	{
		public Camera Cam;
		public PlaygroundController Playground;
		/// <summary>The plan whose panels carry the obstacles toward the hero.</summary>
		public ParalaxPlanDecorated Track;
		/// <summary>The moving group of that plan: what is parented here travels with the level.</summary>
		public Transform TrackGroup;
		/// <summary>A holder that stays put (a boss waits here until BossTime).</summary>
		public Transform BaseHolder;
		/// <summary>The top of the Ground collider, where the hero's feet are.</summary>
		public float GroundY = -4.23f;
		public Transform Ground;
	}
}
