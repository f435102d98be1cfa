/*
 * Sets up 30 level buttons. Each is renamed from its LevelNum label, locked or unlocked from the
 * completed count stored in PlayerPrefs, and given a click handler that stores the chosen
 * zero-based level and starts play. SetCompleteLv raises the stored count after a level is beaten.
 */
using UnityEngine;

public class LevelControl : MonoBehaviour 
{
	const string TAG_SELECT_LV="cur_sel_lv";
	const string TAG_COMPLETE_LV="cur_complete_lv";
	
	public GameObject levelMenu;
	public GameObject[] Level;
	public Transform parent;
	public WelcomeSheet welcomesheet_;
	
	int level;
	static LevelControl _instance;
	public static LevelControl Instance{
		get{
			return _instance;
		}
	}
	
	// Use this for initialization
	void Awake () 
	{
		_instance=this;
	}
	void Start () 
	{
		// Level must hold at least 30 items, or indexing fails.
		for(int i=0; i<30; i++)
		{
			level = i + 1;
			GameObject item = Level[i];
			item.name = "Item" + item.transform.Find("LevelNum").GetComponent<UILabel>().text;
			bool isLock=false;
			int completeLvNum = GetCompleteLv();
			// Level n opens when n-1 is at most the completed count; with 0 completed, only level
			// 1 is open.
			if(level-1 <= completeLvNum)
			{
				isLock = false;
			}
			else
			{
				isLock = true;
			}
			
			item.GetComponent<LockItem>().SetLockItemInfo(isLock);
			UIEventListener.Get(item).onClick = OnButtonClick;
		}
		
		levelMenu.SetActive(false);
	}
	public void OpenLevelMenu()
	{
		levelMenu.SetActive(true);
	}
	public void CloseLevelMenu()
	{
		levelMenu.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void OnButtonClick(GameObject obj)
	{
		// Start renamed items to "Item" plus their number, so Substring(4) gives the number;
		// "Item7" stores 6.
		string selStr = obj.name.Substring(4);
		
		int selLv = int.Parse(selStr);
		SetSelectedLv(selLv-1);	//  here store the real int not the string.
		
		CloseLevelMenu();
		welcomesheet_.StartPlayGame2();
	}
	
	void SetSelectedLv(int lv)
	{
		PlayerPrefs.SetInt(TAG_SELECT_LV,lv);
	}
	public static int GetSelectedLv()
	{
		return PlayerPrefs.GetInt(TAG_SELECT_LV,0);
	}
	public static void SetCompleteLv()
	{
		int selLv = GetSelectedLv();
		selLv++;
		// Old_COMPLETE_LV keeps the highest count reached; replaying level 2 (selLv 2) after
		// reaching 5 keeps the count at 5 instead of lowering it.
		if(PlayerPrefs.GetInt("Old_COMPLETE_LV",0)>selLv)
		{
			PlayerPrefs.SetInt(TAG_COMPLETE_LV,PlayerPrefs.GetInt("Old_COMPLETE_LV"));
		}
		else
		{
			PlayerPrefs.SetInt("Old_COMPLETE_LV",selLv);
			PlayerPrefs.SetInt(TAG_COMPLETE_LV,selLv);
		}
	}
	int GetCompleteLv()
	{
		return PlayerPrefs.GetInt(TAG_COMPLETE_LV,0);
	}
}
