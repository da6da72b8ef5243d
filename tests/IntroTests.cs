/*
 * Tests of the intro scene: the Play button with its click, vibration and threat message, a tap on
 * a costume or a timed random pick of the hero, and the load of the level that belongs to the
 * chosen threat.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class IntroTests
	{
		/// <summary>
		/// Any threat other than fire or water is taken as the spider threat, for both the message
		/// object and the level.
		/// </summary>
		static string Message(GD.Threat t) => t == GD.Threat.fire ? "MeteorMess" : t == GD.Threat.water ? "WaterMess" : "SpiderMess";
		static string Level(GD.Threat t) => t == GD.Threat.fire ? "PlayGround_Meteor" : t == GD.Threat.water ? "PlayGround_Water" : "PlayGround_Spiders";

		[Fact]
		public void PlayButtonRunsTheAlarmAndATapOnACostumePicksThatHero()
		{
			Play.Clip("message", 1);
			Play.Clip("Button - Click", 0.1f);
			Play.Start();
			Play.Click("Play");
			Assert.True(Play.Printed("[audio] Button - Click"));
			Assert.True(Play.Printed("[vibrate]"));
			// The threat is read after Play is pressed, so that it names the message and the level
			// this run will show.
			GD.Threat threat = (GD.Threat)BufferManager.GetVar(BufferManager.Vars.ThreatType);
			Play.Do("wait 3");
			Assert.True(Play.Printed("[audio] message"));
			Assert.True(Play.Find(Message(threat)).activeInHierarchy);
			Play.Do("wait 6");
			Assert.False(Play.Find(Message(threat)).activeInHierarchy);

			Play.Do("tapobj Costume_bat");
			Assert.True(Play.Find("Hero_bat").activeSelf);
			Assert.Equal(GD.Powers.bat, (GD.Powers)BufferManager.GetVar(BufferManager.Vars.PersonageType));
			// The level loads between 4.9 s and 5.2 s after the tap on the costume.
			Play.Do("wait 4.9");
			Assert.Equal("Intro", Engine.ActiveScene);
			Play.Do("wait 0.3");
			Assert.Equal(Level(threat), Engine.ActiveScene);
			Play.RemoveClips("message", "Button - Click");
			Play.NoErrors();
		}

		[Fact]
		public void WithoutATapARandomHeroIsPickedAfterTwentyFiveSeconds()
		{
			Play.Start();
			// The hero choice is cleared first, so that the random pick can be seen to arrive.
			BufferManager.SetVar(BufferManager.Vars.PersonageType, null);
			Play.Click("Play");
			// The pick is asserted to land between 30 s and 31.5 s after Play is pressed.
			Play.Do("wait 30");
			Assert.Null(BufferManager.GetVar(BufferManager.Vars.PersonageType));
			Play.Do("wait 1.5");
			Assert.NotNull(BufferManager.GetVar(BufferManager.Vars.PersonageType));
			Assert.Equal("Intro", Engine.ActiveScene);
			Play.Do("wait 5");
			Assert.StartsWith("PlayGround_", Engine.ActiveScene);
		}

		[Fact]
		public void ThreatNeverRepeatsTheLastOne()
		{
			Play.Start();
			object last = BufferManager.GetVar(BufferManager.Vars.ThreatType);
			for (int i = 0; i < 6; i++)
			{
				// Each reload of Intro draws a threat, which must differ from the one drawn before
				// it, over six reloads.
				Play.Do("scene Intro", "wait 0.1");
				object now = BufferManager.GetVar(BufferManager.Vars.ThreatType);
				Assert.NotEqual(last, now);
				last = now;
			}
		}
	}
}
