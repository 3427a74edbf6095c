/// <summary>
/// Holds one static Pool of MeshBuilder objects shared by all code, so builders can be reused
/// rather than made anew.
/// </summary>
public class GlobalPools
{
	public static Pool<MeshBuilder> meshBuilders = new Pool<MeshBuilder>();
}
