/*
 * Finds the activation-code input and button by path and passes button clicks to onClickBtn as the
 * button's object name; listeners read the entered code from inputLab.
 */
using UnityEngine;

namespace Logic
{
	public class ActivationCodeView : BaseView
	{
		public UIInput inputLab;
		public GameObject btn;
		public StringDelegate onClickBtn;

		public ActivationCodeView(GameObject go) : base(go) {}

		protected override
			void InitStatic()
		{
			btn = mTrans.Find("Btn/ActivationCodBtn").gameObject;
			inputLab = mTrans.Find ("Input_Description").GetComponent<UIInput>();
		}
		
		protected override
			void AddEvent()
		{
			MouseClickEvent.Get(btn).onClick = OnBtnClicked;
		}
		
		void OnBtnClicked(GameObject source)
		{
			if(onClickBtn!=null)
				onClickBtn(source.name);
		}


	}
}
