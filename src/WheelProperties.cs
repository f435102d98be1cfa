// A wheel set is bought and owned like an engine: Name, IAPId, Price, UnlockValue, ID and Owned.
public class WheelProperties : EngineProperties
{
}
