/*
 * Lays the MoveGo cards out evenly on a circle around this object, turns every card toward the
 * camera each frame, and rotates the whole ring one slot per horizontal swipe. Start places the
 * cards once from Count and Round. Update then keeps the cards facing MyCamera and tests each
 * left-button release for a collider hit, and a hit on slot 0 to 3 sends a SHOWSELECT notification
 * with that slot and hides MainGo. The _bMove flag is set when a rotation tween starts and cleared
 * in its completion callback, so a swipe during a turn does nothing, and EndPos carries the
 * resting Y angle from one turn to the next.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using PureMVC.Patterns;

public class SelectCharacter : MonoBehaviour
{
    /// <summary>
    /// Radius of the card circle: SetCardPosition multiplies each sine and cosine by it.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    public float Round;
    /// <summary>
    /// Duration in seconds of each LeanTween rotation started by Go and Go2.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    public float Timer = 0.7f;

    /// <summary>
    /// Number of slots on the circle, which sets the angle between cards and the size of each turn.
    /// SetCardPosition turns 0 into 1, which also keeps 360 / Count in Go and Go2 from dividing by
    /// zero once it has run.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    public int Count;

    int _i;
    int _j;

    /// <summary>
    /// Null entries are skipped in both loops, and they do not use up an angle in the layout.
    /// </summary>
    public List<Transform> MoveGo;
    /// <summary>
    /// Resting Y rotation in degrees. Each turn starts from this value rounded, and it is read back
    /// from the transform when the turn ends.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    public float EndPos;
    /// <summary>
    /// True while a rotation tween runs; OnSwipeEnd ignores swipes until it is cleared.
    /// </summary>
    bool _bMove;

    public Transform MyCamera;

    public GameObject MainGo;
    // Use this for initialization
	void Awake () 
    {
        // Taken in Awake so that the first swipe steps from the object's starting orientation.
        EndPos = transform.eulerAngles.y;
    }

    void Start()
    {
        SetCardPosition();
    }
    
    // Update is called once per frame
	void Update () 
    {
        SelectAllToCamera();
        Raycast1();
	}

    void Raycast1()
    {
        // Reacts only on the frame the left button is released, not while it is held.
        if(Input.GetMouseButtonUp(0))
        {
            // Physics.Raycast then reports the nearest collider along this ray from MyCamera
            // through the cursor.
            var ray = MyCamera.camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                // The fifth character of the collider's name selects the slot 0 to 3; a shorter name
                // selects none.
                var objName = hit.collider.name.Length > 4 ? hit.collider.name.Substring(4, 1) : string.Empty;
                // Every slot case sends its own number and then hides MainGo; any other character,
                // or none, leaves the scene as it is.
                switch(objName)
                {
                    case "0":
                        Facade.Instance.SendNotification("SHOWSELECT", 0);
                        Close();
                        break;
                    case "1":
                        Facade.Instance.SendNotification("SHOWSELECT", 1);
                        Close();
                        break;
                    case "2":
                        Facade.Instance.SendNotification("SHOWSELECT", 2);
                        Close();
                        break;
                    case "3":
                        Facade.Instance.SendNotification("SHOWSELECT", 3);
                        Close();
                        break;
                    default:
                        break;

                }
            }
        }
    }

    public void Show()
    {

    }

    public void Close()
    {
        MainGo.SetActive(false);
    }


    
    void OnEnable()
    {
        // Subscribed in OnEnable and removed in OnDisable, so the handler runs only while this
        // component is enabled.
        EasyTouch.On_Swipe += OnSwipeEnd;
        
    }

    /// <summary>
    /// The sign of the horizontal delta picks the direction: positive calls Go, which lowers the Y
    /// angle, and negative calls Go2, which raises it. A delta of exactly 0, or any swipe while
    /// _bMove is set, does nothing.
    /// </summary>
    void OnSwipeEnd(Gesture gesture)
    {
        if (gesture.deltaPosition.x > 0 && _bMove == false)
        {
            Go();
        }
        else if (gesture.deltaPosition.x < 0 && _bMove == false)
        {
            Go2();
        }
    }

    public void Go()
    {
        _bMove = true;
        // Integer step, e.g. Count 4 gives 90 degrees; EndPos is rounded to whole degrees first.
        LeanTween.rotateY(gameObject, Mathf.RoundToInt(EndPos) - 360 / Count, Timer)
            .setOnComplete(x =>
            {
                // eulerAngles reports Y in the 0 to 360 range, so EndPos stays in that range after
                // any number of turns.
                EndPos = transform.eulerAngles.y;
                _bMove = false;
            });
    }

    void Go2()
    {
        _bMove = true;
        // Opposite direction to Go: with EndPos 90 and Count 4 the target is 90 + 90 = 180.
        LeanTween.rotateY(gameObject, Mathf.RoundToInt(EndPos) + 360 / Count, Timer)
            .setOnComplete(x =>
            {
                EndPos = transform.eulerAngles.y;
                _bMove = false;
            });
    }

    
    public void SelectAllToCamera()
    {
        foreach (var trans in MoveGo.Where(trans => trans != null))
        {
            // LookAt points each card's forward axis at the camera's position, so the cards stay
            // facing it while the ring turns.
            trans.LookAt(MyCamera);
        }
    }

    public void SetCardPosition()
    {
        if (Count == 0)
        {
            Count = 1;
        }
        // j starts at 1, so the first card sits at 360 / Count degrees rather than at 0.
        var j = 1;
        foreach (var trans in MoveGo.Where(x => x != null))
        {
            // With Count 4 the cards get 90, 180, 270 and 360 degrees. With Round 2 the first card
            // gets z = 1 * 2 = 2 and x = 0, since rounding to three decimals clears the tiny
            // cosine left by the approximate pi, giving (0, 0, 2).
            var angle = 360f / Count * j;
            var z = (float)System.Math.Round(System.Math.Sin(angle * 3.1415 / 180), 3) * Round;
            var x = (float)System.Math.Round(System.Math.Cos(angle * 3.1415 / 180), 3) * Round;
            trans.localPosition = new Vector3(x, 0, z);
            j++;
        }
    }


    void OnDisable()
    {
        EasyTouch.On_Swipe -= OnSwipeEnd;
    }
}
