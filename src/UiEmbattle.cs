using UnityEngine;

// Stands in for the battle line-up board: the card being dragged, the first row and the board's hints.
public class UiEmbattle : MonoBehaviour
{
    /// <summary>Whether the line-up being set is the arena defence.</summary>
    public static bool IsDefence;
    public bool Draging;
    public GameObject DragObj;
    /// <summary>The guide hint of the drag step.</summary>
    public GameObject Guide8;
    public MyUiGrid Row1;

    /// <summary>Shows the card as the selected one.</summary>
    public void SelectCard(CardItem card, bool isSelect)
    {
    }

    /// <summary>Shows which seats are taken.</summary>
    public void SetSeatsEffect()
    {
    }

    /// <summary>Warns when the line-up is not complete.</summary>
    public void CheckWarningTips()
    {
    }
}
