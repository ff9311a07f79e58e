/// <summary>
/// Item type numbers of the server's item lists (presents, rewards, lottery boards).
/// </summary>
public class Definesure
{
	public const int ITEM_TYPE_GOLD = 1;
	public const int ITEM_TYPE_JEWEL = 2;
	public const int ITEM_TYPE_LARVA = 3;
	public const int ITEM_TYPE_CHARACTER = 4;
	public const int ITEM_TYPE_PET = 5;
	public const int ITEM_TYPE_MINIPET = 6;
	public const int ITEM_TYPE_SPIRIT = 7;
	public const int ITEM_TYPE_ITEM = 8;
	public const int ITEM_TYPE_CARD = 11;
	public const int ITEM_TYPE_CARD_PET = 12;
	public const int ITEM_TYPE_GOLDKEY = 13;
	public const int ITEM_TYPE_SILVERKEY = 14;
	public const int ITEM_TYPE_SPECIALMATCH = 15;
	public const int ITEM_TYPE_PACKAGE = 99;
}
