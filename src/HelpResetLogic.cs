/*
 * Tracks the save point last touched: OnTriggerEnter stores the trigger's own GameObject in a
 * static field shared by all instances and read through CurColliObj, while Start clears that field
 * and makes the latest started instance the Instance.
 */
using UnityEngine;


public class HelpResetLogic : MonoBehaviour
{
    private static HelpResetLogic _instance;
    public static HelpResetLogic Instance
    {
        get { return _instance; }
    }

    private static GameObject   curColliderObj;
    public GameObject CurColliObj
    {
        get { return curColliderObj; }
    }

	// Use this for initialization
	void Start ()
	{
	    _instance = this;
        curColliderObj = null;
	}
	void Update ()
    {
	}

    /// <summary>
    /// 碰撞测试保存点
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other != null)
        {
            print("保存点");
            curColliderObj = this.gameObject;
        }
    }
}
