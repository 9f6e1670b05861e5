// Stand-in for Unity's UnityEngine.UI controls (Button, Slider, ScrollRect, HorizontalLayoutGroup):
// the state and behaviour the game scripts rely on, no drawing. Clicks come from the host
// (it invokes Button.onClick); ScrollRect reads the touches itself. UI runs on unscaled time.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public bool interactable = true;
	}

	public class Slider : MonoBehaviour
	{
		public float minValue = 0f;
		public float maxValue = 1f;
		[SerializeField] private float m_Value;

		/// <summary>Clamped between minValue and maxValue.</summary>
		public float value
		{
			get { return m_Value; }
			set { m_Value = value < minValue ? minValue : (value > maxValue ? maxValue : value); }
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public bool horizontal = true;
		public bool inertia = true;
		public float decelerationRate = 0.135f;

		[System.NonSerialized] private Vector2 m_Velocity;
		[System.NonSerialized] private bool dragging;
		[System.NonSerialized] private int dragFinger;

		/// <summary>Content speed in units per second (x only: the carousel scrolls sideways).</summary>
		public Vector2 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		public void StopMovement() { m_Velocity = new Vector2(0f, 0f); }

		private void Update()
		{
			float dt = Time.unscaledDeltaTime;
			bool seen = false;
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch t = Input.GetTouch(i);
				if (!dragging && t.phase == TouchPhase.Began)
				{
					if (Host.PointerOverUI) continue;
					dragging = true;
					dragFinger = t.fingerId;
					seen = true;
					StopMovement();
				}
				else if (dragging && t.fingerId == dragFinger)
				{
					seen = true;
					if (t.phase == TouchPhase.Moved)
					{
						if (horizontal && content != null)
						{
							Vector2 p = content.anchoredPosition;
							p.x += t.deltaPosition.x;
							content.anchoredPosition = p;
							m_Velocity = new Vector2(dt > 0f ? t.deltaPosition.x / dt : 0f, 0f);
						}
					}
					else if (t.phase == TouchPhase.Stationary)
					{
						StopMovement();
					}
					else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
					{
						dragging = false;
					}
				}
			}
			if (dragging && !seen) dragging = false; // the finger vanished: release

			if (dragging || (m_Velocity.x == 0f && m_Velocity.y == 0f)) return;
			if (!inertia || !horizontal || content == null)
			{
				StopMovement();
				return;
			}
			Vector2 pos = content.anchoredPosition;
			pos.x += m_Velocity.x * dt;
			content.anchoredPosition = pos;
			m_Velocity = new Vector2(m_Velocity.x * Mathf.Pow(decelerationRate, dt), 0f);
			if (Mathf.Abs(m_Velocity.x) < 1f) StopMovement();
		}
	}

	public class HorizontalLayoutGroup : MonoBehaviour
	{
		public float spacing;

		/// <summary>Lays the active children out in child order at x = i * spacing, y = 0.</summary>
		private void LateUpdate()
		{
			Transform t = transform;
			int n = 0;
			for (int i = 0; i < t.childCount; i++)
			{
				Transform c = t.GetChild(i);
				if (!c.gameObject.activeSelf) continue;
				Vector3 p = c.localPosition;
				c.localPosition = new Vector3(n * spacing, 0f, p.z);
				n++;
			}
		}
	}
}
