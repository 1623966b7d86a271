/*
 * Passes each Log call on to every IEventTracker registered through Add, in the order they were
 * added. While none are registered, Log does nothing.
 */
using UnityEngine;
using System.Collections.Generic;


public static class EventTracker
{
	static List<IEventTracker> impl = new List<IEventTracker>();

	public static void Log(string eventName) {
		if(impl.Count > 0) {
			foreach(var p in impl) {
				p.Log(eventName);
			}
		}
	}

	public static void Log(string eventName, string[] keyVals, bool timed = false) {
		if(impl.Count > 0) {
			foreach(var p in impl) {
				p.Log(eventName, keyVals, timed);
			}
		}
	}

	internal static  void Add(IEventTracker n) {
		impl.Add(n);
	}
}
