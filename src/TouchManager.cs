/*
 * Tracks the finger IDs of touches that began outside UI elements. SetTouch updates the list once
 * per frame. CheckTouch tells whether any tracked finger is down, and GetTouch tells whether the
 * most recently added one lies on the right half of the screen. ClearTouches empties the list, for
 * example when play resumes after a continue.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class TouchManager : MonoBehaviour
{
    public static TouchManager Instance;
    EventSystem evSys;
    /// <summary>
    /// Finger IDs in the order their touches began; the last entry is the newest.
    /// </summary>
    List<int> touches = new List<int>();
    /// <summary>
    /// Computed once, when the component is created. For example, a 1080-pixel-wide screen gives a
    /// split at 540.
    /// </summary>
    float middleX = Screen.width / 2f;
    void Start()
    {
        Instance = this;
        evSys = EventSystem.current;
    }

    public bool CheckTouch
    {
        get
        {
            return touches.Count > 0;
        }
    }

    /// <summary>
    /// Call once per frame: touches that begin over a UI element are never recorded, and ended or
    /// cancelled ones are dropped by finger ID.
    /// </summary>
    public void SetTouch()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                if (!evSys.IsPointerOverGameObject(Input.GetTouch(i).fingerId))
                {
                    touches.Add(Input.GetTouch(i).fingerId);
                }
            }
            if (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
            {
                // List.Remove drops only the first matching ID and ignores IDs that are not in the
                // list, such as a touch that began over UI.
                touches.Remove(Input.GetTouch(i).fingerId);
            }
        }
    }

    /// <summary>
    /// Needs at least one tracked ID whenever a touch is present, since it reads the last entry;
    /// CheckTouch tells callers when that holds.
    /// </summary>
    public bool GetTouch()
    {
        for (int i = 0; i < Input.touchCount; i++) 
        {
            if (Input.GetTouch(i).fingerId == touches[touches.Count - 1])
            {
                // The comparison is strictly greater, so a touch exactly on the midline counts as
                // left.
                return Input.GetTouch(i).position.x > middleX;
            }
        }
        // Reached when no current touch has the newest tracked ID, or when there are no touches.
        return false;
    }

    public void ClearTouches()
    {
        touches.Clear();
    }
}
