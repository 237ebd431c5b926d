/*
 * Drives the refine screen from PureMVC notifications: opening, gated by the role's evolution
 * limit; closing; refreshing the equipment list; and picking a hero, which switches to the refine
 * tab. UpdateEquipBag builds showList from the equipment configs of qualities 0 to 4 that the role
 * owns. It then appends one entry per unequipped evolved bag, sorts the list and hands it to the
 * refine view. Init creates the view, selects the list tab and fills the list before base.Init
 * runs. AddEvent routes button names from all three views into OnClickBtn.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections;
using System.Collections.Generic;
public class NewEquipRefineMediator : BaseMediator {
        public const string MEDIATOR_NAME = "NewEquipRefineMediator";
        /// <summary>
        /// Set by the constructor, so it refers to the most recently constructed mediator.
        /// </summary>
        public static NewEquipRefineMediator Instance;
        public NewEquipRefineMainView view;
        private List<EquipmentConfig> showList;
        public NewEquipRefineMediator()
            : base(MEDIATOR_NAME)
        {
            Instance = this;
            this._uiLayer = UIManager.Layer.First;
        }

        public override IList<string> ListNotificationInterests()
        {
            IList<string> list = new List<string>();
            list.Add("OPEN_EquipRefine");
            list.Add("CLOSE_EquipRefine");
            list.Add("UPDATE_EquipBag");
            list.Add("SELECT_EquipRefine");

            
            return list;
        }

        public override void HandleNotification(INotification notification)
        {
            string name = notification.Name;
            if (name != null)
            {
                if (name == "OPEN_EquipRefine")
                {

                    // A missing Evolution entry reads as -1 and falls to the locked branch. Any
                    // level of 1 or more opens the view, and a level of exactly 1 also marks the
                    // limit as opened first.
                    int lv=!UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.Evolution) ? -1 : UIDataManager.Instance.role.LimitDic[LimitIdEum.Evolution];
                        if (lv > 0)
                        {
                            if (lv == 1)
                            {
                                Cmds1.SetLimitOpen(LimitIdEum.Evolution);
                            }
                            this.OpenView();
                            
                        }
                        else
                        {
                            // Levels of 0 or below show the limit's description as a floating
                            // message for two seconds instead of opening the view.
                            UITool.ShowFloatMsg(UIDataManager.Instance.GetRolLimitConfig(LimitIdEum.Evolution).Discribe, 2f);
                        }
                    
               
                    return;
                }

                if (name == "CLOSE_EquipRefine")
                {
                    this.CloseView();
                    return;
                }

                if (name == "UPDATE_EquipBag")
                {
                    this.UpdateEquipBag();
                    return;
                }

                if (name == "SELECT_EquipRefine")
                {

                    // cardConfig must be set before curTab, because the tab setter calls
                    // UpdateConfig on the refine view. A body of any other type leaves cardConfig
                    // null.
                    HeroConfig body = notification.Body as HeroConfig;
                    this.view.equipRefineView.cardConfig = body;
                    this.view.curTab = NewEquipRefineMainView.Tab.Refine;
                    return;
                }
            }
        }

        void UpdateEquipBag()
        {
            // The list is reused across refreshes, so it is cleared rather than appended to.
            if (this.showList != null)
            {
                this.showList.Clear();
            }
            else
            {
                this.showList = new System.Collections.Generic.List<EquipmentConfig>();
            }
            for (int i = 0; i < 5; i++)
            {
                System.Collections.Generic.List<EquipmentConfig> list = DataReader.GetAllEquipByQuality(i);
                int j = 0;
                int count = list.Count;
                while (j < count)
                {
                    EquipmentConfig eq = list[j];
                    // bagList holds every owned bag with the same Name, ordered by
                    // DataSort.SortEquipByUsed when there is more than one, and count is the
                    // number of those bags.
                    eq.bagList = UIDataManager.Instance.role.AllEquipment.FindAll((EquipmentBag a) => { return a.Name == eq.Name; });
                    if ( eq.bagList != null&&eq.bagList.Count>1)
                    {
                        eq.bagList.Sort(DataSort.SortEquipByUsed);
                    }
                    eq.count = eq.bagList == null ? 0 : eq.bagList.Count;
                    if (eq.count > 0)
                    {
                        // A Name already in showList is skipped, so the first config seen for that
                        // name is the one kept.
                        if (this.showList.Find((EquipmentConfig a) => { return a.Name == eq.Name; }) == null)
                        {
                            this.showList.Add(eq);
                        }
                    }
                    j++;
                }
                list.Sort(this.SortEquip);
            }

            //展示已經進化過的裝備
            System.Collections.Generic.List<EquipmentBag> evolutionEquips = UIDataManager.Instance.role.AllEquipment.FindAll((EquipmentBag a) => { return (a.UserCard == null)&&a.EvolutionLevel>0; });

            // Each evolved bag with no UserCard becomes its own entry with count 1 and a bagList
            // holding only a Clone of that bag, so two evolved bags of one name give two entries.
            foreach (EquipmentBag eb in evolutionEquips)
            {
                EquipmentBag ebCopy = eb.Clone() as EquipmentBag;
                EquipmentConfig ec = DataReader.GetEquipByName(eb.Name);
                ec.bagList = new List<EquipmentBag>();
                ec.bagList.Add(ebCopy);
                ec.count = 1;
                this.showList.Add(ec);
            }
            // If this runs before Init assigns view, the list is built but neither sorted nor
            // pushed to the view.
            if (this.view != null)
            {
                this.showList.Sort(this.SortEquip);
                this.view.equipRefineView.SetMatraisData(this.showList);
            }

        }

        /// <summary>
        /// Orders by count descending, then EquipmentQuality descending, then Name ascending. For
        /// counts 3 and 1 the 3 comes first, and at equal counts quality 4 precedes quality 2. A
        /// null on either side compares as equal.
        /// </summary>
        int SortEquip(EquipmentConfig a, EquipmentConfig b)
        {
            if (a != null && b != null)
            {
                if (a.count < b.count)
                {
                    return 1;
                }
                if (a.count > b.count)
                {
                    return -1;
                }
                if (a.EquipmentQuality < b.EquipmentQuality)
                {
                    return 1;
                }
                if (a.EquipmentQuality > b.EquipmentQuality)
                {
                    return -1;
                }
                return a.Name.CompareTo(b.Name);
            }
            return 0;
        }

        int SortEquipBycount(EquipmentConfig a, EquipmentConfig b)
        {
            if (a != null && b != null)
            {
                if (a.count < b.count)
                {
                    return 1;
                }
                if (a.count > b.count)
                {
                    return -1;
                }
                return a.Name.CompareTo(b.Name);
            }
            return 0;
        }

        protected override void Init()
        {
            this.go = UITool.FindUIGameObject("NewEquipRefine", UITool.PanelType.Center);
            this.baseView=this.view=new NewEquipRefineMainView(go);
			this.view.curTab = NewEquipRefineMainView.Tab.Select;
			UpdateEquipBag();
            this.recordLast = false;
            base.Init();
  
        }

        protected override void AddEvent()
        {
            this.view.onClickBtn = OnClickBtn;
            this.view.equipSelectView.onClickBtn = OnClickBtn;
            this.view.equipRefineView.onClickBtn = OnClickBtn;
        }

        /// <summary>
        /// Btn_Close closes the mediator; GeneralBtn and any other name do nothing.
        /// </summary>
        void OnClickBtn(string btnName)
        {
            if (btnName != null)
            {
                if (btnName == "Btn_Close")
                {
                    this.Close();
                    return;
                }
                if (btnName == "GeneralBtn")
                {
                    return;
                }
            }
        }
    }
