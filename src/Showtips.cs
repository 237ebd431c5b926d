/*
 * Shows a tip panel over a clicked shop item. Each left-button release restarts the GetInfo
 * coroutine, which reads NGUI's UICamera.selectedObject. For an object tagged Shop_Item it
 * activates ShowtipsObj, scales it in, moves it onto the item and has the item's ItemInfo fill the
 * text. For any other selected object it shrinks the panel. A tip shrinks five seconds after its
 * click unless a later click restarts the coroutine first.
 */
using UnityEngine;
using System.Collections;

public class Showtips : MonoBehaviour 
{
 
    public Transform ShowtipsObj;
    
    //提示面板显示三个文字内容
    public UILabel ImagenumLabel;
    public UILabel ImagenameLabel;
    public UILabel ImagecostLabel;

    //物品编号
    private int imageNum;

    //物品名称
    private string imageName;

    //物品价格
    private int imageCost;

    //选中的物体
    private GameObject selectionGameObject;

    public Transform FatherTransform;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonUp(0))
        {
            // Stopping first cancels the previous click's five-second wait, so only the latest
            // click can shrink the panel.
            StopAllCoroutines();
            StartCoroutine(GetInfo());
        }

    }


    IEnumerator GetInfo()
    {
        if (ShowtipsObj == null)
        {
            yield break;
        }


        // With nothing selected the checks below are skipped, and the coroutine only waits and
        // then shrinks the panel.
        selectionGameObject = UICamera.selectedObject;

        if (selectionGameObject != null )
        {
            if (selectionGameObject.transform.tag == "Shop_Item")
            {
                ShowtipsObj.gameObject.SetActive(true);
                // Scales to 1 on x and y over 0.1 seconds.
                LeanTween.scale(ShowtipsObj.gameObject, new Vector3(1,1,0), 0.1f).setEase(LeanTweenType.easeInExpo);  
                ShowtipsObj.position = selectionGameObject.transform.position ;
                selectionGameObject.transform.GetComponent<ItemInfo>().SetInfo();
            }
            else
            {
                LeanTween.scale(ShowtipsObj.gameObject, new Vector3(0,0,0), 0.5f).setEase(LeanTweenType.easeInBounce);  
                StopAllCoroutines();
            }
        }

       
        yield return new WaitForSeconds(5);
        LeanTween.scale(ShowtipsObj.gameObject, new Vector3(0, 0, 0), 0.5f).setEase(LeanTweenType.easeInBounce);
    }

    /// <summary>
    /// Hides the panel at once and cancels any pending shrink.
    /// </summary>
    public void Clear()
    {
        Debug.Log("Clear!!");

        ShowtipsObj.gameObject.SetActive(false);
        StopAllCoroutines();
    }
    

}
