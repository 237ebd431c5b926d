/*
 * Shows the login start panel with server and enter buttons, passing their clicks to onClickBtn by
 * object name, and displays the current server name through a write-only property. When shown
 * right after a logout, it clears the logout flag and registers a one-second timer callback that
 * opens the SDK login once and then unregisters itself.
 */
using UnityEngine;

namespace Logic
{
	public class LoginStartView : BaseView
	{
		public StringDelegate onClickBtn;
		
		private GameObject serverBtn;
		private GameObject gameEnterBtn;

		private UILabel serverName;		

		private bool Init;

		public string currServerName
		{
			set
			{
				serverName.text = value;
			}
		}
		
		public LoginStartView(GameObject go) : base(go) {}
		
		protected override
			void InitStatic()
		{
			serverBtn = mTrans.Find("Btn/Server").gameObject;
			gameEnterBtn = mTrans.Find("Btn/GameEnter").gameObject;
			serverName = mTrans.Find("Btn/Server/Label").GetComponent<UILabel>();
		}
		
		protected override
			void AddEvent()
		{
			MouseClickEvent.Get(serverBtn).onClick = OnBtnClicked;
			MouseClickEvent.Get(gameEnterBtn).onClick = OnBtnClicked;
		}
		
		void OnBtnClicked(GameObject source)
		{
			if(onClickBtn!=null)
				onClickBtn(source.name);
		}
		
		public override void Show(bool isShow)
		{
			base.Show(isShow);
			if (LoginMediator.Instance.logout)
			{
				LoginMediator.Instance.logout = false;
				TimerMgr.Instance.AddCallBack(ShowKkkkLogin, TimerMgr.RepeatType.OneSecond);
			}

			if(isShow&&!Init)
			{
			}
		}

		void ShowKkkkLogin()
		{
			GameStart.Instance.sdkControl.ShowKKKLogin();
			TimerMgr.Instance.RemoveCallBack(ShowKkkkLogin, TimerMgr.RepeatType.OneSecond);
		}
	}
}
