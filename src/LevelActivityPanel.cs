/*
 * Builds the level-activity window's view. It finds the close button, an expand button, a
 * background panel and six slots, each a clickable texture with a marker sprite. Every click is
 * reported as the clicked GameObject's name through onClickBtn.
 */
using UnityEngine;
using System.Collections.Generic;
public class LevelActivityPanel : BasePanel
{
	public StringDelegate onClickBtn;
	GameObject closeBtn;
	public GameObject EDBtn;
	public GameObject panel_bg;
	/// <summary>
	/// SpriteList, textureSpriteList and vociltextureList are filled in slot order, with index i
	/// for slot i+1; the mediator's slot-1 indexing and dataList order depend on this.
	/// </summary>
	public List<UISprite> SpriteList;
	public List<GameObject> textureSpriteList;
	public List<UITexture> vociltextureList;
	public LevelActivityPanel(GameObject go):base (go)
	{
	}
	protected override void InitStatic()
	{
		closeBtn = mTrans.Find ("Btn_Close").gameObject;
		textureSpriteList = new List<GameObject> ();
		vociltextureList = new List<UITexture> ();
		SpriteList = new List<UISprite> ();
		for (int i=0; i<6; i++) {
			textureSpriteList.Add(mTrans.Find ("SpriteCon/textureSprite" + (i + 1).ToString ()).gameObject);
			vociltextureList.Add(mTrans.Find ("SpriteCon/textureSprite" + (i + 1).ToString ()).GetComponent<UITexture> ());
			SpriteList.Add(mTrans.Find ("SpriteCon/Sprite" + (i + 1).ToString ()).GetComponent<UISprite>());
		}
		EDBtn = mTrans.Find ("EDBtn").gameObject;
		panel_bg = mTrans.Find ("Panel_bg").gameObject;

	}
	protected override void AddEvent()
	{
		MouseClickEvent.Get(closeBtn).onClick =OnBtnClicked;
		MouseClickEvent.Get(EDBtn).onClick =OnBtnClicked;
		MouseClickEvent.Get(panel_bg).onClick =OnBtnClicked;
		// Slot clicks report the names textureSprite1 to textureSprite6, which match the
		// mediator's case labels.
		MouseClickEvent.Get(textureSpriteList[0]).onClick =OnBtnClicked;
		MouseClickEvent.Get(textureSpriteList[1]).onClick =OnBtnClicked;
		MouseClickEvent.Get(textureSpriteList[2]).onClick =OnBtnClicked;
		MouseClickEvent.Get(textureSpriteList[3]).onClick =OnBtnClicked;
		MouseClickEvent.Get(textureSpriteList[4]).onClick =OnBtnClicked;
		MouseClickEvent.Get(textureSpriteList[5]).onClick =OnBtnClicked;
	}

	void OnBtnClicked(GameObject source)
	{
		// With no handler set, clicks are dropped.
		if (onClickBtn != null)
		{
			onClickBtn(source.name);
		}
	}
}
