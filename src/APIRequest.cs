/// <summary>
/// An empty type that an APIResponse can point back to.
/// </summary>
public class APIRequest
{
}
