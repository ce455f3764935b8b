using UnityEngine;

// A gun's rounds: the magazine (Clip at full, currentBulletsInMagazine left) and the spare rounds
// (AmmoPack at full, AmmoPackMax left). CrosshairZoom is the scope, null for a gun without one.
[System.Serializable]
public class Gun
{
	public int AmmoPackMax, currentBulletsInMagazine, AmmoPack, Clip;
	public Texture CrosshairZoom;
}

// The player's guns: the one in hand, its shots and its scope.
public class GunHanddle : MonoBehaviour
{
	public Gun[] Guns;
	public int GunIndex;
	bool zoomed;

	public Gun CurrentGun => Guns[GunIndex];

	public void SwitchGun(int index)
	{
		GunIndex = index;
		zoomed = false;
	}

	/// <summary>Fires one round; an empty magazine first refills from the spare rounds.</summary>
	public void Shoot()
	{
		Gun gun = CurrentGun;
		if (gun.currentBulletsInMagazine == 0)
		{
			gun.currentBulletsInMagazine = System.Math.Min(gun.Clip, gun.AmmoPackMax);
			gun.AmmoPackMax -= gun.currentBulletsInMagazine;
		}
		if (gun.currentBulletsInMagazine > 0) gun.currentBulletsInMagazine--;
	}

	public void Zoom()
	{
		if (CurrentGun.CrosshairZoom) zoomed = !zoomed;
	}

	void OnGUI()
	{
		if (zoomed) GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), CurrentGun.CrosshairZoom);
	}
}
