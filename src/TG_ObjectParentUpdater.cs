/*
 * Every frame, recentres the object it sits on so its x stays small, while each child keeps its
 * world position.
 */
using UnityEngine;

public class TG_ObjectParentUpdater : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		ResetPosition();
	}

	protected virtual void UpdateObjects()
	{
		int n = transform.childCount;
		for (int i = n - 1; i >= 0; i--)
		{
			Transform child = transform.GetChild(i);
			Vector3 tmpPos = child.position;
			Vector3 viewPos = Camera.main.WorldToViewportPoint(tmpPos);
			if (viewPos.x < -0.5f)
			{
			}

		}
	}

	protected void ResetPosition()
	{
		if (Mathf.Abs(transform.position.x) > 1000f)
		{
			Vector3 tmpPos = transform.position;
			// E.g. with the parent at x 1200 and a child at world x 1205, the parent goes to 0 and
			// adding 1200 puts the child back at 1205.
			float tmpPosX = tmpPos.x;
			tmpPos.x = 0f;
			transform.position = tmpPos;
			int i;
			int n = transform.childCount;
			for (i = 0; i < n; ++i)
			{
				Transform child = transform.GetChild(i);
				tmpPos = child.position;
				tmpPos.x += tmpPosX;
				child.position = tmpPos;
			}
		}
	}
}
