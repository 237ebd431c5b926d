/*
 * Shows the wish tree panel: four progress points with matching word sprites and a reward slot,
 * filled from a WishConfig fetched from the server. The first Show with no config loaded triggers
 * the fetch. The reply stores the config, shows its rewards and lights points by level. Claiming
 * requires a loaded config, and after the reward arrives the config is fetched again to refresh
 * the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Sollavio.Util;

public class WishTreeView : BaseView
    {
        public StringDelegate onClickBtn;
        RewardSlotView rewardView;
        List<UISprite> points;
        List<UISprite> words;
        private WishConfig data;
        public GameObject GetBtn;
#region 越南的背景
        private GameObject wishTreeBg;
        private GameObject wishTreeSp;
#endregion
        public WishTreeView(GameObject go)
            : base(go)
        { 
        }

        protected override void InitStatic()
        {
            rewardView = new RewardSlotView(this.mTrans.Find("Sprite/Sprite/SpriteBg/Rewards").gameObject);
            GetBtn = mTrans.Find("Sprite/Sprite/SpriteBg/Buttonbg").gameObject;
            points = new List<UISprite>();
            words = new List<UISprite>();
            // All four points and words start hidden and are revealed only by ShowWishConfig.
            for (int i = 0; i < 4; i++)
            {
                points.Add(mTrans.Find("Sprite/Sprite/SpriteBg/Points/Point" + i).GetComponent<UISprite>());
				points[i].alpha=0;
                words.Add(mTrans.Find("Sprite/Sprite/SpriteBg/Words/word" + i + "/Sprite").GetComponent<UISprite>());
				words[i].alpha=0;
            }
			
#region 越南背景
            wishTreeBg = mTrans.Find("Sprite/Sprite/SpriteBg/Buttonbg/BackgroundV").gameObject;
            wishTreeSp = mTrans.Find("Sprite/Sprite/SpriteBg/Buttonbg/SpriteW").gameObject;
            // Under the Vietnam language, the button's alternate background replaces its default
            // sprite.
            if (Localization.language == "Vietnam")
            {
                this.wishTreeSp.SetActive(false);
                this.wishTreeBg.SetActive(true);
            }
#endregion
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            GetBtn.Get(1).onClick = ClickHander;
        }

        void ClickHander(GameObject source)
        {
                // Clicks before the first config reply arrives are ignored.
                if (this.data != null)
                {
                    UITool.ShowLoading(true, true);
                    Cmds1.GetWishReward(this.data._id, _data =>
                        {
                            UIDataManager.Instance.AddRewardData(_data, false, true);
                            UITool.ShowLoading(false, true);
                            UITool.ShowFloatMsg(Localization.Get("领取成功"), 2f);
                            // After the reward is added, the red dot follows the WishTree news
                            // flag.
                            if (MainSceneManager.HasNews[(int)NoticeTypeEnum.WishTree])
                            {
                                NewActivityMediator.Instance.view.sprite_redXuYuan.SetActive(true);
                            }
                            else
                            {
                                NewActivityMediator.Instance.view.sprite_redXuYuan.SetActive(false);
                            }
                            this.ShowWishConfig();
                        });
                }
        }

        public override void Show(bool isShow)
        {
            base.Show(isShow);
			if (isShow&&data == null) {
				ShowWishConfig ();
			}

        }

        void ShowWishConfig()
        {
            Cmds1.GetWishConfig(_data =>
                {
                    this.data = _data;
                    rewardView.SetVO(_data.Rewards);
                    // The config's _id is read as the level and lights that many points from the
                    // first, e.g. "2" lights points 0 and 1. Nothing here is turned back off, and
                    // a non-numeric _id makes int.Parse throw.
                    int level = int.Parse(this.data._id);
                    for (int i = 0; i < level; i++)
                    {
                        this.points[i].alpha =1f;
						this.words[i].alpha=1f;
                    }

                });
        }


    }
