/*
 * Shows a guide hand and a path sprite under the scene object named "hand", and tweens the hand
 * vertically over 1 s. SetNew(1) must run before any other step, because later steps, HideObject
 * and DestroyObject all reuse the objects it creates.
 */
using UnityEngine;
using DG.Tweening;

public class Hand : MonoBehaviour
{
    private static Hand _instance;

    public static Hand Instance
    {
        get 
        {
            return _instance; 
        }
    }

    public GameObject prefab_hand;
    public GameObject prefab_road;
    public Transform hands { get; set; }
    GameObject hand;
    GameObject road;
    GameObject mask;

    private void Awake()
    {
        _instance = this;
        // Found by name on wake; without an object called "hand" in the scene, reading transform
        // throws.
        hands = GameObject.Find("hand").transform;
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetNew(int step)
    {
        if (step == 1)
        {
            hand = Instantiate(prefab_hand);
            road = Instantiate(prefab_road);
            Util.ReSet(hand.transform, hands);
            Util.ReSet(road.transform, hands);
            hand.transform.localPosition = new Vector2(4.0f, -5.5f);
            road.transform.localPosition = new Vector2(3.3f, -4.6f);
            // The tween's end height depends on which of the two AppUtils screen heights matches,
            // with a third value for any other height.
            hand.transform.DOLocalMoveY(Screen.height == AppUtils.DEFAULTSCREENHEIGHT ? 0.4f : (Screen.height == AppUtils.DEFAULTSCREENHEIGHT2K ? 0.25f : 0.7f), 1.0f);
        }
        else
        {
            // Other steps reactivate and reposition the step-1 objects instead of creating new
            // ones.
            hand.SetActive(true);
            road.SetActive(true);
            hand.transform.localPosition = new Vector2(0.7f, -6.0f);
            road.transform.localPosition = new Vector2(0f, -4.9f);
            hand.transform.DOLocalMoveY(Screen.height == AppUtils.DEFAULTSCREENHEIGHT ? -2.95f : (Screen.height == AppUtils.DEFAULTSCREENHEIGHT2K ? -3.1f : -2.6f), 1.0f);
        }
       
    }

    public void DestroyObject()
    {
        Destroy(hand);
        Destroy(road);
    }

    public void HideObject()
    {
        // HideObject keeps the objects so a later SetNew can show them again; DestroyObject
        // removes them.
        hand.SetActive(false);
        road.SetActive(false);
    }

}
