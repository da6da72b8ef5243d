using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>The push news: a News button opens the news window, whose Action and Exit buttons
		/// open the link and close it; one element aligned to the top-right corner.</summary>
		static void Push()
		{
			Build.Basics();
			GameObject window = Build.SpriteObj("NewsWindow", null, 2, 0, 8, 6).gameObject;
			Build.Add<ObtavelPushService>(Build.Obj("PushService"), s =>
			{
				s.NewsWindow = window;
				s.NewsLink = "http://localhost/news";
				s.PushNewsScale = 1;
			});
			PushButton("News", null, -7, 0, PNButton.Button.News);
			PushButton("Action", window.transform, 0, -2, PNButton.Button.Action);
			PushButton("Exit", window.transform, 3.5f, 2.5f, PNButton.Button.Exit);
			window.SetActive(false);
			GameObject aligned = Build.SpriteObj("AlignedElement", null, 0, 0).gameObject;
			Build.Add<PNAlignment>(aligned, a =>
			{
				a.alObj = aligned;
				a.vAlign = PNAlignment.vAlignment.top;
				a.hAlign = PNAlignment.hAlignment.right;
				a.xOffset = a.yOffset = -1;
			});
			Build.Localization();
		}

		static void PushButton(string name, Transform parent, float x, float y, PNButton.Button type)
		{
			string n = name.ToLowerInvariant();
			SpriteRenderer r = Build.SpriteObj(name, parent, x, y, 2, 1);
			Build.Box(r.gameObject, 2, 1);
			Build.Add<PNButton>(r.gameObject, b => { b.type = type; b.sprites = new[] { Build.Sprite(n + "_up", 2, 1), Build.Sprite(n + "_down", 2, 1) }; });
			r.sprite = r.GetComponent<PNButton>().sprites[0];
		}
	}
}
