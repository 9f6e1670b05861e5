// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent): plain callback lists.
// Runtime listeners live in a non-serialized field, so a cloned component gets an empty event.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[System.Serializable]
	public class UnityEvent
	{
		[System.NonSerialized] private List<UnityAction> listeners;
		private List<UnityAction> L => listeners ??= new List<UnityAction>();

		public void AddListener(UnityAction call) { if (call != null) L.Add(call); }
		public void RemoveListener(UnityAction call) { L.Remove(call); }
		public void RemoveAllListeners() { L.Clear(); }

		/// <summary>Calls every listener added so far, in order (on a copy of the list).</summary>
		public void Invoke()
		{
			foreach (UnityAction a in L.ToArray()) a();
		}
	}
}
