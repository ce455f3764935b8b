using System.Collections.Generic;
using System.Linq;

// A purchased weapon: its gun in GunHanddle.Guns and the icon that Resources.Load finds.
public class Weapon
{
	public int gunIndex;
	public string imageName;
}

public static class GetWeapon
{
	/// <summary>The shop saves the bought guns' indexes as one list, "0,1"; a new game owns the first gun.</summary>
	public static List<Weapon> WeaponsFromPreferences() =>
		SecurePlayerPrefs.GetString("purchasedGuns", "0", Global.PASSWORD).Split(',')
			.Select(i => new Weapon { gunIndex = int.Parse(i), imageName = "Weapons/Gun" + i }).ToList();
}
