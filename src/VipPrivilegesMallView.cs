/*
 * Two UI pieces for the VIP screens. VipPrivilegesMallView finds its child widgets by path in
 * InitStatic. In AddEvent it turns clicks on the arrow and buy buttons, and press and release on
 * the box sprite, into calls of onClickBtn or upClickBtn carrying the GameObject's name. It also
 * passes reward data on to a VipRewardView. VipReItem is one cell of a charge list holding a
 * ChargeConfig; on Update it writes the name, a description chosen by the player's charge records,
 * an icon, and a price drawn as up to four digit sprites.
 */
using UnityEngine;

public class VipPrivilegesMallView : BaseView
{
    /// <summary>
    /// Receives the object's name for the arrows, the buy button and a press on the box sprite; the
    /// name is the only thing telling a listener which one fired.
    /// </summary>
    public StringDelegate onClickBtn;

    /// <summary>
    /// Receives the box sprite's name when a press on it is released, so a listener can pair it
    /// with the press reported through onClickBtn.
    /// </summary>
    public StringDelegate upClickBtn;
    public GameObject leftBtn;
    public GameObject rightBtn;
    private GameObject buyBtn;
    public UILabel buyLab;
    public UILabel vipContentLabel;
    public UILabel listPriceLabel;
    public UILabel specialOfferLabel;
    public UILabel promptLabel;
    public UISprite spriteVIP1;
    public UISprite spriteVIP2;

    public GameObject sprite_Box;
    public GameObject spriteTip;

    public UISprite buySprite;

    private System.Collections.Generic.List<VipPrItem> rewards;

    private VipRewardView rewardView;
    public ClipView clipView;

    public VipPrivilegesMallView(GameObject go) : base(go) { }

    private System.Collections.Generic.List<VIPGiftConfig> mData;

    /// <summary>
    /// Rebuilds every clip view item only when a different list reference is assigned; changing the
    /// current list in place and assigning it again does not refresh anything.
    /// </summary>
    public System.Collections.Generic.List<VIPGiftConfig> dataSource
    {
        set
        {
            if (mData != value)
            {
                mData = value;
                clipView.ResetAllItem(mData);
            }
        }
    }

    private System.Collections.Generic.List<VIPGiftConfig> _data;

    /// <summary>
    /// Child paths must match the prefab: Find returns null for a missing path, and the .gameObject
    /// or GetComponent call after it would then throw.
    /// </summary>
    protected override void InitStatic()
    {
        this.rightBtn = this.mTrans.Find("Button_right").gameObject;
        this.leftBtn = this.mTrans.Find("Button_left").gameObject;
        this.buyBtn = this.mTrans.Find("Button_buy").gameObject;
        this.buySprite = this.mTrans.Find("Button_buy/Sprite").GetComponent<UISprite>();
        this.buyLab = this.mTrans.Find("Button_buy/Label").GetComponent<UILabel>();
        this.vipContentLabel = this.mTrans.Find("Label_vipContent").GetComponent<UILabel>();
        this.listPriceLabel = this.mTrans.Find("Label_listPrice").GetComponent<UILabel>();
        this.specialOfferLabel = this.mTrans.Find("Label_specialOffer").GetComponent<UILabel>();
        this.promptLabel = this.mTrans.Find("Panel/ItemRoot/Label_content").GetComponent<UILabel>();
        this.sprite_Box = this.mTrans.Find("Sprite_Box").gameObject;
        this.spriteTip = this.mTrans.Find("SpriteTip").gameObject;
        // The left arrow starts hidden, and nothing in this class shows it again.
        NGUITools.SetActive(this.leftBtn, false);

        this.spriteVIP1 = this.mTrans.Find("SpriteVIP/Sprite1").GetComponent<UISprite>();
        this.spriteVIP2 = this.mTrans.Find("SpriteVIP/Sprite2").GetComponent<UISprite>();

        // The reward panel is a child of this view and is filled later through SetRewardVO.
        this.rewardView = new VipRewardView(mTrans.Find("VipReward").gameObject);
    }

