using RokiBulletData;

/// <summary>
/// The shot of one level. No file holds the pet's shot tables, so every level leaves m_ShotA empty and
/// its shot fires nothing.
/// </summary>
public class CRokiShotLevelData
{
	public CRokiBullet m_ShotA;
}
