using System;
using UnityEngine;

// A menu's scroll view that a finger drags: one touch moving up scrolls the content up
[Serializable]
public class ScrollViewMobileTouchDirector : MonoBehaviour
{
	public float scrollSpeed = 1f;
	
	[NonSerialized]
	private Vector2 scrollPosition = Vector2.zero;
	
	[NonSerialized]
	private Vector2 lastTouchPosition;
	
	// The content's height past the view, once known (BeginScrollView with a view rectangle)
	[NonSerialized]
	private float maxScroll = -1;
	
	public virtual void SetScrollSpeed(float speed)
	{
		scrollSpeed = speed;
	}
	
	public virtual Vector2 UpdateScrollPos()
	{
		Touch[] touches = Input.touches;
		if(1 == touches.Length)
		{
			if(TouchPhase.Moved == touches[0].phase)
			{
				// Screen y grows upward, scroll y downward
				scrollPosition.y += (touches[0].position.y - lastTouchPosition.y) * scrollSpeed;
				if(maxScroll >= 0 && scrollPosition.y > maxScroll)
					scrollPosition.y = maxScroll;
				if(scrollPosition.y < 0)
					scrollPosition.y = 0;
			}
			lastTouchPosition = touches[0].position;
		}
		return scrollPosition;
	}
	
	// Inside GUILayout.BeginArea; closed with GUILayout.EndScrollView
	public virtual Vector2 BeginScrollView()
	{
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		return scrollPosition;
	}
	
	// Closed with GUI.EndScrollView
	public virtual Vector2 BeginScrollView(Rect position, Rect viewRect)
	{
		maxScroll = Mathf.Max(0, viewRect.height - position.height);
		scrollPosition = GUI.BeginScrollView(position, scrollPosition, viewRect);
		return scrollPosition;
	}
}
