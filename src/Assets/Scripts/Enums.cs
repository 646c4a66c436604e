/// <summary>
/// Enum kinds for bonus block payouts, bonus level backgrounds and ad placements.
/// </summary>
public class Enums {

	public enum BonusType {
		Coin,
		Star,
		Diamond,
		Mushroom,
		Baloon
	}

	public enum BonusLevelType {
		Underground,
		Clouds,
		Water
	}

	public enum AdLocation {
		GameStart
	}
}
