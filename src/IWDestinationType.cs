// IWDestination3 is a cargo centre, IWDestination4 a fuel station.
public enum IWDestinationType
{
    IWDestination1,
    IWDestination2,
    IWDestination3,
    IWDestination4,
}
