// One value per on-screen input, in the order of ControlsSheet's toggles and CTSGameManager.PlayerInput.
public enum InputMode
{
    eSteeringWheel,
    eSteeringWheelLeft,
}
