/// <summary>
/// Adds nothing to its base; m_ShotA alone decides what this level fires.
/// </summary>
public class CRokiShotLevelData_9 : CRokiShotLevelData
{
}
