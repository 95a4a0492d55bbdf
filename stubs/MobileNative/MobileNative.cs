// Stand-in for Mobile Native Popups (UnionAssets.FLE): the dialogs are logged and answered at once with NextAnswer, which the host or a test sets.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
	public enum MNDialogResult { RATED, REMIND, DECLINED }

	public class CEvent
	{
		public readonly object data;
		public readonly EventDispatcherBase dispatcher;

		public CEvent(object data, EventDispatcherBase dispatcher)
		{
			this.data = data;
			this.dispatcher = dispatcher;
		}
	}

	public class EventDispatcherBase
	{
		readonly Dictionary<string, List<Action<CEvent>>> listeners = new Dictionary<string, List<Action<CEvent>>>();

		public void addEventListener(string eventName, Action<CEvent> handler)
		{
			if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<Action<CEvent>>();
			listeners[eventName].Add(handler);
		}

		public void removeEventListener(string eventName, Action<CEvent> handler)
		{
			if (listeners.ContainsKey(eventName)) listeners[eventName].Remove(handler);
		}

		public void dispatch(string eventName, object data)
		{
			if (!listeners.ContainsKey(eventName)) return;
			CEvent e = new CEvent(data, this);
			foreach (Action<CEvent> handler in listeners[eventName].ToArray()) handler(e);
		}
	}

	/// <summary>The answers the dialogs get, set by the host's "answer" command or by a test.</summary>
	public static class MobileNativeDialogs
	{
		/// <summary>The answer the next rate dialog gets, used once; then it goes back to DECLINED (the dialog cancelled).</summary>
		public static MNDialogResult NextAnswer = MNDialogResult.DECLINED;
	}

	public class MobileNativeRateUs : EventDispatcherBase
	{
		readonly string title, message;
		string appleId, androidAppUrl;

		public MobileNativeRateUs(string title, string message)
		{
			this.title = title;
			this.message = message;
		}

		public void SetAppleId(string id) { appleId = id; }
		public void SetAndroidAppUrl(string url) { androidAppUrl = url; }

		/// <summary>Shows the dialog and dispatches "complete" with the answer.</summary>
		public void Start()
		{
			MNDialogResult answer = MobileNativeDialogs.NextAnswer;
			MobileNativeDialogs.NextAnswer = MNDialogResult.DECLINED;
			Debug.Log("[Rate us dialog] " + title + ": " + message + " -> " + answer);
			if (answer == MNDialogResult.RATED) Application.OpenURL(androidAppUrl);
			dispatch("complete", answer);
		}
	}

	public class MobileNativeMessage
	{
		/// <summary>Shows the message; it is closed at once.</summary>
		public MobileNativeMessage(string title, string message)
		{
			Debug.Log("[Message dialog] " + title + ": " + message);
		}
	}
}
