// A truck that carries light cargo on its bed and takes no trailer.
public class LightTruck : VehicleInputManager
{
}
