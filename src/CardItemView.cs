/*
 * Fills in a hero card widget from a HeroConfig. InitStatic finds the child widgets once, and
 * leaves the optional ones null when they are missing. Show and UpdateItemVO both funnel into
 * Update. Update draws the stars, name, job icons, card art and the frame layers that depend on
 * ZhuLingLevel, or resets the card to an empty state when no config is bound. SetSpecialType adds
 * the localized hero-type caption and icon when the card has a Texing child.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardItemView : BaseItem
{
    UITexture bgTex;
    UITexture iconTex;
    GameObject nameLabel;
    UILabel leaderShipLabel;
    UIWidget cardBg;
    UISprite job;
    UISprite zhulingSprite;
    UISprite sprite_biankuang;

    UISprite jobSprite;

    private List<UISprite> starList;
    private List<UISprite> names;
    private UISprite foreignName;
    public UISprite SpecialImage;
    UILabel SpecialDes;

    private HeroConfig vo;
    /// <summary>
    /// Read only inside Update, so set it before Show or UpdateItemVO; true loads the texture key
    /// with "Gold" appended.
    /// </summary>
    public bool isGold;//金卡判断

    public CardItemView(GameObject go, object itemVO)
        : base(go, itemVO)
    {

    }

    /// <summary>
    /// Star/star0..star4, Sprite_Job, Background, Icon and Name must exist or Find/GetComponent
    /// fails. LeaderShip, CardBg, Texing, Sprite_JobSign, Sprite_Zhuling and sprite_biankuang are
    /// optional, and Update skips whichever stay null.
    /// </summary>
    protected override void InitStatic()
    {
        base.InitStatic();
        bgTex = mTrans.Find("Background").GetComponent<UITexture>();
        iconTex = mTrans.Find("Icon").GetComponent<UITexture>();
        nameLabel = mTrans.Find("Name").gameObject;
        var tfName = mTrans.Find("ForeignName");
        foreignName = (tfName == null) ? null : mTrans.Find("ForeignName").GetComponent<UISprite>();

        // English and Vietnam show one whole-name sprite; other languages use up to four
        // per-character sprites. In those two languages names stays null, and Update relies on the
        // same language test to avoid touching it.
        if (Localization.language == "English" || Localization.language == "Vietnam")
        {
            nameLabel.gameObject.SetActive(false);
            if (foreignName != null)
            {
                foreignName.gameObject.SetActive(true);
            }
        }
        else
        {
            nameLabel.gameObject.SetActive(true);
            if (foreignName != null)
            {
                foreignName.gameObject.SetActive(false);
            }


            names = new List<UISprite>();
            // Only Name1 is checked; when it exists, Name2..Name4 are assumed to exist as well.
            if (mTrans.Find("Name/Name1") != null)
            {
                for (var i = 0; i < 4; i++)
                {
                    names.Add(mTrans.Find("Name/Name" + (i + 1)).GetComponent<UISprite>());
                    names[i].spriteName = string.Empty;
                }
            }
        }


        job = mTrans.Find("Sprite_Job").GetComponent<UISprite>();
        starList = new List<UISprite>();
        for (var i = 0; i < 5; i++)
        {
            starList.Add(mTrans.Find("Star/star" + i).GetComponent<UISprite>());
        }
        starList[0].spriteName = "star1";

        Transform t = mTrans.Find("LeaderShip");
        if (t != null)
        {
            leaderShipLabel = t.GetComponent<UILabel>();

        }

        t = mTrans.Find("CardBg");
        if (t != null)
        {
            cardBg = t.GetComponent<UIWidget>();
        }


        t = mTrans.Find("Texing");
        if (t != null)
        {
            SpecialImage = t.Find("sprite").GetComponent<UISprite>();
            SpecialDes = t.Find("Label").GetComponent<UILabel>();

        }

        t = mTrans.Find("Sprite_JobSign");//职业
        if (t != null)
        {
            jobSprite = t.GetComponent<UISprite>();
        }
        t = mTrans.Find("Sprite_Zhuling");
        if (t != null)
        {
            zhulingSprite = t.GetComponent<UISprite>();
        }
        t = mTrans.Find("sprite_biankuang");
        if (t != null)
        {
            sprite_biankuang = t.GetComponent<UISprite>();
        }


    }

    /// <summary>
    /// Redraws after the base show logic so a card shown again reflects the current vo.
    /// </summary>
    public override void Show(bool isShow)
    {
        base.Show(isShow);
        Update();
    }

    protected override void UpdateItemVO(object itemVO)
    {
        base.UpdateItemVO(itemVO);
        // Any itemVO that is not a HeroConfig leaves vo null, and Update then takes the empty-card
        // branch.
        vo = itemVO as HeroConfig;
        Update();
    }

    public override void Update()
    {
        if(vo != null)
        { 
        var lvData = vo.LvData;
        var quality = lvData.Quality;//品阶值
        // Two quality steps make one star, rounded up: quality 3 gives 2 stars, quality 4 gives 2,
        // quality 5 gives 3.
        var starCount = (quality + 1) / 2;
        var maxStar = (vo.MaxQuality + 1) / 2;//英雄进阶后最大颗星



        if (starList != null)
        {
            // Star 0 is always full, even at quality 0, because the loop below starts at index 1.
            starList[0].spriteName = "star1";
            starList[0].alpha = 1f;
            // Each remaining slot is full, half ("star0") or desaturated, or hidden by alpha 0.
            // Example: quality 4 and MaxQuality 7 give starCount 2 and maxStar 4. Index 1 is full;
            // index 2 matches starCount with even quality, so it is half; index 3 is below
            // maxStar, so it is desaturated; index 4 is hidden.
            for (var i = 1; i < 5; i++)
            {
                starList[i].alpha = 1f;
                if (i < starCount)
                {
                    starList[i].spriteName = "star1";
                    continue;
                }
                if (i == starCount && quality % 2 == 0)
                {
                    starList[i].spriteName = "star0";
                    continue;
                }
                if (i < maxStar)
                {
                    starList[i].spriteName = "stardesat";
                    continue;
                }
                starList[i].alpha = 0;
            }
        }

        //职业伏
        if (jobSprite != null)
        {
            jobSprite.spriteName = "jobShort" + vo.Character;
        }

        //添加英文名处理
        if (Localization.language == "English" || Localization.language == "Vietnam")
        {
            if (foreignName != null)
            {
                foreignName.spriteName = vo.Name;
                foreignName.MakePixelPerfect();
            }
        }
        else if (names.Count > 0)
        {
            var len = vo.Name.Length;
            var slotCount = names.Count;
            // Maps the name one character per slot, and each character is the sprite name. A
            // two-character name fills slots 0-1 and clears 2-3, and characters beyond the fourth
            // are not shown.
            for (var i = 0; i < slotCount; i++)
            {
                if (i < len)
                {
                    names[i].spriteName = vo.Name.Substring(i, 1);
                    continue;
                }
                names[i].spriteName = string.Empty;
            }
        }

        // This bump happens after the stars are drawn, so it changes only the icon texture key,
        // not the star row.
        if (Config.GetIsFirstCardName(vo.Name))
        {
            if (starCount == 2)
            {
                starCount = 3;
            }
        }


        if (isGold)
        {
            // The key is "C" + CardId + starCount, e.g. CardId 12 with 3 stars gives "C123" or
            // "C123Gold".
            TextureManager.Instance.card.SetTexture("C" + vo.CardId + starCount + "Gold", iconTex);
        }
        else
        {
            TextureManager.Instance.card.SetTexture("C" + vo.CardId + starCount, iconTex);

        }
        //卡牌框
        var zling = vo.ZhuLingLevel;
        // The frame background has six ZhuLingLevel tiers: below 1, 1-2, 3-5, 6-9, 10-14 and
        // 15-19. Above 19 no branch matches and bgTex keeps its previous texture. Example: level 7
        // falls in 6-9 and loads "kapai_paikuang3".
        if (zling < 1)
        {
            string s = zling == 0 ? ("kapai_paikuang") : ("kapai_paikuang");
            TextureManager.Instance.cardBg.SetTexture(s, bgTex);
        }
        else if (zling > 0 && zling <= 2)
        {
            string s = zling == 0 ? ("kapai_paikuang") : ("kapai_paikuang1");
            TextureManager.Instance.cardBg.SetTexture(s, bgTex);
        }
        else if (zling > 2 && zling <= 5)
        {
            string s = zling == 0 ? ("kapai_paikuang") : ("kapai_paikuang2");
            TextureManager.Instance.cardBg.SetTexture(s, bgTex);
        }
        else if (zling > 5 && zling <= 9)
        {
            string s = zling == 0 ? ("kapai_paikuang") : ("kapai_paikuang3");
            TextureManager.Instance.cardBg.SetTexture(s, bgTex);
        }
        else if (zling > 9 && zling <= 14)
        {
            string s = zling == 0 ? ("kapai_paikuang") : ("kapai_paikuang4");
            TextureManager.Instance.cardBg.SetTexture(s, bgTex);
        }
        else if (zling > 14 && zling <= 19)
        {
            string s = zling == 0 ? ("kapai_paikuang") : ("kapai_paikuang5");
            TextureManager.Instance.cardBg.SetTexture(s, bgTex);
        }




        job.spriteName = "job" + vo.Character;

        SetSpecialType(vo);

        // The leadership label is shown only when a config is bound; the empty-card branch hides
        // it again.
        if (leaderShipLabel != null)
        {
            NGUITools.SetActive(leaderShipLabel.cachedGameObject, true);

            leaderShipLabel.text = lvData.Leadership.ToString();
        }


        if (cardBg != null)
        {
            // CardBg is hidden while a card is bound and made visible again by the empty-card
            // branch.
            cardBg.alpha = 0;
        }

        if (zhulingSprite != null)
        {
            zhulingSprite.alpha = 1;
            // Uses the same level tiers as the frame background, so level 7 gives "zhuling4";
            // above 19 the sprite name is left unchanged.
            if (zling < 1)
            {
                zhulingSprite.spriteName = "zhuling1";
            }
            else if (zling > 0 && zling <= 2)
            {
                zhulingSprite.spriteName = "zhuling2";
            }
            else if (zling > 2 && zling <= 5)
            {
                zhulingSprite.spriteName = "zhuling3";
            }
            else if (zling > 5 && zling <= 9)
            {
                zhulingSprite.spriteName = "zhuling4";
            }
            else if (zling > 9 && zling <= 14)
            {
                zhulingSprite.spriteName = "zhuling5";
            }
            else if (zling > 14 && zling <= 19)
            {
                zhulingSprite.spriteName = "zhuling6";
            }
        }

        if (sprite_biankuang != null)
        {
            // Hidden first, so any level not listed below shows no overlay.
            sprite_biankuang.alpha = 0;
            // Certain levels inside each tier turn on an overlay graded 1-4. For example, 7 and 16
            // give grade 1, 8 gives grade 2, 9 gives grade 3, and 14 and 19 give grade 4. Level 7
            // thus draws NoteLingSpriteName1 over the "kapai_paikuang3" frame.
            switch (zling)
            {
                case 2:
                case 4:
                case 7:
                case 11:
                case 16:
                    sprite_biankuang.spriteName = "NoteLingSpriteName1";
                    sprite_biankuang.alpha = 1;
                    break;
                case 5:
                case 8:
                case 12:
                case 17:
                    sprite_biankuang.spriteName = "NoteLingSpriteName2";
                    sprite_biankuang.alpha = 1;
                    break;
                case 9:
                case 13:
                case 18:
                    sprite_biankuang.spriteName = "NoteLingSpriteName3";
                    sprite_biankuang.alpha = 1;
                    break;
                case 14:
                case 19:
                    sprite_biankuang.spriteName = "NoteLingSpriteName4";
                    sprite_biankuang.alpha = 1;
                    break;
                default:
                    break;
            }
        }
    }
    else
    {
               
        // The empty-card state leaves the icon and background textures as they were and only
        // adjusts these four optional widgets.
        if (leaderShipLabel != null)
        {
            NGUITools.SetActive(leaderShipLabel.cachedGameObject, false);
           
        }

        if (cardBg != null)
        {
            cardBg.alpha = 1;
        }

        if (zhulingSprite != null)
        {
            zhulingSprite.spriteName = "zhuling1";
        }

        if (sprite_biankuang != null)
        {
            sprite_biankuang.alpha = 0;
        }

    }
    }


    /// <summary>
    /// Does nothing when the card lacks the Texing widgets. Otherwise it re-enables both widgets,
    /// because an earlier undefined-type card may have disabled them.
    /// </summary>
    void SetSpecialType(HeroConfig config)
    {
        if (SpecialDes == null || SpecialImage == null)
        {
            return;
        }
        else
        {
            SpecialDes.enabled = true;
            SpecialImage.enabled = true;
        }
        // Each role shares one icon across its three grades, and the caption is the localized role
        // plus the localized grade in parentheses. Any HeroType value not listed throws
        // ArgumentOutOfRangeException.
        switch ((HeroType)config.BaseData.HeroType)
        {
            case HeroType.weidin:
                Debug.Log("----------该卡片未定义------------");
                SpecialDes.enabled = false;
                SpecialImage.enabled = false;
                break;
            case HeroType.RoudunLow:
                SpecialDes.text = Localization.Get("肉盾") + "(" + Localization.Get("初级") + ")";
                SpecialImage.spriteName = "HeroClass1";
                break;
            case HeroType.RoudunNormal:
                SpecialDes.text = Localization.Get("肉盾") + "(" + Localization.Get("中级") + ")";
                SpecialImage.spriteName = "HeroClass1";
                break;
            case HeroType.RoudunHeight:
                SpecialDes.text = Localization.Get("肉盾") + "(" + Localization.Get("高级") + ")";
                SpecialImage.spriteName = "HeroClass1";
                break;
            case HeroType.FuzhuLow:
                SpecialDes.text = Localization.Get("辅助") + "(" + Localization.Get("初级") + ")";
                SpecialImage.spriteName = "HeroClass2";
                break;
            case HeroType.FuzhuNormal:
                SpecialDes.text = Localization.Get("辅助") + "(" + Localization.Get("中级") + ")";
                SpecialImage.spriteName = "HeroClass2";
                break;
            case HeroType.Fuzhuheight:
                SpecialDes.text = Localization.Get("辅助") + "(" + Localization.Get("高级") + ")";
                SpecialImage.spriteName = "HeroClass2";
                break;
            case HeroType.QungongLow:
                SpecialDes.text = Localization.Get("群攻") + "(" + Localization.Get("初级") + ")";
                SpecialImage.spriteName = "HeroClass4";
                break;
            case HeroType.QungongNormal:
                SpecialDes.text = Localization.Get("群攻") + "(" + Localization.Get("中级") + ")";
                SpecialImage.spriteName = "HeroClass4";
                break;
            case HeroType.QungongHeight:
                SpecialDes.text = Localization.Get("群攻") + "(" + Localization.Get("高级") + ")";
                SpecialImage.spriteName = "HeroClass4";
                break;
            case HeroType.ZhiliaoLow:
                SpecialDes.text = Localization.Get("治疗") + "(" + Localization.Get("初级") + ")";
                SpecialImage.spriteName = "HeroClass3";
                break;
            case HeroType.ZhiliaoNormal:
                SpecialDes.text = Localization.Get("治疗") + "(" + Localization.Get("中级") + ")";
                SpecialImage.spriteName = "HeroClass3";
                break;
            case HeroType.ZhiliaoHeight:
                SpecialDes.text = Localization.Get("治疗") + "(" + Localization.Get("高级") + ")";
                SpecialImage.spriteName = "HeroClass3";
                break;
            case HeroType.MengjiangLow:
                SpecialDes.text = Localization.Get("虎将") + "(" + Localization.Get("初级") + ")";
                SpecialImage.spriteName = "HeroClass5";
                break;
            case HeroType.MengjiangNormal:
                SpecialDes.text = Localization.Get("虎将") + "(" + Localization.Get("中级") + ")";
                SpecialImage.spriteName = "HeroClass5";
                break;
            case HeroType.MengjiangHeight:
                SpecialDes.text = Localization.Get("虎将") + "(" + Localization.Get("高级") + ")";
                SpecialImage.spriteName = "HeroClass5";
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
