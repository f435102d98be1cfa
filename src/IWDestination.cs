/*
 * Unity component that stores a destination's waypoint, asset, access direction and type as scene
 * data, with no logic of its own.
 */
using UnityEngine;

public class IWDestination : MonoBehaviour 
{

    #region public variables

    public TrafficWaypoint Waypoint;
    public IWAsset Asset;

    /// <summary>
    /// Unity saves this value but hides it from the default inspector; AccessFrom reads and writes
    /// it without checks.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private IWDirection _accessFrom;

    public IWDirection AccessFrom
    {
        get
        {
            return _accessFrom;
        }
        set
        {
            _accessFrom = value;
        }
    }


    public IWDestinationType Type = IWDestinationType.IWDestination1;

    #endregion
}
