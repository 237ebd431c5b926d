/*
 * Binds a registration form with account, password, email and full-name inputs and passes register
 * and close clicks to onClickBtn by object name. It also offers helpers a listener can call: an
 * email pattern check and two MD5 hex encoders that hash the text's bytes in the platform default
 * encoding.
 */
using UnityEngine;
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Logic
{
	public class RegisterVietnamView : BaseView
	{
		public StringDelegate onClickBtn;

		public UIInput account;
		public UIInput password;
		public UIInput email;
		public UIInput fullName;
	
		
		private GameObject registerBtn;
		private GameObject close;
		
		public RegisterVietnamView(GameObject go) : base(go) {}
		
		protected override
			void InitStatic()
		{
			registerBtn = mTrans.Find("Grid/Account/BtnRegister").gameObject;
			close = mTrans.Find("Btnclose").gameObject;
			account = mTrans.Find("Grid/Account/Input").GetComponent<UIInput>();
			password = mTrans.Find("Grid/Password/Input").GetComponent<UIInput>();
			email = mTrans.Find("Grid/Email/Input").GetComponent<UIInput>();
			fullName = mTrans.Find("Grid/FullName/Input").GetComponent<UIInput>();
		}
		public bool IsEmail(string input) {
			string pattern = @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
			return IsMatch(pattern, input);
		}
		
		public bool IsMatch(string pattern, string input) {
			// Null or empty input is rejected before a Regex is built.
			if (string.IsNullOrEmpty(input)) return false;
			Regex r = new Regex(pattern);
			return r.IsMatch(input);
		}
		
		protected override
			void AddEvent()
		{
			MouseClickEvent.Get(registerBtn).onClick = OnBtnClicked;
			MouseClickEvent.Get(close).onClick = OnBtnClicked;
		}

		public string MD5Encrypt(string strText )
		{
			System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider ();
				byte[] result = md5.ComputeHash (System.Text.Encoding.Default.GetBytes (strText));
			Debug.LogError("result:"+result.Length);
				// BitConverter gives pairs like 0A-1B; removing the hyphens leaves a 32-character
				// uppercase hex string.
				return System.BitConverter.ToString (result).Replace ("-", string.Empty);
		}

		public string UserMd5(string str)
		{
			byte[] bytes = Encoding.Default.GetBytes(str);
			System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();  
			byte[] hash = md5.ComputeHash(bytes);  
			string ret = System.BitConverter.ToString(hash);  
			ret = ret.Replace("-","");  
			return ret;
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
