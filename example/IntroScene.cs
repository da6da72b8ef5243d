using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		static readonly GD.Powers[] IntroPowers = { GD.Powers.super, GD.Powers.bat, GD.Powers.spider, GD.Powers.iron, GD.Powers.hulk };

		/// <summary>The intro: threat alarm, hero choice by costume, settings, languages, quit
		/// menu, ads and more games. The buttons play the click sound before their own action.</summary>
		static void Intro()
		{
			Build.Basics();
			Build.Add<GD>(Build.Obj("GD"), g =>
			{
				g.Spark1 = Build.Particles("Spark1", g.transform);
				g.Spark2 = Build.Particles("Spark2", g.transform);
				g.Spark1transform = g.Spark1.transform;
				g.Spark2transform = g.Spark2.transform;
				g.AllPersonages = new GD.Family[0];
				g.AllHeroes = g.AllUIHeroes = new GD.Hero[0];
			});

			// The mission: background, the hippo, five costumes to tap, the heroes they call.
			GameObject intro = Build.Obj("IntroController");
			Animator background = Build.Add<Animator>(Build.SpriteObj("Background", null, 0, 0, 23, 13).gameObject, a => a.enabled = false);
			background.transform.localPosition = new Vector3(0, 0, 5);
			GameObject hippo = Build.SpriteObj("HippaMenuPersonage", null, 0, -1, 3, 4).gameObject;
			BoxCollider[] costumes = new BoxCollider[IntroPowers.Length];
			GD.Hero[] heroes = new GD.Hero[IntroPowers.Length];
			for (int i = 0; i < IntroPowers.Length; i++)
			{
				GD.Powers p = IntroPowers[i];
				GameObject c = Build.SpriteObj("Costume_" + p, null, -8 + 4 * i, -3.5f, 2, 3).gameObject;
				costumes[i] = Build.Add<BoxCollider>(c, b => { b.size = new Vector3(2, 3, 1); b.enabled = false; });
				Build.Add<CostumeScr>(c, s => s.HeroType = p);
				GameObject h = Build.SpriteObj("Hero_" + p, null, 0, 1, 3, 4).gameObject;
				Build.Add<Animator>(h);
				h.SetActive(false);
				heroes[i] = new GD.Hero { type = p, Object = h };
			}
			ParticleSystem shine = Build.Particles("Shine", null, 2, true, 0, 1);
			shine.gameObject.SetActive(false);

			// The incoming message: an envelope that blinks, then a cloud carrying the threat.
			GameObject message = Build.Obj("Message", null, 6, 2);
			GameObject cloud = Build.SpriteObj("Cloud", message.transform, 0, 0, 4, 3).gameObject;
			Build.Add<MessageReciver>(message, m =>
			{
				m.Back = Build.SpriteObj("MessageBack", message.transform, 0, 0, 3, 2);
				m.Back.color = Color.clear;
				m.Message = Build.SpriteObj("MessageIcon", message.transform, 0, 0, 1.5f, 1);
				m.Cloud = cloud.transform;
			});
			GameObject[] mess = new[] { "WaterMess", "MeteorMess", "SpiderMess" }.Select(n => Build.SpriteObj(n, cloud.transform, 0, 0, 3, 2).gameObject).ToArray();
			foreach (GameObject m in mess) m.SetActive(false);

			// The UI: the start menu (Canva) hides when the mission starts.
			Transform ui = Build.Ui("UI").transform;
			GameObject canva = Build.Ui("Canva", ui);
			IntroController controller = null;
			IntroButton("Play", canva.transform, 0, 2, () => controller.StartGameMessage(), "Play", "play");
			// Menu_btn goes back to the menu; Mission (tagged) replays the intro straight into the alarm.
			GameObject menu = IntroGoTo("Menu_btn", ui, -10, 5.5f);
			menu.SetActive(false);
			IntroGoTo("Mission", ui, -10, 4).tag = "Mission";
			controller = Build.Add<IntroController>(intro, c =>
			{
				c.Canva = canva;
				c.Menu_btn = menu;
				c.HippaMenuPersonage = hippo;
				c.Costumes = costumes;
				c.CostumesTr = costumes.Select(b => b.transform).ToArray();
				c.Background = background;
				c.Heroes = heroes;
				c.WaterMess = mess[0];
				c.MeteorMess = mess[1];
				c.SpiderMess = mess[2];
				c.Shine = shine;
			});

			// Settings: the button holds the panel's component; the blocker behind the panel closes it.
			CanvasBlocker block = null;
			GameObject blocker = IntroButton("Blocker", ui, 0, 0, () => block.Action(null), sound: false).gameObject;
			block = Build.Add<CanvasBlocker>(blocker);
			blocker.SetActive(false);
			RectTransform panel = (RectTransform)Build.Ui("SettingsPanel", ui).transform;
			Build.Add<Image>(panel.gameObject);
			SettingsPanel settings = null;
			Button open = IntroButton("Settings", ui, 10, 5.5f, () => settings.OpenSettingsPannel(), "Settings", "settings");
			settings = Build.Add<SettingsPanel>(open.gameObject, s => { s.pannel = panel; s.blocker = blocker; });
			string[] keys = { "music", "sounds", "vibration" }, texts = { "Music", "Sounds", "Vibration" };
			foreach (AudioToggle.Toggles t in Enum.GetValues(typeof(AudioToggle.Toggles)))
			{
				Build.Label(t + "Text", panel, texts[(int)t], keys[(int)t]).transform.localPosition = new Vector3(-3, 3 - 1.5f * (int)t);
				GameObject g = Build.Ui(t.ToString(), panel, 2, 3 - 1.5f * (int)t);
				Toggle toggle = Build.Add<Toggle>(g);
				AudioToggle audio = Build.Add<AudioToggle>(g, a => a.ToggleType = t);
				toggle.onValueChanged.AddListener(audio.Action);
			}

			// Languages: one toggle each, working as a toggle group; the flag shows the current one.
			Build.Label("LanguageText", panel, "Language", "language").transform.localPosition = new Vector3(-3, -1.5f);
			GameObject flag = Build.Ui("LangButton", panel, 2, -1.5f);
			Build.Add<Image>(flag);
			Build.Add<LangButton>(flag, b => b.lang_array = Enum.GetNames(typeof(Languages.Language)).Select(n => Build.Sprite(n, 1, 0.7f)).ToArray());
			Toggle[] langs = new Toggle[6];
			foreach (Languages.Language l in Enum.GetValues(typeof(Languages.Language)))
			{
				GameObject g = Build.Ui("Lang_" + l, panel, -5 + 2 * (int)l, -3);
				Toggle toggle = langs[(int)l] = Build.Add<Toggle>(g);
				LangToggle lang = Build.Add<LangToggle>(g, x => x.lang = l);
				toggle.onValueChanged.AddListener(on =>
				{
					if (!on) return;
					foreach (Toggle other in langs) if (other != toggle) other.isOn = false;
					lang.SetLang();
				});
			}

			// The quit menu: Escape shows it; its texts read the current language each time.
			GameObject quit = Build.Obj("QuitMenu");
			GameObject back = Build.Ui("BackPanel", ui);
			RectTransform quitPanel = (RectTransform)Build.Ui("QuitMenuPanel", back.transform).transform;
			Build.Label("QuitQuestion", quitPanel, "Do you want to quit the game?", "quit_question").transform.localPosition = new Vector3(0, 1.5f);
			QuitMenu quitMenu = null;
			IntroButton("QuitOk", quitPanel, -2, -1, () => quitMenu.OkPressed(), "Yes", "yes");
			IntroButton("QuitCancel", quitPanel, 2, -1, () => quitMenu.CancelPressed(), "No", "no");
			quitMenu = Build.Add<QuitMenu>(quit, q =>
			{
				q.PanelRaycaster = Build.Add<GraphicRaycaster>(quit);
				q.QuitMenuPanel = quitPanel;
				q.BackPanel = Build.Add<Image>(back);
			});

			// Ads (the no-ads purchase) and the more-games slider with its store buttons.
			Button noAds = IntroButton("NoAds", canva.transform, 10, -5.5f, () => BillingManager.Instance.Purchase(BillingManager.SKU_ADMOB));
			Build.Add<ManagerGoogle>(Build.Obj("ManagerGoogle"), m => m.purchase_btn = noAds.gameObject);
			Build.Add<BillingManager>(Build.Obj("BillingManager"));
			GameObject more = Build.Ui("MoreGames", canva.transform, 6, -5.5f);
			RectTransform slider = (RectTransform)Build.Ui("Slider", more.transform).transform;
			slider.sizeDelta = new Vector2(11, 2);
			Build.Label("MoreGamesText", slider, "More games", "more_games").transform.localPosition = new Vector3(-4, 0);
			string[] bundles = { "com.example.coloring", "com.example.puzzles" };
			foreach (string id in bundles)
			{
				ButtonGoToGame store = null;
				Button b = IntroButton("Store_" + id.Substring(id.LastIndexOf('.') + 1), slider, 2 * Array.IndexOf(bundles, id), 0, () => store.ContinueButton());
				store = Build.Add<ButtonGoToGame>(b.gameObject, s => s.BundleID = id);
			}
			GoToGameScript moreGames = null;
			Button moreButton = IntroButton("MoreGamesButton", more.transform, -6, 0, () => moreGames.ShowMenu());
			moreGames = Build.Add<GoToGameScript>(more, g =>
			{
				g.Slider = slider;
				g.Rotator = (RectTransform)Build.Ui("Rotator", moreButton.transform).transform;
			});
			Build.Localization();
		}

		/// <summary>A button whose click plays the click sound, then runs the action; with a text,
		/// it has a label (localized with a key).</summary>
		static Button IntroButton(string name, Transform parent, float x, float y, Action onClick, string text = null, string key = null, bool sound = true)
		{
			ButtonClickSound click = null;
			Button b = Build.Button(name, parent, () => { if (click) click.PlaySound(); onClick(); });
			if (sound) click = Build.Add<ButtonClickSound>(b.gameObject);
			b.transform.localPosition = new Vector3(x, y);
			if (text != null) Build.Label(name + "Text", b.transform, text, key);
			return b;
		}

		/// <summary>A button that goes to the Intro through GoToSceneButton.</summary>
		static GameObject IntroGoTo(string name, Transform parent, float x, float y)
		{
			GoToSceneButton go = null;
			GameObject g = IntroButton(name, parent, x, y, () => go.GoToScene()).gameObject;
			go = Build.Add<GoToSceneButton>(g, s => s.target = FenveFen.Scenes.Intro);
			return g;
		}
	}
}
