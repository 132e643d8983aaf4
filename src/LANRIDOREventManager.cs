/*
 * A string-keyed event hub. LANRIDOREvent holds the names, and LANRIDOREventManager maps each name
 * to a single UnityEvent created on the first AddEventListener for it. Remove and Trigger do
 * nothing for names that were never registered. The one shared instance is created on first use
 * and is reached through the static methods.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;


public class LANRIDOREvent
{
	public static string NO_MONEY = "no_money";
	public static string CLOUD_LOAD_START = "cloud_load_start";
	public static string CLOUD_LOADED = "cloud_loaded";
	public static string BUY = "buy";
	public static string UPDATE_GUI = "update_gui";
	public static string REWARD_SHOWN = "reward_shown";
	public static string REWARD_CANCELED = "reward_canceled";
}

public class LANRIDOREventManager
{
	private readonly Dictionary<string, UnityEvent> eventDictionary;

	public static LANRIDOREventManager instance;

	private LANRIDOREventManager()
	{
		eventDictionary = new Dictionary<string, UnityEvent>();
	}

	public static LANRIDOREventManager Instance
	{
		get
		{
			// Creates the shared instance on first access; after that the same one is returned.
			return instance ?? (instance = new LANRIDOREventManager());
		}
	}

	public static void AddEventListener(string eventName, UnityAction listener)
	{
		UnityEvent thisEvent = null;

		// Later listeners for a known name join its existing UnityEvent; the first listener
		// creates and stores the event.
		if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent))
		{
			thisEvent.AddListener(listener);
		}
		else
		{
			thisEvent = new UnityEvent();
			thisEvent.AddListener(listener);
			Instance.eventDictionary.Add(eventName, thisEvent);
		}
	}

	public static void RemoveEventListener(string eventName, UnityAction listener)
	{
		UnityEvent thisEvent = null;

		if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent))
		{
			thisEvent.RemoveListener(listener);
		}
	}

	public static void TriggerEvent(string eventName)
	{
		UnityEvent thisEvent = null;

		// Triggering a name with no registered event does nothing and raises no error.
		if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent))
		{
			thisEvent.Invoke();
		}
	}
}
