/*
 * Each public method clears openLastView, reloads the UI level and passes a callback that then
 * sends a PureMVC notification opening either the store or the character view's bag tab.
 */
using UnityEngine;
using PureMVC.Patterns;

public class BackToPlace :MonoBehaviour {

    public void ToChouQU()
    {
        SceneControl.Instance.openLastView = false;
        SceneControl.Instance.LoadUILevel(CallBackToChouKa);
    }

    public void ToQianghua()
    {
        SceneControl.Instance.openLastView = false;
        SceneControl.Instance.LoadUILevel(CallBackToQiangHua);
    }

    void CallBackToQiangHua()
    {
        Facade.Instance.SendNotification("OPEN_CHARACTAR", CharactarView.Tab.Bag);
    }

    void CallBackToChouKa()
    {
        Facade.Instance.SendNotification("OPEN_STORE");
    }
}