    /// <summary>
    /// The arrows and the buy button share one handler, so onClickBtn listeners tell them apart by
    /// the names Button_right, Button_left and Button_buy. needCheckTime is turned off for the two
    /// arrows only, and the buy button keeps MouseClickEvent's default.
    /// </summary>
    protected override void AddEvent()
    {
        MouseClickEvent.Get(this.rightBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(this.rightBtn).needCheckTime = false;
        MouseClickEvent.Get(this.leftBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(this.leftBtn).needCheckTime = false;
        MouseClickEvent.Get(this.buyBtn).onClick = OnBtnClicked;
        // The box sprite uses press and release events rather than a click: the press sends
        // Sprite_Box to onClickBtn and the release sends it to upClickBtn.
        MouseDownEvent.Get(this.sprite_Box).onDown = OnBtnClicked;
        MouseDownEvent.Get(this.sprite_Box).onUP = UpBtnClicked;
    }

    /// <summary>
    /// Does nothing when no listener is set.
    /// </summary>
    private void OnBtnClicked(UnityEngine.GameObject source)
    {
        if (this.onClickBtn != null)
        {
            this.onClickBtn(source.name);
        }
    }

    /// <summary>
    /// A clicked item with no data is switched off again and ignored.
    /// </summary>
    private void OnClickItem(BaseItem source)
    {
        if (source.itemVO == null)
        {
            source.toggleValue = false;
            return;
        }
    }

    private void UpBtnClicked(UnityEngine.GameObject source)
    {
        if (this.upClickBtn != null)
        {
            this.upClickBtn(source.name);
        }
    }

    /// <summary>
    /// A null vo leaves the reward view showing whatever it already had.
    /// </summary>
    public void SetRewardVO(RewardForShow vo, string name)
    {
        if (vo == null)
        {
            return;
        }
        rewardView.SetVO(vo);
    }
}

/// <summary>
/// One cell of the charge list; VipRechargeView's CreateItem builds it, with a ChargeConfig as its
/// VO.
/// </summary>
public class VipReItem : BaseItem
{
    public StringDelegate onClickBtn;

    public ChargeConfig vo;

    private UISprite iconSprite;
    private UILabel name;
    private UILabel content1;
    private UILabel content2;
    private UISprite sprite1;
    private UISprite sprite2;
    private UISprite sprite3;
    private UISprite sprite4;
    private UISprite tuijian;
    private UILabel label;
    private UISprite labelUisprite;
    private UISprite SpriteYuan;

    private bool isLoading = false;
    /// <summary>
    /// Holds the single character of the price currently being placed during Update.
    /// </summary>
    private string digit = string.Empty;
    /// <summary>
    /// Copy of vo.money whose decimal text is split into digit sprite names.
    /// </summary>
    private int price;

    public VipReItem(GameObject go, object itemVO) : base(go, itemVO)
    {
        toggleEnabled = false;
    }

    /// <summary>
    /// Each child is looked up separately, and a missing path only leaves that field null instead
    /// of throwing.
    /// </summary>
    protected override void InitStatic()
    {
        base.InitStatic();

        Transform root = mTrans.Find("Spritebg/Icon");
        if (root != null)
        {
            iconSprite = root.GetComponent<UISprite>();
        }

        root = mTrans.Find("Spritebg/Sprite/Label_name");
        if (root != null)
        {
            name = root.GetComponent<UILabel>();
        }

        root = mTrans.Find("Spritebg/Sprite/Label1");
        if (root != null)
        {
            content1 = root.GetComponent<UILabel>();
        }

        root = mTrans.Find("Spritebg/Sprite/Label2");
        if (root != null)
        {
            content2 = root.GetComponent<UILabel>();
        }
        root = mTrans.Find("Spritebg/Sprite1");
        if (root != null)
        {
            sprite1 = root.GetComponent<UISprite>();
        }
        root = mTrans.Find("Spritebg/Sprite2");
        if (root != null)
        {
            sprite2 = root.GetComponent<UISprite>();
        }
        root = mTrans.Find("Spritebg/Sprite3");
        if (root != null)
        {
            sprite3 = root.GetComponent<UISprite>();
        }
        root = mTrans.Find("Spritebg/Sprite4");
        if (root != null)
        {
            sprite4 = root.GetComponent<UISprite>();
        }
        root = mTrans.Find("Spritebg/tuijian");
        if (root != null)
        {
            tuijian = root.GetComponent<UISprite>();
        }
        root = mTrans.Find("Spritebg/Label");
        if (root != null)
        {
            label = root.GetComponent<UILabel>();
        }
        root = mTrans.Find("Spritebg/LabelSprite");
        if (root != null)
        {
            labelUisprite = root.GetComponent<UISprite>();
        }
		
		root = mTrans.Find("Spritebg/SpriteYuan");
        if (root != null)
        {
            SpriteYuan = root.GetComponent<UISprite>();
        }
    }

    /// <summary>
    /// A VO of another type makes vo null, and Update then writes nothing.
    /// </summary>
    protected override void UpdateItemVO(object itemVO)
    {
        vo = itemVO as ChargeConfig;
        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {
        if (vo != null)
        {
            if (this.name != null)
            {
                this.name.text = vo.Name;
            }

            if (this.content1 != null)
            {
                // The charge record dictionary, keyed by charge id, picks the text: an id with a
                // record shows ItemInfo, and one without a record shows FirstDes.
                if (DataReader.RoleChargeRecConfig.ChargeRecordDic.ContainsKey(vo._id))
                {
                    this.content1.text = vo.ItemInfo;
                }
                else
                {
                    content1.text = vo.FirstDes;
                }
            }

            // The icon sprite name is the letter C followed by ItemIco, so an ItemIco of 12 gives
            // C12.
            UITool.SetCardIcon(iconSprite, "C" + vo.ItemIco);
            // ShowType 0 hides the tuijian sprite and 1 shows it; any other value leaves its alpha
            // as it was.
            if (vo.ShowType == 0)
            {
                tuijian.alpha = 0;
            }
            else if (vo.ShowType == 1)
            {
                tuijian.alpha = 1;
            }

            labelUisprite.alpha = 0;

            // All four digit slots are hidden first. The branch below then reveals one slot per
            // digit, filled right-aligned so the last digit lands in sprite4. Digit characters are
            // used as sprite names, so the atlas needs sprites named 0 to 9.
            SpriteYuan.alpha = 1;
            sprite1.alpha = 0;
            sprite2.alpha = 0;
            sprite4.alpha = 0;
            sprite3.alpha = 0;
            if (vo.money < 10)
            {
                price = vo.money;
                sprite4.alpha = 1;
                for (int i = 0; i < price.ToString().Length; i++)
                {
                    sprite4.spriteName = price.ToString();
                }
            }
            else if (vo.money < 100)
            {
                price = vo.money;
                sprite4.alpha = 1;
                sprite3.alpha = 1;
                // For money 47, index 0 puts 4 in sprite3 and index 1 puts 7 in sprite4.
                for (int i = 0; i < price.ToString().Length; i++)
                {
                    digit = price.ToString().Substring(i, 1);
                    if (i == 0)
                    {
                        sprite3.spriteName = digit;
                    }
                    else
                    {
                        sprite4.spriteName = digit;
                    }
                }
            }
            else if (vo.money >= 100 && vo.money < 1000)
            {
                price = vo.money;
                sprite4.alpha = 1;
                sprite3.alpha = 1;
                sprite2.alpha = 1;
                for (int i = 0; i < price.ToString().Length; i++)
                {
                    digit = price.ToString().Substring(i, 1);
                    if (i == 0)
                    {
                        sprite2.spriteName = digit;
                    }
                    else if (i == 1)
                    {
                        sprite3.spriteName = digit;
                    }
                    else if (i == 2)
                    {
                        sprite4.spriteName = digit;
                    }
                }
            }
            else if (vo.money >= 1000 && vo.money < 10000)
            {
                price = vo.money;
                sprite4.alpha = 1;
                sprite3.alpha = 1;
                sprite2.alpha = 1;
                sprite1.alpha = 1;
                for (int i = 0; i < price.ToString().Length; i++)
                {
                    digit = price.ToString().Substring(i, 1);
                    if (i == 0)
                    {
                        sprite1.spriteName = digit;
                    }
                    else if (i == 1)
                    {
                        sprite2.spriteName = digit;
                    }
                    else if (i == 2)
                    {
                        sprite3.spriteName = digit;
                    }
                    else if (i == 3)
                    {
                        sprite4.spriteName = digit;
                    }
                }
            }
        }
    }
}
