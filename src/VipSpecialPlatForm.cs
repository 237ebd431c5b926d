/*
 * Unity component holding a CallBack action, plus a coroutine that waits five seconds and then
 * runs a given action if it isn't null.
 */
using System.Collections;
using UnityEngine;
/// <summary>
/// 需要对特殊版本进行单独处理的东西。
/// </summary>
public class VipSpecialPlatForm : MonoBehaviour
{
    public System.Action CallBack;

    public VipSpecialPlatForm()
    {
    }

    public IEnumerator WaitForLoadAgain(System.Action go)
    {
        yield return new WaitForSeconds(5);
        if (go != null)
            go();
        yield break;
    }

    void OnApplicationFocus()
    {
    }

}
