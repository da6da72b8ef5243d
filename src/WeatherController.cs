/*
 * Drives the scene's sky from the time of day and the weather. It picks a time period and a
 * weather condition, feeds them into WeatherConditionsData, and applies the resulting sky colour,
 * light intensities, cloud settings, particle effect, thunder chance and sun or moon placement. At
 * start it fetches the weather for the location from a web API, or picks one at random when the
 * location data isn't actual. Each frame, Timelapse either advances a fast demo clock that
 * re-rolls the weather periodically, or reapplies the real clock and stored weather once after
 * actual is cleared.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class WeatherController : MonoBehaviour
{
	public static WeatherController Instance;

	//in build version will be set by location
	#region Debug fields

	[Header("Debug fields")]
	public LocationManager.LocationData location_data;

	/// <summary>
	/// Weather is the condition being displayed, while ActualWeather keeps the real or received one
	/// so it can be restored after demo mode. actual is true once the display reflects
	/// ActualWeather and the real clock.
	/// </summary>
	public WeatherConditions Weather;
	public WeatherConditions ActualWeather;
	private bool actual = false;

	/// <summary>
	/// Icon codes grouped by the condition RecoverWeatherID maps them to. Order within Rain
	/// matters, because its first two entries count as light rain.
	/// </summary>
	readonly List<string> Clouds = new List<string>(){"02d","02n","03d","03n","04d","04n"};
	readonly List<string> Rain = new List<string>(){"10d","10n","09d","09n"};
	readonly List<string> Snow = new List<string>(){"13d","13n"};
	readonly List<string> Thunder = new List<string>(){"11d","11n"};
	readonly List<string> Fog = new List<string>(){"50d","50n"};
	#endregion

	public Camera Cam;

	#region Time ranges
    public struct TimeBounds
	{
		public float start;
		public float end;
		
		public TimeBounds(float _start, float _end)
		{
			start = _start;
			end = _end;
		}
	}
	private TimeBounds EarlyInTheMorning = new TimeBounds(4.5f, 5f); // 4:30 - 5:00
    private TimeBounds Morning = new TimeBounds(5f, 7f); // 5:00 - 7:00
    private TimeBounds Day = new TimeBounds(7f, 18f); // 7:00 - 18:00
    private TimeBounds Evening = new TimeBounds(18f, 20f); // 18:00 - 20:00
    private TimeBounds Twilight = new TimeBounds(20f, 21.5f); // 20:00 - 21:30
    /// <summary>
    /// Night's start is later than its end because the period wraps midnight. GetTimePeriod reaches
    /// Night only as its fallback, and SetSkyObjectsPos adds 24 to handle the wrap.
    /// </summary>
    private TimeBounds Night = new TimeBounds(21.5f, 4.5f); // 21:30 - 04:30
	#endregion

    #region weather chance parameters
	float bad_weather_chance = 0.4f;
	float thunder_chance = 0.6f;
	float ligt_rain_chance = 0.4f;
	#endregion

	/// <summary>
	/// randomised records that the current matching hour has already re-rolled the weather, so
	/// randomise is true only on the first frame of that hour.
	/// </summary>
	bool randomised, randomise;
	public bool DemoTimelapse = false;
	//if bool DemoTimelapse = true
	[Range(0,.5f)]
	public float Timelapse_speed; //speed of time
	/// <summary>
	/// A re-roll happens whenever the demo _hour is an exact multiple of this value; with 3, that
	/// is at hours 0, 3, 6 … 21.
	/// </summary>
	[Range(2, 6)]
	public float WeatherChangePeriod;//hours

	#region References for weather effects
	[Header("Clouds controller script (optional)")]
	public CloudsControler CloudsCtr;


	[Header("Camera with backgroud as Sky")]
	public SpriteRenderer Sky; 


	[Header("Weather effects")]
	public ThunderController ThunderCtr; 
	public ParticleSystem LightRainParticle;
	public ParticleSystem HeavyRainParticle; 
	public ParticleSystem FogParticle; 
	public ParticleSystem SnowParticle;
	#endregion

	[Header("Sky objects")]
	public Transform Sun_obj;
	public Transform Moon_obj;
	public ParticleSystem Stars_particle;
	float screen_half_width;
	public float max_height;
	public float x_padding;

	[Header("Light sources")]
	public Light GeneralLight;
	public Light ForegroundLight;

    [Range(0, 1f)]
    public float Transition_time;

	/// <summary>
	/// Demo clock. _minutes holds a fraction of an hour in 0..1, not a minute count.
	/// </summary>
	[SerializeField]
	private float _hour;
	[SerializeField]
	private float _minutes;

    [System.Serializable]
    public struct SkyObject { public Vector2 position; public bool enabled; }
    SkyObject Sun;
    SkyObject Moon;

    Dictionary<WeatherConditionsData.WeatherEffectsNames, ParticleSystem> WeatherParticles = new Dictionary<WeatherConditionsData.WeatherEffectsNames, ParticleSystem>();

    public enum TimePeriod { EarlyInTheMorning, Morning, Day, Evening, Twilight, Night }
	public enum WeatherConditions { Clear, Clouds, Rain, RainShower, Thunderstorm, Fog, Snow }

	void Awake()
	{
		Instance = this;
        // Half the visible world width: orthographicSize is half the height, so this is height ×
        // aspect / 2. The sun and moon travel across ±this value.
        screen_half_width = Cam.orthographicSize * 2.0f * Cam.aspect / 2.0f;
		#region fill in weather particles dictionary
        // Effect None has no entry, so selecting it stops every particle in SetWeatherEffects.
        WeatherParticles.Add(WeatherConditionsData.WeatherEffectsNames.LightRain, LightRainParticle);
        WeatherParticles.Add(WeatherConditionsData.WeatherEffectsNames.HeavyRain, HeavyRainParticle);
        WeatherParticles.Add(WeatherConditionsData.WeatherEffectsNames.Fog, FogParticle);
		WeatherParticles.Add(WeatherConditionsData.WeatherEffectsNames.Snow, SnowParticle);
		#endregion
	}

	void Start()
	{
		// UpdateWeather sets Weather at once when it randomises. A fetched result arrives later,
		// and Timelapse applies it after the coroutine clears actual.
		UpdateWeather();
		Init();
	}

	void Update()
	{
		Process();
	}

	public void Init()
	{
		UpdateWeatherConditions();

		if (CloudsCtr)
		{
			CloudsCtr.Init();
		}
	}

	void Timelapse()
	{
		if (DemoTimelapse)
		{
            // Entering demo mode: keep the current weather as ActualWeather and restart the demo
            // clock at midnight.
            if (actual)
			{
				ActualWeather = Weather;
				actual = false;
				_hour = 0;
                _minutes = 0;
			}
			randomise = false;
			if (_hour % WeatherChangePeriod == 0)
			{
				randomise = !randomised;
				randomised = true;
			}
            else
				randomised = false;
			
			UpdateWeatherConditions(_hour, _minutes, randomise);

			_minutes += Timelapse_speed;
			// Carries into the hour once the fraction passes 1, wrapping from 23 to 0; for
			// example, a speed of 0.25 moves the hour about every four frames.
			if (_minutes > 1)
			{
				_minutes--;
				_hour++;
				if (_hour > 23)
					_hour = 0;
			}
		}
        else if (!actual)
		{
			Weather = ActualWeather;
			UpdateWeatherConditions();
			actual = true;
		}
	}

	public void Process()
	{
		Timelapse();

		if (CloudsCtr)
		{
			CloudsCtr.Process();
		}
	}

    public void Release()
    {
		foreach (var _particle in WeatherParticles)
		{
            _particle.Value.gameObject.SetActive(false);
		}
    }

    public WeatherConditions GetWeatherConditions(bool random)
    {
		if (random)
			Weather = GetRandomWeather();
		return Weather;
    } 

    /// <summary>
    /// Maps x in [-half, half] to an arch. x/half × 90° runs from -90° to 90°, so |cos| is 0 at the
    /// edges and 1 at the centre; for example, x = half/2 gives about 0.71 × max_height. Beyond the
    /// right edge the height is negated, dropping the object below the horizon.
    /// </summary>
    Vector2 calcSkyObjPos(float x)
    {
        var _y = Mathf.Abs(Mathf.Cos(x / screen_half_width * 90 * Mathf.Deg2Rad));
        if (x > screen_half_width)
            _y *= -1;
        return new Vector2(x, _y * max_height);
    }

    void SetSkyObjectsPos(float hour, float minutes)
    {
		Sun.enabled = WeatherConditionsData.IsSunVisible();
		Moon.enabled = WeatherConditionsData.IsMoonVisible();

       	// The two values are summed because minutes is already a fraction of an hour.
       	var _time = hour + minutes;
		if (Moon.enabled)
		{
			// Counts hours since Night.start and adds 24 for hours before Night.end, so the path
			// runs unbroken through midnight. For example, 2:00 gives 2 − 21.5 + 24 = 4.5 of the
			// 7-hour span, placing the moon 4.5/7 of the width from the left.
			_time = hour - Night.start + minutes;
			if (hour < Night.end)
				_time += 24;
			var _one_pix_in_time = screen_half_width * 2 / (Night.end + 24 - Night.start);
			var _x = -screen_half_width + _time * _one_pix_in_time;
			Moon.position = calcSkyObjPos(_x);
			Moon_obj.transform.localPosition = Moon.position; 
		}

		if (Sun.enabled)
		{
			// The sun's path spans Morning.start to Evening.end, 15 hours; noon lands 7/15 of the
			// width from the left. Twilight hours go past the right edge, where the sun sinks
			// below the horizon, and times before 5:00 fall left of the screen.
			_time = hour - Morning.start + minutes;
			var _one_pix_in_time = screen_half_width * 2 / (Evening.end - Morning.start);
			var _x = -screen_half_width + _time * _one_pix_in_time;
			Sun.position = calcSkyObjPos(_x);
            Sun_obj.transform.localPosition = Sun.position;
		}

		//Visuals
		Moon_obj.gameObject.SetActive(Moon.enabled);
        Stars_particle.gameObject.SetActive(Moon.enabled);
		if (Moon.enabled)
			Stars_particle.Play(); 
        else Stars_particle.Stop();
		Sun_obj.gameObject.SetActive(Sun.enabled);
    }

    /// <summary>
    /// Ranges include their start, exclude their end, and are tested in day order. Everything else,
    /// 21.5 to 24 and 0 to 4.5, falls to Night; for example, 20:45 becomes 20.75, which is
    /// Twilight.
    /// </summary>
    public TimePeriod GetTimePeriod(float hour, float minutes)
    {
		hour += minutes;
		if (hour >= EarlyInTheMorning.start && hour < EarlyInTheMorning.end)
			return TimePeriod.EarlyInTheMorning;
		else if (hour >= Morning.start && hour < Morning.end)
			return TimePeriod.Morning;
		else if (hour >= Day.start && hour < Day.end)
			return TimePeriod.Day;
		else if (hour >= Evening.start && hour < Evening.end)
			return TimePeriod.Evening;
		else if (hour >= Twilight.start && hour < Twilight.end)
			return TimePeriod.Twilight;
		else return TimePeriod.Night;
    }

	/// <summary>
	/// A negative argument means "use the system clock", and minutes become a fraction of an hour
	/// (45 becomes 0.75). Both the period and the weather must be set before SetSkyObjectsPos and
	/// SetWeatherEffects, which read the selections.
	/// </summary>
	public void UpdateWeatherConditions(float hour = -1, float minutes = -1, bool random_weather = false)
	{
		if (hour < 0)
			hour = System.DateTime.Now.Hour;

        if (minutes < 0)
            minutes = System.DateTime.Now.Minute / 60f;

        WeatherConditionsData.SetTimePeriod(GetTimePeriod(hour, minutes));
        WeatherConditionsData.SetWeatherConditions(GetWeatherConditions(random_weather));
        SetSkyObjectsPos(hour, minutes);

		SetWeatherEffects();
    }

	void SetWeatherEffects()
	{
		Sky.color = WeatherConditionsData.GetSkyColor();
		GeneralLight.intensity = WeatherConditionsData.GetSunIntensity();
		ForegroundLight.intensity = WeatherConditionsData.GetForegroundIntensity();
		if (CloudsCtr)
		{
			CloudsCtr.SetCloudsParams(WeatherConditionsData.GetCloudsColor(), WeatherConditionsData.GetCloudsScale(), WeatherConditionsData.GetCloudsShadow(), Transition_time);
		}
		// Only the particle of the current effect runs; None turns them all off.
		var _effect = WeatherConditionsData.GetWeatherEffect();
		foreach (var _particle in WeatherParticles)
		{
			if (_particle.Key == _effect)
			{
				_particle.Value.gameObject.SetActive(true);
				_particle.Value.Play();
			}
			else
			{
				_particle.Value.Stop();
				_particle.Value.gameObject.SetActive(false);
			}
		}
		if (ThunderCtr)
			ThunderCtr.SetThunderChance(WeatherConditionsData.GetThunderChance());
	}

    public void UpdateWeather()
	{
		// A live fetch happens only when the location manager reports actual data. Otherwise the
		// random pick is stored as both the shown and the actual weather.
		location_data = LocationManager.Instance.GetLocation();
        if (LocationManager.Instance.Actual_data)
		{
            StartCoroutine(ReceiveWeather());
        }
        else
		{
			ActualWeather = Weather = GetRandomWeather();
		}
	}

	/// <summary>
	/// Bad weather comes up with chance 0.4, split into Thunderstorm 0.24, Rain 0.064 and
	/// RainShower 0.096. Otherwise Random.Range(0, 5) yields 0 to 4, where 3 or 4 gives Clouds
	/// (0.24) and the rest give Clear (0.36). Fog and Snow never come from this method.
	/// </summary>
	WeatherConditions GetRandomWeather()
	{
		print("Weather randomised");
		if (UnityEngine.Random.value < bad_weather_chance)
		{
			if (UnityEngine.Random.value < thunder_chance)
			{
				return WeatherConditions.Thunderstorm;
			}
			else
			{
				if (UnityEngine.Random.value < ligt_rain_chance)
				{
					return WeatherConditions.Rain;
				}
				return WeatherConditions.RainShower;
			}
		}
		if (Random.Range(0, 5) > 2)
			return WeatherConditions.Clouds;
		return WeatherConditions.Clear;
	}

    IEnumerator ReceiveWeather()
	{
		// Builds the request from the stored latitude and longitude. On a download error, Weather,
		// ActualWeather and actual are left unchanged.
		string link = "http://api.openweathermap.org/data/2.5/weather?lat="+ location_data.lat+"&lon="+location_data.lon+"&APPID=YOUR_OPENWEATHERMAP_APP_ID";  

        WWW www = new WWW(link);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			ActualWeather = Weather = RecoverWeatherID(www.text);
			// Not actual any more: the next Process shows the received weather.
			actual = false;
		}
	}

	/// <summary>
	/// Reads the icon code of the first entry in the response's weather array and checks it against
	/// each group in turn. A code found in no group yields Clear.
	/// </summary>
	WeatherConditions RecoverWeatherID(string www)
	{
		var _jsonNode = JSON.Parse(www);
		string _icon = _jsonNode["weather"][0]["icon"];

		int _index = Clouds.IndexOf(_icon);
		if (_index >= 0)
		{
			return WeatherConditions.Clouds;
		}

		_index = Rain.IndexOf(_icon);
        if (_index >= 0)
        {
			// The first two Rain entries map to Rain; the remaining ones map to RainShower.
			if (Rain[0].Equals(_icon) || Rain[1].Equals(_icon))
			{
				return WeatherConditions.Rain;
			}
            return WeatherConditions.RainShower;
        }

		_index = Snow.IndexOf(_icon);
		if (_index >= 0)
		{
			return WeatherConditions.Snow;
		}

		_index = Thunder.IndexOf(_icon);
		if (_index >= 0)
		{
			return WeatherConditions.Thunderstorm;
		}

		_index = Fog.IndexOf(_icon);
        if (_index >= 0)
        {
			return WeatherConditions.Fog;
        }

		return WeatherConditions.Clear;
    }
}
