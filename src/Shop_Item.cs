/*
 * Shows one shop item's price. Start finds the item's child widgets by name, hides the sell-off
 * button and writes one cost icon and amount. ItemCost and ItemID only store values, and SetCost
 * is called from Start alone, so only costs set before Start runs reach the labels.
 */
using UnityEngine;

public class Shop_Item : MonoBehaviour {

    public int Cost_Gold;
    public int Cost_Tong;
    public int Cost_Lilian;
    public int Cost_Win;
    private int Pic_ID;

    private GameObject Selloff_Btn;
    private GameObject BuyItem_Btn;
    private UILabel Cost_num;
    private UISprite Cost_pic;

    // Use this for initialization
    void Start () {

        // Only direct children are searched, by exact name; a child that is not found leaves its
        // field null.
        foreach(Transform child in gameObject.transform)
        {
            if(child.gameObject.name == "Cost_num")
            {
                Cost_num = child.gameObject.GetComponent<UILabel>();
            }
            else if(child.gameObject.name == "Item_buy_btn")
            {
                BuyItem_Btn = child.gameObject;
            }
            else if(child.gameObject.name == "Item_selloff_btn")
            {
                Selloff_Btn = child.gameObject;
            }
            else if(child.gameObject.name == "Cost")
            {
                Cost_pic = child.gameObject.GetComponent<UISprite>();
            }
        }
        if(Selloff_Btn!=null)
        {
            Selloff_Btn.SetActive(false);
        }
        SetCost();
	}

    public void ItemCost(int tong,int gold,int lilian,int win)
    {
        Cost_Tong = tong;
        Cost_Gold = gold;
        Cost_Lilian = lilian;
        Cost_Win = win;
    }

    public void ItemID(int picId)
    {
        Pic_ID = picId;
    }

    /// <summary>
    /// Checks the costs in the fixed order Tong, Gold, Lilian, Win, and each non-zero cost
    /// overwrites the icon and number. With Gold 50 and Win 3 the label shows 3 with the Win icon.
    /// If all four are 0 the widgets keep their current sprite and text.
    /// </summary>
    private void SetCost()
    {
        if(Cost_Tong != 0)
        {
            Debug.Log(1);
            Cost_pic.spriteName = "coin";
            Cost_num.text = Cost_Tong.ToString();
        }
        if (Cost_Gold != 0)
        {
            Debug.Log(2);
            Cost_pic.spriteName = "gold";
            Cost_num.text = Cost_Gold.ToString();
        }
        if (Cost_Lilian != 0)
        {
            Debug.Log(3);
            Cost_pic.spriteName = "lilian";
            Cost_num.text = Cost_Lilian.ToString();
        }
        if (Cost_Win != 0)
        {
            Debug.Log(4);
            Cost_pic.spriteName = "yingxiongziliao_gongji";
            Cost_num.text = Cost_Win.ToString();
        }

    }


    public void Buyitem()
    {
    }

    /// <summary>
    /// Swaps the buttons after a purchase: the sell-off button appears and the buy button, if
    /// found, is hidden.
    /// </summary>
    private void BuyItemOK()
    {
        Selloff_Btn.SetActive(true);
        if (BuyItem_Btn != null)
        {
            BuyItem_Btn.SetActive(false);
        }   
    }

    private void BuyItemFiled()
    {
    }

}
