/// <summary>
/// Empty class; its constructor does nothing and it holds no state.
/// </summary>
class Stub
{
	public Stub()
	{
	}
}
