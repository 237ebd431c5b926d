/*
 * Drives the intrusion activity panel. It shows a token count as a current/max label with a bar, a
 * total fight value and a countdown, and it forwards clicks to whoever sets the two delegates,
 * either as a button name or as a section index. After SetItemsData has stored a config,
 * SetEnemyData runs a reveal: a random card flips every tenth second, then the chosen formation's
 * name and summed fight value appear. Two seconds later the battle state is set and the embattle
 * screen is opened. Hiding the panel removes all three timer callbacks.
 */
using System;
using System.Collections.Generic;using System.Linq;
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using Model;
public class IntrusionView:BasePanel
{
	/// <summary>
	/// Receives the clicked button's GameObject name, such as Btn_Close or Btn_Add; while it is
	/// null, clicks are ignored.
	/// </summary>
	public StringDelegate onClickBtn;
	/// <summary>
	/// Receives the zero-based position of the clicked section within items, from 0 to 2.
	/// </summary>
	public IntDelegate onIntClickBtn;
	private GameObject closeBtn;
	private GameObject addjingLingBtn;
	private GameObject CloseRuleBtn;
	private List<GameObject> items;
	private List<UILabel> itemsLabs;
	private UILabel FightLab;
	private UILabel TimeLab;
	private UILabel XingjunNunLab;
	private UISprite xingJunProgressBar;
	public GameObject Rule;
	/// <summary>
	/// End time in DateTime ticks, read by ChangeTime on every tick.
	/// </summary>
	private long TimeNick;
	public IntrusionRankView rankView;
	public UILabel EnemyNameLab;
	public UILabel EnemyFightLab;
	private CardGridItem EnemyCardGrid;
	public GameObject AgainstRole;


	public IntrusionView(GameObject go):base(go)
	{
	
	}
	protected override void InitStatic ()
	{
		closeBtn=mTrans.Find("Btn_Close").gameObject;
		addjingLingBtn=mTrans.Find("Content/Xingjunling/Btn_Add").gameObject;
		CloseRuleBtn=mTrans.Find("Rule/RuleBtn_Close").gameObject;
		items=new List<GameObject>();
		itemsLabs=new List<UILabel>();
		// Runs for i = 1, 2, 3, so items and itemsLabs hold three entries in matching order;
		// OnSectionClicked reports positions in this order.
		for(int i=1;i<4;i++)
		{
			items.Add(mTrans.Find("Content/Sections/item"+i).gameObject);
			itemsLabs.Add(mTrans.Find("Content/Sections/item"+i+"/Label").GetComponent<UILabel>());
		}
		FightLab=mTrans.Find("Content/Fight/Value").GetComponent<UILabel>();
		TimeLab=mTrans.Find("Content/Time/Value").GetComponent<UILabel>();
		XingjunNunLab=mTrans.Find("Content/Xingjunling/Value").GetComponent<UILabel>();
		xingJunProgressBar=mTrans.Find("Content/Xingjunling/Spritesliderx/slider").GetComponent<UISprite>();
		Rule=mTrans.Find("Rule").gameObject;
		this.rankView=new IntrusionRankView( mTrans.Find("Rank").gameObject);
		EnemyCardGrid=new CardGridItem(mTrans.Find("AgainstRole/Icon").gameObject);
		this.EnemyNameLab=mTrans.Find("AgainstRole/Namelab").GetComponent<UILabel>();
		this.EnemyFightLab=mTrans.Find("AgainstRole/Fightlab").GetComponent<UILabel>();
		this.AgainstRole=mTrans.Find("AgainstRole").gameObject;
	}

	protected override void AddEvent ()
	{
		// All three buttons share one handler, and the listener tells them apart by GameObject
		// name.
		MouseClickEvent.Get(closeBtn).onClick=OnBtnClicked;
		MouseClickEvent.Get(addjingLingBtn).onClick=OnBtnClicked;
		MouseClickEvent.Get(CloseRuleBtn).onClick=OnBtnClicked;
		foreach(var item in items)
		{
			MouseClickEvent.Get(item).onClick=OnSectionClicked;
		}
	}




