/*
 * Sends custom Unity Analytics events by name, optionally carrying one extra value under the key
 * "value".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class EventTracker : MonoBehaviour {

	public void throwevent(string name, object extra) {
		Analytics.CustomEvent(name, new Dictionary<string, object> {
			{ "value", extra }
		});
	}

	public void throwevent(string name) {
		Analytics.CustomEvent(name);
	}
}
