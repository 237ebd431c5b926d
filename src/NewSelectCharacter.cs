/*
 * Runs a carousel of role cards: Start records each card's starting position and scale as slots,
 * and moveIndexs maps each card to the slot it now occupies, with slot 0 as the front. Swipes or
 * clicks on the side cards rotate every card one slot and tween it to that slot's position, scale
 * and colour; clicking the front card sends SHOWSELECT with the id parsed from its name and hides
 * MainGo. canMove blocks new moves until a tween completes.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;

public class NewSelectCharacter:MonoBehaviour
{
	public List<GameObject> roles;

	private List<Vector3> localPositions;
	private List<Vector3> localScales;
	private List<int> moveIndexs;

	public float moveTime = 0.2f;

	private bool canMove=true;
	public GameObject MainGo;

	private int moveIndex=0;

	public Transform MyCamera;

	private bool canDrag = true;
	// Use this for initialization

	void Start () 
	{
		localPositions = new List<Vector3>();
		localScales = new List<Vector3>();
		moveIndexs = new List<int>();
		for(int i = 0;i<roles.Count;i++)
		{
			localPositions.Add(roles[i].transform.localPosition);
			localScales.Add(roles[i].transform.localScale);
			moveIndexs.Add(i);
		}

		// Greys cards 1 and 2, so the list needs at least three roles with card 0 in front.
		LeanTween.color(roles[1],Color.gray,0.1f);
		LeanTween.color(roles[2],Color.gray,0.1f);
	}

	void Awake()
	{
		canMove =true;
	}
	void Update()
	{


		if(Input.GetMouseButtonUp(0))
		{

			if(canMove)
			{
				Ray ray = MyCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);  //生成射线
				RaycastHit hit;   //射线检测碰撞信息，如果碰撞到就返回true，射线碰撞到的唯一对象
				if (Physics.Raycast(ray, out hit))
				{

					if(hit.collider.name.Contains("Card"))
					{
						int index = roles.IndexOf(hit.collider.gameObject);
						index = moveIndexs[index];
						// Slot 1 moves right and slot 2 moves left, so the clicked side card comes
						// to the front.
						switch (index)
						{
						case 0:
							// The id is the text after the first four characters, e.g. Card3 gives
							// 3.
							int id = int.Parse(hit.collider.name.Substring(4));
							Facade.Instance.SendNotification("SHOWSELECT",id);
							Close();
							break;
						case 1:
							MoveRight();
							break;
						case 2:
							MoveLeft();
							break;
						default:
							break;
						}
					}
				}
			}
		}
	}
	private void OnDisable()
	{
		
		EasyTouch.On_Swipe -= OnSwipeEnd;
		
		EasyTouch.On_SwipeStart -= OnDragStart;
		
		EasyTouch.On_SwipeEnd -= OnDragEnd;
	}
	
	void OnEnable()
	{
		EasyTouch.On_Swipe += OnSwipeEnd;
			
		EasyTouch.On_SwipeStart += OnDragStart;
		
		EasyTouch.On_SwipeEnd += OnDragEnd;
	}

	bool isDrag;
	void OnDragStart(Gesture gesture)
	{
	
		isDrag = true;
	}

	void OnDragEnd(Gesture gesture)
	{
		isDrag = false;
		canDrag = true;
	}
	void OnSwipeEnd(Gesture gesture)
	{

		if(!canDrag)
			return;
		if(!canMove)
			return;
		// A zero horizontal delta returns before canMove is cleared, so nothing changes.
		if(gesture.deltaPosition.x==0)
			return;

		canMove = false;

		if(gesture.deltaPosition.x<0)
		{
			MoveLeft();
		}
		
		else if(gesture.deltaPosition.x>0)
		{

			MoveRight();

		}
		// During a drag only the first swipe event rotates; canDrag returns to true at swipe end.
		if(isDrag)
		{
			canDrag = false;
		}
	}

	void MoveLeft()
	{
		for(int i =0;i<moveIndexs.Count;i++)
		{
			// Wraps around: with three roles, slots 0, 1, 2 become 1, 2, 0.
			moveIndexs[i]++;
			if(moveIndexs[i]>roles.Count-1)
			{
				moveIndexs[i] = 0;
			}
		}
		startMove();
	}
	void MoveRight()
	{
		for(int i=0;i<moveIndexs.Count;i++)
		{
			moveIndexs[i]--;
			
			if(moveIndexs[i]<0)
			{
				moveIndexs[i] = roles.Count-1;
			}
		}
		startMove();
	}
	void startMove()
	{
		int count = roles.Count;
		for(int i=0;i<count;i++)
		{
			LeanTween.moveLocal(roles[i],localPositions[moveIndexs[i]],moveTime).setOnComplete(onComplete).setEase(LeanTweenType.easeInCirc);
			LeanTween.scale(roles[i],localScales[moveIndexs[i]],moveTime).setEase(LeanTweenType.easeInCirc);
			Color color = moveIndexs[i]==0?Color.white:Color.gray;
			LeanTween.color(roles[i],color,moveTime);
		}
	}
	
	void onComplete()
	{
		canMove=true;
	}

	public void Close()
	{
		MainGo.SetActive(false);
	}
}
