using System.Collections.Generic;
using UnityEngine;

// Stands in for a card on the battle line-up board: the cards on the board and their deselection.
public class CardItem : MonoBehaviour
{
    /// <summary>The cards on the board.</summary>
    public static List<CardItem> CList = new List<CardItem>();

    void Awake()
    {
        CList.Add(this);
    }

    void OnDestroy()
    {
        CList.Remove(this);
    }

    /// <summary>Deselects every card of the board.</summary>
    public static void SetOff()
    {
    }
}
