/*
 * Mediates the level-reward activity window, which opens and closes on two notifications. It loads
 * the activity list once into UIDataManager and maps each of six slot clicks to a required level
 * and a reward id. show sorts the configs by the level parsed from their text, drops one when
 * there are seven, fills dataList in slot order and greys claimed slots. A click from a role below
 * the slot's level only shows a message; otherwise the reward is requested and the slot is greyed
 * when the reply arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using Model;
using GameCmd;

public class LevelActivityMediator : BaseMediator
{
	public new const string MEDIATOR_NAME = "LevelActivityMediator";

	LevelActivityPanel view;

	/// <summary>
	/// Set by the constructor, so it points at the most recently created instance.
	/// </summary>
	public static new LevelActivityMediator Instance;
	List<int> dataList;

	public LevelActivityMediator():base(LevelActivityMediator.MEDIATOR_NAME)
	{
		Instance = this;
		_uiLayer = UIManager.Layer.First;
	}

	public override IList<string> ListNotificationInterests () {
		IList<string> InterestList = new List<string>();
		InterestList.Add("OPEN_LEVELACTIVITY");
		InterestList.Add("CLOSE_LEVELACTIVITY");
		return InterestList;
	}

	public override void HandleNotification (INotification notification)
	{
		switch (notification.Name)
		{
		case "OPEN_LEVELACTIVITY": 
			OpenView(); 
			break;
		case "CLOSE_LEVELACTIVITY": 
			CloseView(); 
			break;
		}
	}

	protected override void Init ()
	{
		go=UITool.FindUIGameObject("LevelActivity",UITool.PanelType.Center);

		baseView=view=new LevelActivityPanel(go);
		base.Init ();
		// The list is fetched only when not cached, and later opens reuse it; both paths keep
		// configs whose Type is 2 or -1.
		if (UIDataManager.Instance.activtyConfigList == null) {
			Cmds1.GetActivityList (activityList=>{
				UIDataManager.Instance.activtyConfigList = activityList;
				this.show (UIDataManager.Instance.activtyConfigList.FindAll(a=>a.Type==2||a.Type==-1));
				
			});
		} else {
			this.show (UIDataManager.Instance.activtyConfigList.FindAll(a=>a.Type==2||a.Type==-1));
		}

	}
	protected override void AddEvent ()
	{
		view.onClickBtn=OnBtnClicked;
	}

	private void OnBtnClicked(string btnName)
	{
		// The slots have no levels until the activity list has come.
		if (dataList == null && btnName.StartsWith("textureSprite"))
			return;
		switch (btnName)
		{
		case "Btn_Close":
			Close();
			break;
		case "EDBtn":
			if(view!=null)NGUITools.SetActive(view.panel_bg,true);
			break;
		case "Panel_bg":
			if(view!=null)NGUITools.SetActive(view.panel_bg,false);
			break;
		case "textureSprite1":
			// Slot n passes dataList[n-1] as its required level, together with a fixed reward id.
			OnBtnClicked(1,"H002",dataList[0]);
			break;
		case "textureSprite2":
			OnBtnClicked(2,"H003",dataList[1]);
			break;
		case "textureSprite3":
			OnBtnClicked(3,"H004",dataList[2]);
			break;
		case "textureSprite4":
			OnBtnClicked(4,"H005",dataList[3]);
			break;
		case "textureSprite5":
			OnBtnClicked(5,"H006",dataList[4]);
			break;
		case "textureSprite6":
			OnBtnClicked(6,"H007",dataList[5]);
			break;
				
					
		}
	}
	/// <summary>
	/// slot is one-based and indexes the panel lists at slot-1.
	/// </summary>
	void OnBtnClicked(int slot,string id,int level)
	{
		if (level > UIDataManager.Instance.role.RoleInfo.Level) {
			UITool.ShowFloatMsg(Localization.Get("达到指定的等级后可领取"),2f);
			return;
		}
		// The loading overlay is closed only in the success callback.
		UITool.ShowLoading(true, true,string.Empty);
		StatisticsManager.Instance.GoldType = (int)DRAWBACKTYPE.Event_pay;
		Cmds1.AcitivtyReward(id,list=>{
			// Greys the claimed slot's texture and shows its marker sprite, the same state show
			// gives configs whose IsRewardCanGet is 1.
			view.vociltextureList[slot-1].color=Color.gray;
			view.SpriteList[slot-1].alpha=1;
			UITool.ShowLoading(false, true,string.Empty);
			UIDataManager.Instance.AddRewardData(list);
			UITool.ShowFloatMsg(Localization.Get("奖励领取成功"),2f);
			Update();
			StatisticsManager.Instance.LogUserGold();
		});
	}




	void show(List<ActivityConfig> data)
	{

		// SortlevelActivity orders by level descending, so reversing yields ascending order; for
		// example, levels 30, 10, 20 become 10, 20, 30.
		data.Sort (SortlevelActivity);
		data.Reverse ();
		// With seven configs, the one whose text is 等级(50) is dropped so the rest fit the six
		// slots.
		if (data.Count == 7) {
			ActivityConfig item=	data.Find(o=>o.GetForStr=="等级(50)");
			data.Remove(item);

		}
		// Required levels are parsed from text such as "等级(50)" by stripping the label and both
		// kinds of brackets; a non-numeric rest makes int.Parse throw. They follow the slots' order.
		dataList = new List<int> ();
		foreach (var item in data) {
			string str=item.GetForStr.Replace("等级",string.Empty).Replace("(",string.Empty).Replace(")",string.Empty).Replace("（",string.Empty).Replace("）",string.Empty);
			dataList.Add(int.Parse(str));
		}
		for (int i=0; i<data.Count; i++) {

	


			if (data [i].IsRewardCanGet==1) {
				view.vociltextureList [i].color = Color.gray;
				view.SpriteList [i].alpha = 1;
			} else {
				view.vociltextureList [i].color = Color.white;
				view.SpriteList [i].alpha = 0;
			}
		}
		
	}

	public static int SortlevelActivity (ActivityConfig a,ActivityConfig b)
	{
		

		if(a!=null&&b!=null)
		{
			// Splitting on both bracket kinds turns 等级(50) into 等级 and 50, so partsA[1] is the
			// level. Text with no number there makes Parse throw or the index run past the array.
			string[] partsA = a.GetForStr.Split(new String[] { "（", "）","(",")"},StringSplitOptions.RemoveEmptyEntries);
			string[] partsB = b.GetForStr.Split(new String[] { "（", "）","(",")"},StringSplitOptions.RemoveEmptyEntries);
			// Returns 1 when a's level is lower, which puts higher levels first; equal levels or a
			// null config return 0.
			if(int.Parse(partsA[1])<int.Parse(partsB[1]))
			{
				return 1;
			}
			else if(int.Parse(partsA[1])>int.Parse(partsB[1]))
			{
				return -1;
			}
		}
		return 0;
	}
}
