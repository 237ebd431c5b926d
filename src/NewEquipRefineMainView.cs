/*
 * Hosts the equipment refine screen as two switchable panels, a selection list and a refine frame,
 * plus a close button. Setting curTab hides both panels and then reveals the chosen one, so only
 * one of them is visible at a time. Button clicks are forwarded by object name through onClickBtn
 * to whoever assigned it.
 */
using UnityEngine;

public class NewEquipRefineMainView : BasePanel
    {
        public StringDelegate onClickBtn;
        public GameObject closeBtn;
        public NewEquipRefineView equipRefineView;
        public NewEquipSelectView equipSelectView;
        public enum Tab
        {
            Refine = 0,
            Select,

        }

        private Tab _tab;
        public Tab curTab
        {
            get { return _tab; }

            // Every assignment reruns UpdateTab, even when the value is unchanged, so reassigning
            // the Refine tab calls UpdateConfig again.
            set
            {
                _tab = value;
                UpdateTab(value);
            }
        }

        public NewEquipRefineMainView(GameObject go)
            : base(go)
        { 
        }

        protected override void InitStatic()
        {
            this.closeBtn = this.mTrans.Find("Btn_Close").gameObject;
            this.equipSelectView = new NewEquipSelectView(this.mTrans.Find("BagSelect").gameObject);
            this.equipRefineView = new NewEquipRefineView(this.mTrans.Find("RefiningEquipment").gameObject);
        }

        protected override void AddEvent()
        {
            this.closeBtn.Get(1).onClick = OnBtnClicked;
        }

        void OnBtnClicked(GameObject source)
        {
            if (this.onClickBtn != null)
            {
                this.onClickBtn(source.name);
            }
        }

        public override void Show(bool isShow)
        {
            base.Show(isShow);
            if (isShow)
            {
                // Each opening starts on the selection list and resets the refine view.
                this.curTab = Tab.Select;
                this.equipRefineView.Rest();
            }
        }
        void UpdateTab(Tab value)
        {
            this.equipSelectView.Show(false);
            this.equipRefineView.LeftFrame.SetActive(false);
            switch (value)
            {
                case Tab.Select:
                    this.equipSelectView.Show(true);
                    break;
                // Only the refine view's LeftFrame is toggled. UpdateConfig runs after the frame
                // is shown and reads whatever cardConfig was set beforehand.
                case Tab.Refine:
                    this.equipRefineView.LeftFrame.SetActive(true);
                    this.equipRefineView.UpdateConfig();
                    break;
            }
        }
    }
