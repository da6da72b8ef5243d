/*
 * Tests of the level background and the weather. The first test steps the engine until a cloud
 * wraps from the left margin to beyond the right one, then checks that each row of three parallax
 * panels has wrapped and stays evenly spaced. The next test drives the sun and the moon through
 * the controller's hour and minute arguments. A local HTTP server, reached through the
 * GAME_WWW_HOST and GAME_LOCATION environment variables, shows whether the weather is fetched for
 * a location or randomised. The last two tests check the icon-to-weather mapping through
 * reflection and the boundaries of the time periods.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using static WeatherController;

namespace Tests
{
	public class BackgroundTests
	{
		/// <summary>
		/// This is an expression-bodied property, so the lookup runs again on every use; after a
		/// second Play.Start it fetches the controller of the new scene and holds no stale one.
		/// </summary>
		static WeatherController W => Play.Get<WeatherController>("WeatherController");

		[Fact]
		public void PanelsAndCloudsRecycleAsTheLevelScrollsAndPanelsStayEvenlyApart()
		{
			// Seed 1: the hero runs through, so the track never stops.
			Play.Start("PlayGround_Spiders", seed: 1);
			// The leftmost child of the clouds holder is the first one to cross the left margin,
			// so it is the one watched for a wrap.
			Transform cloud = Play.Find("CloudsControler").transform.Cast<Transform>().OrderBy(c => c.position.x).First();
			// The leftmost cloud drifts past the left margin and comes back beyond the right one.
			float last = cloud.position.x;
			// The loop steps 0.02 s at a time while the cloud keeps moving left, and ends at the
			// first step where x grows, which is the wrap. It is capped at 1000 steps, or 20 s of
			// game time.
			for (int i = 0; i < 1000 && cloud.position.x <= last; i++)
			{
				last = cloud.position.x;
				Engine.Step(0.02f);
			}
			// Both margins are asserted, so a cloud that merely paused or reversed would fail; the
			// message shows the two positions.
			Assert.True(last < -16.4f && cloud.position.x > 16.4f, $"cloud from {last} to {cloud.position.x}");
			Play.Do("wait 10");
			foreach (string plan in new[] { "Far", "Mid", "Track" })
			{
				float[] x = Enumerable.Range(0, 3).Select(i => Play.Find(plan + i).transform.position.x).ToArray();
				// Panel 0 is no longer the leftmost of its row only if it has been moved across
				// during the scroll.
				Assert.True(x[0] > x.Min(), plan + "0 has not wrapped");
				Array.Sort(x);
				// The two gaps must match within 0.01. For example, x = -10, 0, 10 gives (10 - 0)
				// - (0 - -10) = 0.
				Assert.InRange(x[2] - x[1] - (x[1] - x[0]), -0.01f, 0.01f);
			}
			Play.NoErrors();
		}

		[Fact]
		public void TheSunIsUpAtNoonAndTheMoonAtNight()
		{
			Play.Start("PlayGround_Spiders");
			// Clear sky: rain hides both.
			W.Weather = WeatherConditions.Clear;
			// The arguments give hour 12 and minute 0, which is noon in a clear sky.
			W.UpdateWeatherConditions(12, 0);
			Assert.True(Play.Find("Sun").activeSelf);
			Assert.True(Play.Find("Sun").transform.localPosition.y > 0);
			Assert.False(Play.Find("Moon").activeSelf);
			W.UpdateWeatherConditions(23, 0);
			Assert.False(Play.Find("Sun").activeSelf);
			Assert.True(Play.Find("Moon").activeSelf);
			Assert.True(Play.Find("Moon").transform.localPosition.y > 0);
		}

		[Fact]
		public void TheWeatherComesFromTheServiceAtTheDevicesLocationElseAtRandom()
		{
			// Binding to port 0 lets the system pick a free port. It is read and released, so the
			// HttpListener can claim it.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			HttpListener server = new HttpListener();
			server.Prefixes.Add($"http://127.0.0.1:{port}/");
			server.Start();
			string query = null;
			// On a background task, each request is answered with the same body, whose icon is
			// 10d. The request's query string is kept for the later asserts. The catch absorbs the
			// exception that GetContext throws once the server is closed, and the loop then ends
			// because IsListening is false.
			Task.Run(() =>
			{
				while (server.IsListening)
				{
					try
					{
						HttpListenerContext c = server.GetContext();
						query = c.Request.Url.Query;
						byte[] body = System.Text.Encoding.UTF8.GetBytes("{\"weather\":[{\"icon\":\"10d\"}]}");
						c.Response.OutputStream.Write(body, 0, body.Length);
						c.Response.Close();
					}
					catch (Exception) { }
				}
			});
			// The game is pointed at the local server for both parts of the test.
			Environment.SetEnvironmentVariable("GAME_WWW_HOST", "http://127.0.0.1:" + port);
			try
			{
				Play.Start("PlayGround_Spiders");
				Play.Do("wait 1");
				Assert.True(Play.Printed("Weather randomised"));
				// With no GAME_LOCATION set, the weather is randomised and no request ever reaches
				// the server.
				Assert.Null(query);

				Environment.SetEnvironmentVariable("GAME_LOCATION", "48.85,2.35");
				Play.Start("PlayGround_Spiders");
				Assert.False(Play.Printed("Weather randomised"));
				DateTime end = DateTime.Now.AddSeconds(5);
				// The reply arrives on another thread, so the engine is stepped with short sleeps
				// until the weather turns to Rain, for at most 5 s of wall-clock time.
				while (W.Weather != WeatherConditions.Rain && DateTime.Now < end)
				{
					Engine.Step(0.02f);
					Thread.Sleep(5);
				}
				Play.Do("wait 1");
				Assert.Contains("lat=48.85&lon=2.35", query);
				Assert.Equal(WeatherConditions.Rain, W.Weather);
				// Icon 10d means Rain, which plays the light rain, leaves the heavy rain hidden
				// and darkens the clouds below the asserted colour limits.
				Assert.True(Play.Get<ParticleSystem>("LightRain").isPlaying);
				Assert.False(Play.Find("HeavyRain").activeSelf);
				Color cloud = Play.Find("CloudsControler").transform.GetChild(0).GetComponent<SpriteRenderer>().color;
				Assert.True(cloud.r < 0.4f && cloud.g < 0.6f && cloud.b < 0.6f, "clouds " + cloud);
				Play.NoErrors();
			}
			finally
			{
				// The variables are cleared and the server is closed even when an assert fails, so
				// later tests start without the service.
				Environment.SetEnvironmentVariable("GAME_WWW_HOST", null);
				Environment.SetEnvironmentVariable("GAME_LOCATION", null);
				server.Close();
			}
		}

		[Fact]
		public void WeatherIconsMapToTheirWeather()
		{
			Play.Start("PlayGround_Spiders");
			// RecoverWeatherID is private, so it is reached through reflection on the instance.
			MethodInfo recover = typeof(WeatherController).GetMethod("RecoverWeatherID", BindingFlags.Instance | BindingFlags.NonPublic);
			// The day (d) and night (n) forms of an icon map to the same weather, and the unknown
			// icon xx falls back to Clear.
			string[] icons = { "10d", "10n", "09d", "09n", "11d", "11n", "13d", "13n", "50d", "50n", "02d", "04n", "01d", "xx" };
			WeatherConditions[] expected = { WeatherConditions.Rain, WeatherConditions.Rain, WeatherConditions.RainShower, WeatherConditions.RainShower,
				WeatherConditions.Thunderstorm, WeatherConditions.Thunderstorm, WeatherConditions.Snow, WeatherConditions.Snow,
				WeatherConditions.Fog, WeatherConditions.Fog, WeatherConditions.Clouds, WeatherConditions.Clouds, WeatherConditions.Clear, WeatherConditions.Clear };
			Assert.Equal(expected, icons.Select(i => (WeatherConditions)recover.Invoke(W, new object[] { "{\"weather\":[{\"icon\":\"" + i + "\"}]}" })));
		}

		[Fact]
		public void TimePeriodsStartAtTheirBounds()
		{
			Play.Start("PlayGround_Spiders");
			// Each hour is paired with the minute at the same index. The minutes are fractions at
			// the edges, for example (4, 0.49) is still Night and (4, 0.5) is EarlyInTheMorning,
			// and (21, 0.49) is Twilight while (21, 0.5) is Night.
			float[] hours = { 0, 4, 4, 4, 5, 6, 7, 17, 18, 19, 20, 21, 21, 23 };
			float[] minutes = { 0, 0.49f, 0.5f, 0.99f, 0, 0.99f, 0, 0.99f, 0, 0.99f, 0, 0.49f, 0.5f, 0.9f };
			TimePeriod[] expected = { TimePeriod.Night, TimePeriod.Night, TimePeriod.EarlyInTheMorning, TimePeriod.EarlyInTheMorning,
				TimePeriod.Morning, TimePeriod.Morning, TimePeriod.Day, TimePeriod.Day, TimePeriod.Evening, TimePeriod.Evening,
				TimePeriod.Twilight, TimePeriod.Twilight, TimePeriod.Night, TimePeriod.Night };
			Assert.Equal(expected, hours.Select((h, i) => W.GetTimePeriod(h, minutes[i])));
		}
	}
}
