/*
 * Copies each key-value pair of an event's string data into a new dictionary whose values are
 * typed as object.
 */
using UnityEngine;
using System.Collections.Generic;

public static class AnalyticHelper
{
	public static void SendEvent(string EventName, Dictionary<string, string> EventData)
	{
		Dictionary<string, object> objectData = new Dictionary<string, object>();

		foreach (KeyValuePair<string, string> kvp in EventData)
		{
			objectData.Add(kvp.Key, kvp.Value);
		}
	}
}
