/// <summary>
/// Cargo whose base type is 1 and which always reports itself as visible.
/// </summary>
public class Trailer : CargoBase
{
	public override int BaseType()
	{
		return 1;
	}

	public override bool IsVisibleCargo()
	{
		return true;
	}
}
