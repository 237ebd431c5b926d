/*
 * Plays a one-time box-opening sequence. startRatoion ignores calls while isMoveing is set.
 * Otherwise it hides the icon, shows the MoveBox child and the mask, and queues Spine animations
 * A, B and C on track 0. A coroutine waits three seconds, then hides MoveBox and calls endMoveY.
 * endMoveY restores the icon, puts the object back at the local Y captured in Awake, clears the
 * flag and the mask, and shows the prize view.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class NewBoxMoveAnimator : MonoBehaviour
{	
	private int curMove;

	public UISprite icon;

	private float startY;

	public int isGoldBox;

	private bool isMoveing;

	public GameObject Mask;

	public int moveTotal = 10;

	private int raotionIndex = -1;

	public NewBoxMoveAnimator()
	{
	}

	private void Awake()
	{
		// Captured once, so endMoveY can return the object to its starting height after each
		// sequence.
		startY = transform.localPosition.y;
	}

	private void Update()
	{
	}

	public void startRatoion()
	{
		if (!isMoveing)
		{
			isMoveing = true;
			moveRoation();
		}
	}

	private void moveRoation()
	{
		icon.alpha = 0f;
		gameObject.transform.Find("MoveBox").gameObject.SetActive(true);
		Mask.SetActive(true);
		SkeletonAnimation boxAnimation = gameObject.transform.Find("MoveBox").GetComponent<SkeletonAnimation>();
		boxAnimation.skeleton.SetSlotsToSetupPose();
		Log.Cly("is goldbix:" + isGoldBox, string.Empty);
		boxAnimation.state.SetAnimation(0, "A", false);
		boxAnimation.state.AddAnimation(0, "B", true, 1f);
		boxAnimation.state.AddAnimation(0, "C", true, 1f);
		// The three-second wait does not depend on how long the animations run; MoveBox is hidden
		// when the timer ends, whatever is playing.
		StartCoroutine(WaitAndPrint(3f));
	}

	private IEnumerator WaitAndPrint(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		print("WaitAndPrint " + Time.time);
		gameObject.transform.Find("MoveBox").gameObject.SetActive(false);
		endMoveY();
	}

	private void endMoveY()
	{
		icon.alpha = 1f;
		icon.spriteName = "1_0002_gold3";
		transform.localPosition = new Vector3(transform.localPosition.x, startY, transform.localPosition.z);
		isMoveing = false;
		Mask.SetActive(false);
		NewExperiencePrizeView.Instace.Show(true);
	}
}
