/*
 * Keeps four turn-arrow objects, two for entering and two for exiting, and hides every one of them
 * whenever this cell is enabled.
 */
using UnityEngine;

public class IWBusTerminal : IWCell {
	public GameObject EnterTurnRight;
	public GameObject EnterTurnLeft;
	public GameObject ExitTurnRight;
	public GameObject ExitTurnLeft;
    
    /// <summary>
    /// Unity calls this each time the component is enabled, so the arrows always start hidden.
    /// </summary>
    private void OnEnable() {
        ResetDirectionArrows();
    }
    
    public void ResetDirectionArrows() {
        EnterTurnLeft.SetActive(false);
        EnterTurnRight.SetActive(false);
        ExitTurnLeft.SetActive(false);
        ExitTurnRight.SetActive(false);
    }
}
