// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: only "is this touch over UI?",
// answered by the host for its one finger (Host.PointerOverUI is true in the frames of a click on
// a button, or of a tap on a visible screen or button).
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		private static EventSystem s_Current;

		/// <summary>The enabled event system, or null when none is alive.</summary>
		public static EventSystem current
		{
			get { return s_Current != null ? s_Current : null; }
			set { s_Current = value; }
		}

		private void Awake() { if (current == null) s_Current = this; }
		private void OnEnable() { s_Current = this; }
		private void OnDisable() { if (ReferenceEquals(s_Current, this)) s_Current = null; }
		private void OnDestroy() { if (ReferenceEquals(s_Current, this)) s_Current = null; }

		public bool IsPointerOverGameObject(int pointerId) { return pointerId == 0 && Host.PointerOverUI; }
	}
}
