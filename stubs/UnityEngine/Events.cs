// Part of the Unity engine stand-in, written from what the game's scripts call: UnityAction and
// UnityEvent. The listeners are kept as delegates in UnityEventBase.listeners, in the order they
// were added, so that Instantiate can copy them and point them at the copy's components, and the
// host can see what a button calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		internal List<Delegate> listeners = new List<Delegate>();

		/// <summary>the listeners, in call order.</summary>
		public List<Delegate> Listeners
		{
			get { return listeners; }
			set { listeners = value; }
		}

		protected void AddDelegate(Delegate call) { listeners.Add(call); }

		/// <summary>Invoke calls the listeners there were when it began; an exception stops it and goes to the caller.</summary>
		protected Delegate[] Calls() { return listeners.ToArray(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddDelegate(call); }

		public void Invoke()
		{
			foreach (UnityAction call in Calls()) call();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddDelegate(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in Calls()) call(arg0);
		}
	}
}
