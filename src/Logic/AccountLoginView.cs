/*
 * Binds the account login panel's child widgets by path and forwards clicks on its register,
 * login, service-article and copy buttons to onClickBtn as the clicked object's name. Showing the
 * panel hides the service-article box and button and, when saved credentials exist in PlayerPrefs,
 * fills both inputs from them; otherwise it clears them.
 */
using UnityEngine;

namespace Logic
{
	public class AccountLoginView : BaseView
	{
		public StringDelegate onClickBtn;

		public UIInput account;
		public UIInput password;
		public UIToggle rememberMe;
		public UIToggle ServiceUIToggle;
		public GameObject serviceArticleBox;
		public GameObject SABBtn;
		public GameObject comeCopy;
		public GameObject comeCopySprite;


		private GameObject registerBtn;
		private GameObject loginBtn;

		public AccountLoginView(GameObject go) : base(go) {}

		protected override
			void InitStatic()
		{
			registerBtn = mTrans.Find("Btn/Register").gameObject;
			loginBtn = mTrans.Find("Btn/Login").gameObject;
			rememberMe = mTrans.Find("Btn/RememberMe").GetComponent<UIToggle>();
			account = mTrans.Find("Account/Input").GetComponent<UIInput>();
			password = mTrans.Find("Password/Input").GetComponent<UIInput>();
			serviceArticleBox = mTrans.Find("Btn/ServiceArticleBox").gameObject;
			SABBtn = mTrans.Find("Btn/SABBtn").gameObject;
			comeCopy = mTrans.Find("ComeCopy").gameObject;
			comeCopySprite = mTrans.Find("ComeCopy/BGSprite").gameObject;
			// ServiceUIToggle reads its toggle from the same ServiceArticleBox object as
			// serviceArticleBox.
			ServiceUIToggle = mTrans.Find("Btn/ServiceArticleBox").GetComponent<UIToggle>();
		}
		
		protected override
			void AddEvent()
		{
			MouseClickEvent.Get(registerBtn).onClick = OnBtnClicked;
			MouseClickEvent.Get(loginBtn).onClick = OnBtnClicked;
			MouseClickEvent.Get(SABBtn).onClick = OnBtnClicked;
			MouseClickEvent.Get(comeCopy).onClick = OnBtnClicked;
			MouseClickEvent.Get(comeCopySprite).onClick = OnBtnClicked;

			MouseClickEvent.Get(loginBtn).setTime = 0.4f;
		}
		
		/// <summary>
		/// Listeners tell buttons apart by GameObject name, so renaming a button in the scene
		/// changes the string they receive.
		/// </summary>
		void OnBtnClicked(GameObject source)
		{
			if(onClickBtn!=null)
				onClickBtn(source.name);
		}

		public override void Show(bool isShow)
		{
			serviceArticleBox.SetActive(false);
			SABBtn.SetActive(false);
			base.Show(isShow);

			if (isShow)
			{
				// Only the Account key is checked; the password is read with GetString, which
				// returns an empty string if its key is missing.
				if (PlayerPrefs.HasKey("Account"))
				{
					account.value = PlayerPrefs.GetString("Account");
					password.value = PlayerPrefs.GetString("Password");
				}
				else
				{
					account.value = string.Empty;
					password.value = string.Empty;
				}
			}

		}
	}
}
