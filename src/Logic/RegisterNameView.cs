/*
 * Runs the character-name panel: it fills the name input with a random name each time it is shown
 * or the random-name button is clicked. The sex buttons set the role's sex, clear the random-name
 * pool and draw a new name. Clicks on the sex and login buttons are also passed to onClickBtn by
 * object name.
 */
using UnityEngine;
using System.Collections.Generic;
using Zaldara.Model;
using System.Security.Cryptography;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace Logic
{
	public class RegisterNameView : BaseView
	{
		public StringDelegate onClickBtn;

		public UIInput name;

		private GameObject randomNameBtn;
		private GameObject loginBtn;

		private List<string> nameList;

		public Filter filter;

		public GameObject man;
		public GameObject female;

		public RegisterNameView(GameObject go) : base(go) {
			nameList = new List<string>();
		}
		
		protected override
			void InitStatic()
		{
			man = mTrans.Find("Sex/Man").gameObject;
			female = mTrans.Find("Sex/Female").gameObject;
			randomNameBtn = mTrans.Find("Btn/RandomName").gameObject;
			loginBtn = mTrans.Find("Btn/Login").gameObject;
			name = mTrans.Find("Name/Input").GetComponent<UIInput>();
// English and Vietnamese builds cap names at 16 characters; other languages instead get the
// validator that rejects spaces, with no length cap set here.
if(Localization.language == "English" || Localization.language == "Vietnam")
				name.characterLimit = 16;
			else
				name.onValidate = Validate ;
		}


		private  char Validate (string text, int pos, char ch)
		{

			if (ch == ' ')
			{
				// Returning the null character tells the input to drop the typed space.
				return '\0';
			}
			return ch;
		}
		
		protected override
			void AddEvent()
		{
			MouseClickEvent.Get(man).onClick = OnBtnClicked;
			MouseClickEvent.Get(female).onClick = OnBtnClicked;
			MouseClickEvent.Get(randomNameBtn).onClick = OnRandomNameBtnClicked;
			MouseClickEvent.Get(loginBtn).onClick = OnBtnClicked;
		}

		void OnBtnClicked(GameObject source)
		{
			switch(source.name)
			{
			case "Man":
				changeSex(true);
				break;
			case "Female":
				changeSex(false);
				break;
			}

			if(onClickBtn!=null)
				onClickBtn(source.name);
		}

		void OnRandomNameBtnClicked(GameObject source)
		{
			RandomRoleName();



		}

		void changeSex(bool value)
		{
			UIDataManager.Instance.role.Sex = value;
			RandomName.ClearNames();
			RandomName.GetName(name);
		}

		void RandomRoleName()
		{
			RandomName.GetName(name);

		}
		
		public override void Show(bool isShow)
		{
			base.Show(isShow);
			if (isShow)
			{
				RandomRoleName();
			}
		}
	}
}