	void OnBtnClicked(GameObject source)
	{
		
		if (onClickBtn != null) 
		{
			onClickBtn(source.name);
		}
	}
	void OnSectionClicked(GameObject source)
	{
		
		if (onIntClickBtn != null) 
		{
			onIntClickBtn(items.IndexOf(source));
		}
	}
	public override void Show (bool isShow)
	{
		base.Show (isShow);

		if (isShow) 
		{
		
			// The foe area stays hidden until SetEnemyData starts a reveal.
			AgainstRole.SetActive(false);

			// The countdown ticks only while the panel is visible; hiding removes the callback
			// again, and stops the foe's reveal and the battle setup it would open.
			TimerMgr.Instance.AddCallBack(ChangeTime,TimerMgr.RepeatType.OneSecond);

		} 
		else 
		{
			TimerMgr.Instance.RemoveCallBack(ChangeTime,TimerMgr.RepeatType.OneSecond);
			TimerMgr.Instance.RemoveCallBack(ChangeEnmey,TimerMgr.RepeatType.OneTenthSecond);
			TimerMgr.Instance.RemoveCallBack(EnterEmbattle,TimerMgr.RepeatType.OneSecond);

		}
	}
	public void SetItemsData(NanManCallBackConfig data)
	{
		this.Mydata = data;
	
	}
	public void SetJunlingNum(int currentNum, int maxNum)
	{
		XingjunNunLab.text = Localization.Get("行军令") +": [32CD32]"+ currentNum.ToString() + "/" + maxNum.ToString() + "[-]";
		// Scales the bar to 320 pixels when full. For example, 5 of 10 gives 160, and 12 of 10
		// gives 384, which the next line clamps to 320.
		int width = (int)(((float)currentNum) / maxNum * 320);
		xingJunProgressBar.width = width <= 320 ? width : 320;
		
	}
	
	
	public void SetFightvalue(double  value)
	{
		
	    FightLab.text = Localization.Get("总战斗力") +": [32CD32]"+ value + "[-]";
	
	}
	public void SetTime(long value)
	{
		TimeNick=value;
		ChangeTime();
		// Removing before adding keeps a single ChangeTime registration even when Show has already
		// added one.
		TimerMgr.Instance.RemoveCallBack(ChangeTime,TimerMgr.RepeatType.OneSecond);
		TimerMgr.Instance.AddCallBack(ChangeTime,TimerMgr.RepeatType.OneSecond);

	}
	void ChangeTime()
	{
		// Estimates the server's current time by shifting UTC now by the server-minus-local tick
		// offset stored in UIDataManager; if the server was 5 seconds ahead at sync, 5 seconds are
		// added.
		DateTime serverTime=new DateTime(DateTime.UtcNow.Ticks-UIDataManager.Instance.localTicks+UIDataManager.Instance.serverTicks);
		DateTime localNow=serverTime.ToLocalTime();
		DateTime endTime=new DateTime(TimeNick);
		DateTime localEnd=endTime.ToLocalTime();
		tspan= localEnd-localNow;
		// Only the span's hours, minutes and seconds parts are shown, each padded to two digits.
		TimeLab.text =Localization.Get("活动倒计时")+": [32CD32]"+ string.Format("{0:00}:{1:00}:{2:00}",tspan.Hours,tspan.Minutes,tspan.Seconds)+"[-]";
	}
	public void OpenRule(bool value)
	{

		Rule.SetActive(value);

	}
	NanManCallBackConfig Mydata;

	DateTime day1;
	TimeSpan tspan;
	DateTime serverTime;
	List<HeroConfig> Enemys;
	int changeConut=0;
	ZhenConfig Curconfig;
	/// <summary>
	/// Needs SetItemsData first, because Mydata.NanManZhenId selects the formation; if no config
	/// has that id, Curconfig is null and the following lines throw.
	/// </summary>
	public void SetEnemyData()
	{
		changeConut=0;
		Curconfig=	IntrusionMediator.Instance.zhengconfigs.Find(a=>a._id==Mydata.NanManZhenId);

		AgainstRole.SetActive(true);
		Enemys=Curconfig.GetListHero();
		ChangeEnmey();
		TimerMgr.Instance.AddCallBack(ChangeEnmey,TimerMgr.RepeatType.OneTenthSecond);
		// Cleared after the first ChangeEnmey call, which at count 0 only swaps the card, so no
		// stale text shows while the cards flip.
		EnemyNameLab.text=EnemyFightLab.text=string.Empty;


	}

	/// <summary>
	/// SetEnemyData calls this once directly, and the timer then calls it every tenth second. The
	/// count reaches 30 after 30 timer ticks, about three seconds, and only that call stops the
	/// flipping and fills in the labels.
	/// </summary>
	void ChangeEnmey()
	{

		// The int overload of Random.Range excludes its upper bound, so any base card can be picked.
		int index=UnityEngine.Random.Range(0,DataReader.baseCards.Count);
		CardData card=DataReader.baseCards[index];
		HeroConfig hero=card.CardsToSimple().GetHeroConfigFromSimple();

		EnemyCardGrid.ResetItemVO(hero);
		if(changeConut==30)
		{
			TimerMgr.Instance.RemoveCallBack(ChangeEnmey,TimerMgr.RepeatType.OneTenthSecond);

			EnemyNameLab.text = Localization.Get("遭遇") + "[32CD32] " + Curconfig.Name+ "[-]";

			double fightNum=0;
			foreach(var item in Enemys)
			{
				fightNum+=item.HeroFightNum();
			}

			// Sums every enemy hero's fight value and truncates the total to int for display.
			EnemyFightLab.text=Localization.Get("敌方战斗力")+": "+(int)fightNum;


			TimerMgr.Instance.AddCallBack(EnterEmbattle,TimerMgr.RepeatType.OneSecond);

			// Resets EnterEmbattle's tick counter before its timer first fires.
			TimeConut=0;
		}
		else
		{

			changeConut+=1;
		}
	}
	int TimeConut=0;
	/// <summary>
	/// Acts on the second one-second tick after the reveal. It stores the enemy formation, game
	/// mode and battle type before sending OPEN_EMBATTLE.
	/// </summary>
	void EnterEmbattle()
	{
		TimeConut++;
		
		if(TimeConut==2)
		{
			TimerMgr.Instance.RemoveCallBack(EnterEmbattle,TimerMgr.RepeatType.OneSecond);
			
			DataSource.CurrentEnemyZhen=Curconfig;
			GameManager.GAMEMODE=GameManager.GameMODE.INTRUSION;
			SceneControl.Instance.battleType=SceneControl.BattleType.INTRUSION;
			PureMVC.Patterns.Facade.Instance.SendNotification("OPEN_EMBATTLE");
		}




	}
}
