/*
 * Holds static lookup tables that map each time-of-day period to base light and sky values, and
 * each weather condition to modifiers. It also keeps the entry currently selected from each table.
 * SetTimePeriod and SetWeatherConditions pick entries by the enum value's name, so the dictionary
 * keys must match WeatherController's TimePeriod and WeatherConditions names exactly, or the
 * lookup throws KeyNotFoundException. Most getters combine the two selections, so both setters
 * should run before the getters are read; until then both structs hold default values.
 */
using UnityEngine;
using System.Collections.Generic;

public static class WeatherConditionsData
{
    public enum WeatherEffectsNames
    {
        Fog,
        LightRain,
        HeavyRain,
        Snow,
        None
    }

    /// <summary>
    /// Base values for one period. The two intensities are fractions that the getters scale by the
    /// max intensities. Sun, Krickets and CloudsShadow are only reported when the weather's
    /// sky_lights_visible is also true.
    /// </summary>
    public struct WeatherParams
    {
        public float SunIntensity;
        public float ForegroundIntensity;
        public float TrafficLights;
        public Color SkyColor;
        public bool Sun;
        public bool Krickets;
        public bool CloudsShadow;

        public WeatherParams(float S_int, float FgInt, Color sky, float TL = 0, bool sun = false, bool krickets = false, bool clouds_shadow = false)
        {
            SunIntensity = S_int;
            ForegroundIntensity = FgInt;
            TrafficLights = TL;
            SkyColor = sky;
            Sun = sun;
            Krickets = krickets;
            CloudsShadow = clouds_shadow;
        }
    }

    /// <summary>
    /// Per-weather adjustments layered on WeatherParams. S_int_decrease multiplies sun intensity,
    /// SkyColorChangePersent darkens the sky by that fraction, and sky_lights_visible gates the
    /// sun, moon, crickets and cloud shadows.
    /// </summary>
    public struct WeatherModificators
    {
        public float S_int_decrease;
        public float SkyColorChangePersent;
        public float thunder_chance;
        public bool sky_lights_visible;
        public Vector2 CloudsScale;
        public Color CloudsCol;
        public WeatherEffectsNames WeatherEffect;

        public WeatherModificators(float S_dec = 1f, float SkyChange = 0f, float thunder = 0f,
                                   bool lights = false, Vector2 cloudsScale = default(Vector2), Color cloudsCol = default(Color),
                                   WeatherEffectsNames W_effect = WeatherEffectsNames.None)
        {
            S_int_decrease = S_dec;
            SkyColorChangePersent = SkyChange;
            thunder_chance = thunder;
            sky_lights_visible = lights;
            // default values mean "not given", so an omitted scale becomes (1,1) and an omitted
            // colour becomes white. An explicit zero vector or transparent black therefore cannot
            // be stored.
            CloudsScale = cloudsScale == default(Vector2) ? Vector2.one : cloudsScale;
            CloudsCol = cloudsCol == default(Color) ? Color.white : cloudsCol;
            WeatherEffect = W_effect;
        }
    }

    #region LightAndColDictionary
    /// <summary>
    /// Keys must equal TimePeriod member names. Night is the only entry with sun false, which is
    /// what lets IsMoonVisible return true.
    /// </summary>
    public static Dictionary<string, WeatherParams> LightAndColValues = new Dictionary<string, WeatherParams>()
    {
        { "EarlyInTheMorning", new WeatherParams(.65f, .8f, new Color32(255, 205, 200, 255), sun:   true) },
        { "Morning"          , new WeatherParams(.8f,  .8f, new Color32(255, 215, 215, 255), sun:   true, clouds_shadow: true) },
        { "Day"              , new WeatherParams(1f,   .8f, new Color32(255, 255, 255, 255), sun:   true, clouds_shadow: true) },
        { "Evening"          , new WeatherParams(.6f,  .8f, new Color32(245, 165, 180, 255), TL:   .1f, sun: true) },
        { "Twilight"         , new WeatherParams(.4f,  .6f, new Color32(170, 100, 115, 255), TL:  .47f, sun: true, krickets: true) },
        { "Night"            , new WeatherParams(.1f,  .2f, new Color32(0,     35,  60, 255), TL:  .66f, krickets: true) }
    };
    #endregion

