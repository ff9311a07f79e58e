/// <summary>
/// The move tables the ice blocks of stage 2 give the enemies riding them (object_st2_hyouzan_2). Their entries are
/// stage content that is not in the scripts, so here they are null: a rider without a table only rides its
/// block.
/// </summary>
public class object_st2_hyouzan_1
{
	public static uint[] moveTable2;
	public static uint[] g_mov7;
	public static uint[] g_mov8;
	public static uint[] g_mov9;
	public static uint[] g_mov10;
	public static uint[] g_mov11;
}
