/*
 * Runs a garage menu page for choosing and buying wheels for the current vehicle. OnFadeInStarted
 * rebuilds the NGUI grid from the vehicle's sorted wheels, and the next Update lays it out and
 * centres on the current wheel. Centring or clicking an item highlights its label and makes it
 * _current, and UpdateBuySellInfo refreshes price, lock and button state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WheelsSheet : CTSMenuSheet
{
	public GameObject MenuItemPrefab;

	public UIGrid Grid;
	public UICenterOnChild CoC = null;
	public UIButton BuySellBtn;
	public Color CenteredColor;
	public Color DefaultColor;
	public UILabel ItemPrice;
	public GarageSheet Garage = null;


	private bool _init = false;
	private Transform _initialCenterOn = null;
	private WheelProperties _current = null;
	private VehicleProperties _vehicle = null;
	private VehicleInputManager _vim = null;
	
	public VehicleInputManager VIM {
		set{
			_vim = value;
		}
	}
	
	public override void ActivateSheet()
	{
		base.ActivateSheet();
		// Caches the vehicle named by the local VehicleID; the menu building and the buy and sell
		// paths all read _vehicle from here.
		_vehicle = _data.GetVehicle(_local.VehicleID);
	}
	
	protected override void Awake()
	{
		base.Awake();
		CoC.onFinished += OnCenterFinished;
	}
	
	private void BuyItemCallback(int id)
	{
		WheelProperties w = _vehicle.GetWheel(id);
		w.Owned = true;
		// Funds are charged and data saved only when the bought wheel is the one currently shown;
		// that wheel also becomes the active wheel.
		if (_current == w)
		{
			_vehicle.ActiveWheel = _current.ID;
			_local.Funds -= w.Price;
			UpdateBuySellInfo(w);
			_local.Save(_data);
		}
		_manager.Notification.Add("You bought '" + w.Name + "'", true);
		UpdateFunds();
	}
	
	public override void DeactivateSheet()
	{
		base.DeactivateSheet();
		if (_data != null)
		{
			_local.Save(_data);
		}
	}
	
	protected override string GetActiveIAPItem()
	{
		if (_current != null && !string.IsNullOrEmpty(_current.IAPId))
		{
			return _current.IAPId;
		}
		return base.GetActiveIAPItem();
	}
	
	public void OnBuyIAP()
	{
		DoBuyIAP(_current.IAPId);
	}
	
	public override void OnBuyIAPCompleted(APIResponse r)
	{
		base.OnBuyIAPCompleted(r);
		UpdateBuySellInfo(_current);
	}
	
	public void OnBuySellButton()
	{
		// The button is disabled at once so repeated clicks cannot buy again; UpdateBuySellInfo
		// then sets it from the wheel's state.
		BuySellBtn.isEnabled = false;
		
		BuyItemCallback(_current.ID);
	}
	protected GameObject   _pressedItem;
	private void OnCenterFinished()
	{
		GameObject obj = CoC.centeredObject;
		if (obj != null)
		{
			Tag tag = obj.GetComponent<Tag>();
			if (tag != null)
			{
				// Resets every grid label to DefaultColor before highlighting the centred one, so
				// only one item shows CenteredColor.
				for (int i = 0; i < Grid.transform.childCount; i++)
				{
					Grid.transform.GetChild(i).GetComponentInChildren<UILabel>().color = DefaultColor;
				}
				obj.GetComponentInChildren<UILabel>().color = CenteredColor;
				WheelProperties w = (tag.ObjectValue as WheelProperties);
				UpdateBuySellInfo(w);
				_current = w;
			}
		}
	}
	/// <summary>
	/// Relies on _pressedItem from the raycast in Update on mouse down, which happens before the
	/// click fires on release.
	/// </summary>
	public void OnItemClicked()
	{
		GameObject obj = _pressedItem;
		if (obj != null)
		{
			Tag tag = obj.GetComponent<Tag>();
			if (tag != null)
			{
				for (int i = 0; i < Grid.transform.childCount; i++)
				{
					Grid.transform.GetChild(i).GetComponentInChildren<UILabel>().color = DefaultColor;
				}
				obj.GetComponentInChildren<UILabel>().color = CenteredColor;
				WheelProperties w = (tag.ObjectValue as WheelProperties);
				UpdateBuySellInfo(w);
				_current = w;
			}
		}
	}
	public override void OnFadeInStarted()
	{
		base.OnFadeInStarted();
		
		foreach (Transform child in Grid.GetChildList())
		{
			// DestroyImmediate removes the old items within this call, so the grid holds only the
			// new items when it is rebuilt.
			GameObject.DestroyImmediate(child.gameObject);
		}
		
		if (_current == null)
		{
			_current = _vehicle.GetWheel();
		}
		
		List<WheelProperties> sortedList = new List<WheelProperties>(_vehicle.Wheels);
		// Orders by UnlockValue, then Price, then Name, all ascending; two wheels with UnlockValue
		// 0 and prices 100 and 50 list the 50 one first.
		sortedList.Sort((x,y) => (x.UnlockValue == y.UnlockValue ? (x.Price != y.Price ? x.Price-y.Price : x.Name.CompareTo(y.Name)) : x.UnlockValue-y.UnlockValue));
		
		foreach (WheelProperties prop in sortedList)
		{
			GameObject item = Instantiate(MenuItemPrefab) as GameObject;
			item.transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(OnItemClicked));
			item.transform.SetParent(Grid.transform);
			item.transform.localScale = Vector3.one;
			
			item.transform.GetChild(0).GetComponent<UILabel>().text = prop.Name;
			item.GetComponent<Tag>().ObjectValue = prop;
			
			if (_current.ID == prop.ID)
			{
				_initialCenterOn = item.transform;
			}
		}
		_init = true;
	}
	
	private void SellItemCallback(int id)
	{
		WheelProperties w = _vehicle.GetWheel(id);
		w.Owned = false;
		if (_current == w)
		{
			_vehicle.ActiveWheel = 0;
		}
		_local.Save(_data);
		_manager.Notification.Add("You sell your '" + w.Name + "'", true);
		UpdateBuySellInfo(w);
		UpdateFunds();
	}
	
	protected override void Update()
	{
		base.Update();
		
		// _init is set by OnFadeInStarted and cleared here, so the layout and centring run once,
		// one frame after the rebuild.
		if (_init)
		{
			_init = false;
			
			// Need to do an update next frame so UITable can fetch the widths we added properly
			NGUITools.FindInParents<UIPanel>(Grid.gameObject).UpdateAnchors();
			Grid.Reposition();
			CoC.CenterOn(_initialCenterOn);
		}
		
		if (Input.GetMouseButtonDown(0))
		{
			// A miss leaves _pressedItem unchanged, so a later click acts on the last object hit.
			Ray ray = uiCame.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit ;
			if(Physics.Raycast(ray, out hit)){
				
				_pressedItem = hit.collider.gameObject;
				
			}
			
		}
	}
	
	/// <summary>
	/// Refreshes the buy button, price, IAP and lock displays for p. A wheel is locked when it
	/// needs more jobs than the vehicle has, costs more than the funds, or has a negative price; a
	/// Price of 300 with Funds of 200 shows "$100 needed".
	/// </summary>
	private void UpdateBuySellInfo(WheelProperties p)
	{
		// Updated states
		bool locked = (p.UnlockValue > _vehicle.Jobs || p.Price > _local.Funds || p.Price < 0);
		
		UILabel text = BuySellBtn.GetComponentInChildren<UILabel>();
		if (p.Owned)
		{
			// Showing an owned wheel also makes it the vehicle's active wheel.
			_vehicle.ActiveWheel = p.ID;
			text.text = "Owned";
			text.color = DefaultColor;
			ItemPrice.text = string.Empty;
		}
		else
		{
			text.text = "Buy";
			text.color = Color.green;
			
			if (p.Price > 0)
			{
				ItemPrice.text = "$" + p.Price.ToString();
			}
			else
			{
				ItemPrice.text = string.Empty;
			}
			WidgetHelper whelper = Locked.GetComponent<WidgetHelper>();
			
			if (p.UnlockValue > _vehicle.Jobs)
			{
				(whelper.Widgets[0] as UILabel).text = (p.UnlockValue - _vehicle.Jobs).ToString() + " jobs, $" + p.Price;
			}
			else if (p.Price > _local.Funds)
			{
				(whelper.Widgets[0] as UILabel).text = "$" + (p.Price - _local.Funds).ToString() + " needed";
			}
			else if (p.Price < 0)
			{
				(whelper.Widgets[0] as UILabel).text = string.Empty;
			}
			else
			{
				(whelper.Widgets[0] as UILabel).text = string.Empty;
			}
		}
		BuyIAP.SetActive(!string.IsNullOrEmpty(p.IAPId) && !p.Owned);
		Locked.SetActive(locked && !p.Owned);
		
		BuySellBtn.isEnabled = (!p.Owned && !locked);
		BuySellBtn.UpdateColor(true);
		
		// Passes the shown wheel to the input manager, so _vim must be set through VIM before any
		// wheel is shown.
		_vim.SetWheels(p);
	}
}