    #region WeatherModificatorValues
    /// <summary>
    /// Keys must equal WeatherConditions member names. Rain, RainShower and Thunderstorm leave
    /// sky_lights_visible false, which hides the sun, moon, crickets and cloud shadows under those
    /// conditions.
    /// </summary>
    public static Dictionary<string, WeatherModificators> WeatherModificatorValues = new Dictionary<string, WeatherModificators>()
    {
        { "Clear"       , new WeatherModificators(1, 0, 0, true) },
        { "Clouds"      , new WeatherModificators(.9f, .05f, 0f, true,
                                                              new Vector2(1.1f, 1.4f)) },
        { "Rain"        , new WeatherModificators(.7f, .2f, .05f, cloudsScale: new Vector2(1.2f, 1.5f),
                                                                  W_effect: WeatherEffectsNames.LightRain,
                                                                  cloudsCol: new Color32(90, 130, 145, 255)) },
        {"RainShower"   , new WeatherModificators(.65f, .25f, .1f, cloudsScale: new Vector2(1.3f, 1.6f),
                                                                   W_effect: WeatherEffectsNames.HeavyRain,
                                                                   cloudsCol: new Color32(70, 110, 145, 255)) },
        { "Thunderstorm",new WeatherModificators(.6f, .4f, .15f, cloudsScale: new Vector2(1.4f, 1.8f),
                                                                 W_effect: WeatherEffectsNames.HeavyRain,
                                                                 cloudsCol: new Color32(50, 70, 100, 255)) },
        { "Snow"        , new WeatherModificators(.8f, .1f, cloudsScale: new Vector2(1.2f, 1.5f),
                                                            lights: true,
                                                            cloudsCol: new Color32(240, 240, 240, 255), W_effect: WeatherEffectsNames.Snow) },
        { "Fog"         , new WeatherModificators(.8f, .1f, W_effect: WeatherEffectsNames.Fog, lights: true) }
    };
    #endregion

    private static WeatherParams w_params;
    private static WeatherModificators w_modificators;

    /// <summary>
    /// Upper bounds for the per-period fractions. For example, Day (1) under Clouds (0.9) gives a
    /// sun intensity of 1 × 0.9 × 0.8 = 0.72.
    /// </summary>
    private static float SunMaxIntensity = .8f;
    private static float FGMaxIntensity = .8f;

    #region pulbic properties and functions
    public static bool GetCloudsShadow()
    { return w_params.CloudsShadow && w_modificators.sky_lights_visible; }

    public static bool GetCrickets() { return w_params.Krickets && w_modificators.sky_lights_visible; }

    public static bool IsSunVisible() { return w_params.Sun && w_modificators.sky_lights_visible; }

    /// <summary>
    /// True for any period whose entry has sun false, which in the table is only Night.
    /// </summary>
    public static bool IsMoonVisible() { return !w_params.Sun && w_modificators.sky_lights_visible; }

    public static Color GetSkyColor()
    {
        return ModifyColor(w_modificators.SkyColorChangePersent, w_params.SkyColor);
    }

    public static Color GetCloudsColor()
    {
        return w_modificators.CloudsCol;
    }

    public static float GetTrafficLights()
    { return w_params.TrafficLights; }

    public static float GetSunIntensity()
    { return w_params.SunIntensity * w_modificators.S_int_decrease * SunMaxIntensity; }

    /// <summary>
    /// Ignores the weather modifiers; for example, Twilight gives 0.6 × 0.8 = 0.48.
    /// </summary>
    public static float GetForegroundIntensity()
    { return w_params.ForegroundIntensity * FGMaxIntensity; }

    public static float GetThunderChance() { return w_modificators.thunder_chance; }

    public static Vector2 GetCloudsScale() { return w_modificators.CloudsScale; }

    public static WeatherEffectsNames GetWeatherEffect() { return w_modificators.WeatherEffect; }

    /// <summary>
    /// Throws KeyNotFoundException if the enum name has no table entry.
    /// </summary>
    public static void SetTimePeriod(WeatherController.TimePeriod period)
    {
        w_params = LightAndColValues[period.ToString()];
    }

    public static void SetWeatherConditions(WeatherController.WeatherConditions conditions)
    {
        w_modificators = WeatherModificatorValues[conditions.ToString()];
    }
    #endregion

    /// <summary>
    /// Scales r, g and b down by the fraction and keeps alpha. For example, white under
    /// Thunderstorm (0.4) becomes (0.6, 0.6, 0.6), and a fraction of 0 returns the colour
    /// unchanged.
    /// </summary>
    private static Color ModifyColor(float persent, Color col)
    {
        Color changed_col = col;
        changed_col.r = col.r - col.r * persent;
        changed_col.g = col.g - col.g * persent;
        changed_col.b = col.b - col.b * persent;
        return changed_col;
    }

}
