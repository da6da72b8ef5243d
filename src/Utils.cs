/*
 * Returns a random member of an enum type, or a shallow copy of an array, keeping null.
 */
using UnityEngine;

public static class Utils
{
	public static T GetRandomEnum<T>()
	{
		System.Array values = System.Enum.GetValues(typeof(T));
		return (T)values.GetValue(Random.Range(0, values.Length));
	}

	public static T[] CopyArray<T>(T[] source)
	{
		return source == null ? null : (T[])source.Clone();
	}
}
