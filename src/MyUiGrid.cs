using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of seats of the line-up board: its cards sit side by side, cellWidth apart, in seat
/// order. A card dragged out leaves the row (ItemRemove) and the rest close up (ReSort_Null); a card
/// dropped on it takes the seat nearest to where it was dropped (ReSort_BasePos) or the next free
/// one (ReSort_Auto). With tween the cards slide to their seats.
/// </summary>
public class MyUiGrid : MonoBehaviour
{
    public float cellWidth = 150f;
    private const float TweenTime = 0.2f;
    private readonly List<GameObject> items = new List<GameObject>();

    public void ItemRemove(GameObject item)
    {
        items.Remove(item);
    }

    /// <summary>Closes the gaps: every card to its seat in order.</summary>
    public void ReSort_Null(bool tween)
    {
        for (int i = 0; i < items.Count; i++)
        {
            Vector3 pos = new Vector3(i * cellWidth, 0f, 0f);
            if (tween)
            {
                TweenPosition.Begin(items[i], TweenTime, pos);
            }
            else
            {
                items[i].transform.localPosition = pos;
            }
        }
    }

    /// <summary>Seats the card after the others.</summary>
    public void ReSort_Auto(GameObject item, bool tween)
    {
        Add(item, items.Count);
        ReSort_Null(tween);
    }

    /// <summary>Seats the card at the seat nearest to where it lies now.</summary>
    public void ReSort_BasePos(GameObject item, bool tween)
    {
        item.transform.parent = transform;
        int seat = Mathf.Clamp(Mathf.RoundToInt(item.transform.localPosition.x / cellWidth), 0, items.Count);
        Add(item, seat);
        ReSort_Null(tween);
    }

    private void Add(GameObject item, int seat)
    {
        items.Remove(item);
        item.transform.parent = transform;
        items.Insert(Mathf.Min(seat, items.Count), item);
    }
}
