using System;
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
	/// <summary>
	/// The server choice tab of the login screen: the server the player used last, the recommended
	/// one and the list of all. Clicking one answers the callback of SetOnClickBtn with its ServerVO.
	/// </summary>
	public class ServerListView : BaseView
	{
		private Action<object> onClickBtn;

		private ServerItem lastServer;
		private ServerItem recommendServer;
		private ClipView clipView;

		public ServerListView(GameObject go) : base(go) {}

		protected override
			void InitStatic()
		{
			lastServer = new ServerItem(mTrans.Find("Last").gameObject, null);
			recommendServer = new ServerItem(mTrans.Find("Recommend").gameObject, null);
			clipView = new ClipView(mTrans.Find("ClipView").gameObject);
			clipView.createItem = CreateItem;
			clipView.Padding = new Vector2(300, 80);
			// Two servers to a row.
			clipView.MaxPerLine = 2;
		}

		protected override
			void AddEvent()
		{
			lastServer.onClick = OnClickItem;
			recommendServer.onClick = OnClickItem;
			clipView.onClickItem = OnClickItem;
		}

		BaseItem CreateItem(GameObject itemGO, object itemVO)
		{
			return new ServerItem(itemGO, itemVO);
		}

		public void SetOnClickBtn(Action<object> callBack)
		{
			onClickBtn = callBack;
		}

		/// <summary>
		/// Shows the servers; with no last server (a first login) that entry is hidden.
		/// </summary>
		public void SetData(ServerVO last, ServerVO recommended, List<ServerVO> list)
		{
			lastServer.ResetItemVO(last);
			lastServer.Show(last != null);
			recommendServer.ResetItemVO(recommended);
			clipView.ResetAllItem(list);
		}

		void OnClickItem(BaseItem item)
		{
			if (item.itemVO != null && onClickBtn != null)
			{
				onClickBtn(item.itemVO);
			}
		}
	}

	/// <summary>
	/// One server of the server choice tab: its name.
	/// </summary>
	public class ServerItem : BaseItem
	{
		private UILabel nameLabel;

		public ServerItem(GameObject go, object itemVO) : base(go, itemVO) {}

		protected override
			void InitStatic()
		{
			base.InitStatic();
			nameLabel = mTrans.Find("Name").GetComponent<UILabel>();
		}

		public override void Update()
		{
			ServerVO vo = itemVO as ServerVO;
			nameLabel.text = vo == null ? string.Empty : vo.name;
		}
	}
}
