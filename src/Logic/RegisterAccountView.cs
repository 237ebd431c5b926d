/*
 * Binds the registration panel's account, password and repeat-password inputs and its register and
 * login buttons, and passes button clicks to onClickBtn as the clicked object's name. Reading and
 * checking the entered text is left to the listener, which reaches the inputs through the public
 * fields.
 */
using UnityEngine;

namespace Logic
{
	public class RegisterAccountView : BaseView
	{
		public StringDelegate onClickBtn;

		public UIInput account;
		public UIInput password;
		public UIInput passwordRepeat;

	
		
		private GameObject registerBtn;
		private GameObject loginBtn;
		
		public RegisterAccountView(GameObject go) : base(go) {}
		
		protected override
			void InitStatic()
		{
			registerBtn = mTrans.Find("Btn/Register").gameObject;
			loginBtn = mTrans.Find("Btn/Login").gameObject;
			account = mTrans.Find("Account/Input").GetComponent<UIInput>();
			password = mTrans.Find("Password/Input").GetComponent<UIInput>();
			passwordRepeat = mTrans.Find("PasswordRepeat/Input").GetComponent<UIInput>();
		}
		
		protected override
			void AddEvent()
		{
			MouseClickEvent.Get(registerBtn).onClick = OnBtnClicked;
			MouseClickEvent.Get(loginBtn).onClick = OnBtnClicked;
		}
		
		void OnBtnClicked(GameObject source)
		{
			if(onClickBtn!=null)
				onClickBtn(source.name);
		}
		
		public override void Show(bool isShow)
		{
			base.Show(isShow);
			
		}
	}
}
