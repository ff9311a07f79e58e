/// <summary>
/// Adds no members; CRokiShotAttack fires its inherited m_ShotA only when set.
/// </summary>
public class CRokiShotLevelData_1 : CRokiShotLevelData
{
}
