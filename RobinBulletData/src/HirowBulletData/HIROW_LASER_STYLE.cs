namespace HirowBulletData
{
	/// <summary>
	/// How a laser's blocks are laid: A straight ahead, B swept by the fighter's movement, C homing.
	/// </summary>
	public enum HIROW_LASER_STYLE
	{
		A,
		B,
		C,
	}
}
