// Stand-in for the ELAN local-notification plug-in's ELANManager (no Android here), written from UtilityFunctions.cs:
// each notification gets a new id and is kept as pending until cancelled; scheduling and cancelling log.
using System.Collections.Generic;
using UnityEngine;

public static class ELANManager
{
	static int lastId;
	static readonly Dictionary<int, string> pending = new Dictionary<int, string>();

	public static int SendNotification(string title, string message, long delaySeconds)
	{
		int id = ++lastId;
		pending[id] = title + ": " + message;
		Debug.Log("ELANManager: notification " + id + " in " + delaySeconds + " s, '" + pending[id] + "'");
		return id;
	}

	public static void CancelLocalNotification(int id)
	{
		Debug.Log("ELANManager: cancel notification " + id + (pending.Remove(id) ? "" : " (none pending)"));
	}

	public static void CancelAllNotifications()
	{
		Debug.Log("ELANManager: cancel all " + pending.Count + " notifications");
		pending.Clear();
	}
}
