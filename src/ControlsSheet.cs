/*
 * A menu sheet where the player picks steering input and gearbox type. It shows the saved choices
 * on activation and records toggle changes in the local settings. On Next it saves them if
 * anything changed, picks the world scene by the map flag and opens the loading sheet.
 */
using UnityEngine;

public class ControlsSheet : MenuSheet
{
    public UIToggle[]       PlayerInput;
    public UIToggle[]       Gearbox;
    public Color            SelectedColor;
    public Color            DeSelectedColor;
    public UILabel          SteeringLbl;
    public UILabel          GearboxLbl;
    public AudioClip        StartEngine;
    public MenuSheet        Loadlevel;

    bool _changed;

    public override void ActivateSheet()
    {
        base.ActivateSheet();

        // The enum value indexes the toggle array, so toggle order must match the InputMode
        // values.
        PlayerInput[(int)_local.InputMode].value =true;
        Tag t = PlayerInput[(int)_local.InputMode].GetComponent<Tag>();
        SteeringLbl.text = t.StringValue;

        // eNone is turned into automatic before it is used as an index into Gearbox.
        if (_local.Gearbox == GearboxType.eNone)
        {
            _local.Gearbox = GearboxType.eAutomatic;
        }

        Gearbox[(int)_local.Gearbox].value = true;
        t = Gearbox[(int)_local.Gearbox].GetComponent<Tag>();
        GearboxLbl.text = t.StringValue;                
    }

    public void OnGearboxChanged()
    {
        if (_sheetVisible)
        {
            // Called for both the toggle switched off and the one switched on. Each gets its
            // color, but only the selected one writes its Tag value and label.
            UIToggle.current.GetComponent<WidgetHelper>().Widgets[0].color = UIToggle.current.value ? SelectedColor : DeSelectedColor;
            if (UIToggle.current.value)
            {
                Tag t = UIToggle.current.GetComponent<Tag>();
                _local.Gearbox = (GearboxType)t.IntValue;
                GearboxLbl.text = t.StringValue;
                _changed = true;
            }
        }
    }

    public override void OnNextButton()
    {
        // Saving is skipped when no toggle changed a setting.
        if (_changed)
        {
            _local.Save(_data);
        }

        NGUITools.PlaySound(StartEngine, 0.5f);
		
		if(WelcomeSheet.HAVE_MAP_CELL  ){
        	CTSGlobals.NextLevelName = "IW_World";
		}else{
			CTSGlobals.NextLevelName = "IW_World2";
		}
		
        _manager.ActivateSheet(Loadlevel, false, 0f);
    }

    public void OnPlayerInputChanged()
    {
        if (_sheetVisible)
        {
            UIToggle.current.GetComponent<WidgetHelper>().Widgets[0].color = UIToggle.current.value ? SelectedColor : DeSelectedColor;
            if (UIToggle.current.value)
            {
                Tag t = UIToggle.current.GetComponent<Tag>();
                // The Tag's integer is cast straight to InputMode, so it must hold a valid enum
                // value.
                _local.InputMode = (InputMode)t.IntValue;
                SteeringLbl.text = t.StringValue;
                _changed = true;
            }
        }
    }
}
