/*
 * Shows a pooled critical-hit sprite above a hero. Either public entry point picks a sprite name,
 * positions the label and punch-scales it with LeanTween. After a 0.1 s pause it fades alpha from
 * 1 to 0 through AValue while rising every frame. When the fade completes, alpha is reset and the
 * object goes back to the "CriLabel" pool.
 */
using UnityEngine;
using System.Collections;

public class CriticalLabelManager : MonoBehaviour
{
    public UISprite UiSprite;
    public float TimePunch;
    public float TimeDisapper;
    public float SpeedRise;
    public Vector3 PunchScaleCri;
    public AnimationCurve Disappear;

    private Transform mTransform;
    private GameObject mGameObject; 

    void Awake()
    {
        mTransform = transform;
        mGameObject = gameObject;
    }

    public void GoCritical(HeroManager target)
    {
        SetPos(target);
        UiSprite.spriteName = "普通暴击";
        GoAni();
    }

    public void GoCriticalSkill(HeroManager target)
    {
        SetPos(target);
        UiSprite.spriteName = "技能暴击";
        GoAni();
    }

    void SetPos(HeroManager target)
    {
        // Scale is set again on each call because a pooled instance keeps the scale its last tween
        // left. The label sits 7.5 units above the hero and 1.37 units to its left.
        mTransform.localScale = new Vector3(0.045f, 0.045f, 1f);
        mTransform.position = target.Transform.position + new Vector3(-1.37f, 7.5f, 0f);
    }

    void GoAni()
    {
        LeanTween.scale(mGameObject, PunchScaleCri, TimePunch).setOnComplete(FRise);

    }

    void FRise()
    {
        StartCoroutine(Rise()); 
    }

    IEnumerator Rise()
    {
        yield return new WaitForSeconds(0.1f);
        LeanTween.value(mGameObject, "AValue", 1f, 0f, TimeDisapper, "ease", Disappear, "onCompleteTarget", mGameObject, "onComplete", "DestroySelf");
        while (true)
        {
            mTransform.Translate(0, SpeedRise * Time.deltaTime, 0);
            yield return null;
        }
    }

    void AValue(float v)
    {
        UiSprite.alpha = v;
    }

    void DestroySelf()
    {
        Reset();
        Breed.Instance().Get("CriLabel").Unspawn(mGameObject);
    }

    void Reset()
    {
        UiSprite.alpha = 1;
    }
}
