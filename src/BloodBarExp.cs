/*
 * Keeps a slider bar over a followed target. Follow stores the target's transform and sets the
 * flag, and each Update snaps the bar to the target and then lifts it.
 */
using UnityEngine;

public class BloodBarExp : MonoBehaviour
{
    public UISlider UiSlider;
    public Transform MyMyCardTra;
    public bool follow;
    public Transform MTransform;
    void Awake()
    {
        MTransform = transform;
    }

    public void Follow(GameObject target)
    {
        MyMyCardTra =target.transform;
        follow = true;
    }

    public void SetValue(float value)
    {
        UiSlider.value = value;
    }

    void OnEnable()
    {
        Invoke("Rresh",0.3f);
    }

    void Rresh()
    {
        UiSlider.alpha = 0;
        UiSlider.alpha = 1;
    }

	void Update ()
    {
        if (follow)
	    {
            MTransform.position = MyMyCardTra.position;
	        MTransform.localScale = new Vector3(1f, 1.3f, 1f);
            // The 108-unit lift is added in local space after the world-space snap.
            MTransform.localPosition += new Vector3(0f, 108f, 0f);
	    }
	}
}
