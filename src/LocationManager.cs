using UnityEngine;

/// <summary>
/// The device's location for the weather request.
/// </summary>
public class LocationManager : MonoBehaviour
{
	[System.Serializable]
	public struct LocationData
	{
		public float lat;
		public float lon;
	}

	public static LocationManager Instance;
	/// <summary>
	/// True when the last GetLocation came from a running location service.
	/// </summary>
	public bool Actual_data;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		Input.location.Start();
	}

	public LocationData GetLocation()
	{
		LocationData data = new LocationData();
		Actual_data = Input.location.status == LocationServiceStatus.Running;
		if (Actual_data)
		{
			data.lat = Input.location.lastData.latitude;
			data.lon = Input.location.lastData.longitude;
		}
		return data;
	}
}
