/// <summary>
/// The costume shop's catalogue; UserData.costumeNum holds one of these, 0 for none.
/// </summary>
public class ShopManager
{
	public enum Costumes
	{
		NONE,
		LEGEND,
		GENTLEMAN,
		CRIMINAL,
		ALIEN
	}
}
