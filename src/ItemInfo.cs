using UnityEngine;

/// <summary>
/// What a shop item (an object tagged Shop_Item) tells in the tooltip: its number, name and price.
/// The prefab sets them and the tooltip; SetInfo writes them into its labels.
/// </summary>
public class ItemInfo : MonoBehaviour
{
    public int itemNum;
    public string itemName;
    public int itemCost;
    public Showtips tips;

    public void SetInfo()
    {
        tips.ImagenumLabel.text = itemNum.ToString();
        tips.ImagenameLabel.text = itemName;
        tips.ImagecostLabel.text = itemCost.ToString();
    }
}
