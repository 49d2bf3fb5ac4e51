/*
 * Creates and removes an overlay object from prefab_mask under the scene object named Mask.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mask : MonoBehaviour
{

    public GameObject prefab_mask;

    static Mask _instance;


    public static Mask Instance
    {
        get
        {
            return _instance;
        }

    }
    /// <summary>
    /// Holds only the latest instance, so DestroyMask removes just the most recent one.
    /// </summary>
    GameObject mask;
    public Transform masks { get; set; }

    void Awake()
    { 
        _instance = this;
        // GameObject.Find sees only active objects; with none named Mask, reading transform
        // throws.
        masks = GameObject.Find("Mask").transform;
    }

    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void CreateMask()
    {
        mask = Instantiate(prefab_mask);
        mask.transform.SetParent(masks);
    }
    public void DestroyMask()
    {
        Destroy(mask);
    }
}
