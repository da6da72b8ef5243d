/*
 * Drives the intro scene through Play with clicks, toggles, key presses and waits, and checks
 * settings, language, quit and mission behaviour. Play.Start wipes the saved prefs unless
 * keepSettings is true, so a second Start with keepSettings: true stands for a restart that must
 * find what the first run saved. Tests that add a handler to a static event remove it once they
 * have what they need, and tests that switch the language set English back, since the engine's
 * statics outlive each test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class SettingsTests
	{
		[Fact]
		public void StartUpMakesTheAudioPoolFromSettingsAndReadsTheStrings()
		{
			Play.Start();
			// The first Start has just wiped the prefs, so this count is the only saved setting
			// the restarted intro reads.
			PlayerPrefs.SetInt("StreamsCount", 3);
			Play.Start(keepSettings: true);
			AudioSource[] pool = Play.Get<Initialiser>("Initialiser").GetComponents<AudioSource>();
			// Three pooled sources and the intro's music source.
			Assert.Equal(4, pool.Length);
			Assert.True(LocalizationManager.is_ready);
			Assert.Equal("Do you want to quit the game?", LocalizationManager.Instance.GetString("quit_question"));
		}

		[Fact]
		public void LocalizationFallsBackToEnglishAndSkipsBracketedAndBlankKeys()
		{
			Play.Start();
			LocalizationManager m = new GameObject("Strings").AddComponent<LocalizationManager>();
			// The header names the columns; "[Menu]" is bracketed, the third row has a blank key,
			// and "only" has a quoted English cell holding a comma and no French cell. So in
			// French, "only" falls back to "Only, English", and the skipped and missing keys all
			// give "####".
			m.strings = new TextAsset("Keys,English,French\n[Menu],x,y\n,blank,vide\nhello,Hello,Bonjour\nonly,\"Only, English\"\n");
			m.Init();
			Languages.SetLanguage(Languages.Language.fr);
			Assert.Equal("Bonjour", m.GetString("hello"));
			Assert.Equal("Only, English", m.GetString("only"));
			Assert.Equal("####", m.GetString("[Menu]"));
			Assert.Equal("####", m.GetString(""));
			Assert.Equal("####", m.GetString("missing"));
			Languages.SetLanguage(Languages.Language.en);
			Assert.Equal("Hello", m.GetString("hello"));
		}

		[Fact]
		public void MusicOffMutesAtOnceAndStaysOffAfterARestart()
		{
			// The silent clip is written before Start so the intro's music source has a clip of
			// this name to find; it is deleted at the end so later starts lack it.
			Play.Clip("Loop 4 song", 2);
			Play.Start();
			AudioSource music = Play.Get<Initialiser>("Initialiser").GetComponents<AudioSource>().First(s => s.clip != null && s.clip.name == "Loop 4 song");
			Assert.False(music.mute);
			Play.Do("toggle Music on");
			Assert.True(music.mute);
			// The restart keeps prefs, so music must still be off and its toggle must show it,
			// while the sounds setting stays on.
			Play.Start(keepSettings: true);
			Assert.False(GameSettings.IsMusicEnabled());
			Assert.True(Play.Get<Toggle>("Music").isOn);
			Assert.True(GameSettings.IsSoundsEnabled());
			Play.RemoveClips("Loop 4 song");
		}

		[Fact]
		public void VibroOffStopsTheClickVibration()
		{
			Play.Start();
			Play.Click("Settings");
			Assert.True(Play.Printed("[vibrate]"));
			Play.Do("toggle Vibro on");
			// Without this clear, the first click's "[vibrate]" would still be in Lines and the
			// check below could not fail.
			Play.Lines.Clear();
			Play.Click("Settings");
			Assert.False(Play.Printed("[vibrate]"));
		}

		[Fact]
		public void SettingsPanelOpensAndABlockerClickClosesIt()
		{
			Play.Start();
			// Starting at null means a missing notification makes Assert.True(locked) fail rather
			// than pass on a default.
			bool? locked = null;
			CanvasBlocker.Callback told = l => locked = l;
			CanvasBlocker.OnCanvasLocked += told;
			Transform panel = Play.Find("SettingsPanel").transform;
			Assert.Equal(Vector3.zero, panel.localScale);
			Play.Click("Settings");
			// The wait lets the panel grow from zero scale to one before its scale is read.
			Play.Do("wait 0.3");
			Assert.Equal(Vector3.one, panel.localScale);
			Assert.True(Play.Find("Blocker").activeSelf);
			Assert.True(locked);
			Play.Click("Blocker");
			Play.Do("wait 0.3");
			CanvasBlocker.OnCanvasLocked -= told;
			Assert.Equal(Vector3.zero, panel.localScale);
			Assert.False(Play.Find("Blocker").activeSelf);
			Assert.False(locked);
		}

		[Fact]
		public void FrenchChangesTheFlagAndTheTextsShownNext()
		{
			Play.Start();
			int changes = 0;
			Languages.LangCallback count = l => changes++;
			Languages.OnLangChange += count;
			Play.Do("toggle Lang_fr on");
			Languages.OnLangChange -= count;
			// One toggle must raise exactly one language change.
			Assert.Equal(1, changes);
			Assert.Equal("French", Languages.Instance.GetLanguageName());
			Assert.Equal("fr", Play.Get<Image>("LangButton").sprite.name);
			// Escape opens the quit menu, whose question is then read in French.
			Play.Do("key Escape", "wait 0.5");
			Assert.Equal("Tu veux quitter le jeu ?", Play.Get<Text>("QuitQuestion").text);
			// A restart as the program does it: InitScene first, then the Intro.
			Play.Start("InitScene", keepSettings: true);
			// Only the Intro scene loaded after InitScene shows the play button, whose text must
			// follow the saved French setting.
			Play.Do("scene Intro");
			Assert.Equal(Languages.Language.fr, Languages.GetLanguage());
			Assert.Equal("Jouer", Play.Get<Text>("PlayText").text);
			// English is set back so later tests read English strings.
			Languages.SetLanguage(Languages.Language.en);
		}

		[Fact]
		public void EscapeShowsTheQuitMenuCancelHidesItOkQuits()
		{
			Play.Start();
			Play.Do("key Escape", "wait 0.5");
			Assert.True(Play.Find("BackPanel").activeSelf);
			Assert.True(Play.Get<GraphicRaycaster>("QuitMenu").enabled);
			Play.Click("QuitCancel");
			Play.Do("wait 0.5");
			Assert.False(Play.Find("BackPanel").activeSelf);
			Play.Do("key Escape", "wait 0.5");
			Play.Click("QuitOk");
			// QuitOk sets the engine's quit request rather than ending the test process.
			Assert.True(Engine.QuitRequested);
		}

		[Fact]
		public void MissionButtonReloadsTheIntroStraightIntoTheAlarm()
		{
			Play.Start();
			Assert.True(Play.Find("Canva").activeSelf);
			Play.Click("Mission");
			Play.Do("wait 0.1");
			Assert.True(Play.Printed("[scene] Intro"));
			Assert.False(Play.Find("Canva").activeSelf);
			// The reload leaves Canva hidden and IntroSkipButtons false, which is how the intro
			// goes straight to the alarm.
			Assert.Equal(false, BufferManager.GetVar(BufferManager.Vars.IntroSkipButtons));
		}
	}
}
