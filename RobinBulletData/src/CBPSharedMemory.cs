/// <summary>
/// Shared-memory type that passes the temporary file name unchanged to its base.
/// </summary>
public class CBPSharedMemory : UniPlug.CBaseSharedMemory
{	
	public	CBPSharedMemory(  string temporaryFileName  ) : base(  temporaryFileName  )
	{
	}
}
