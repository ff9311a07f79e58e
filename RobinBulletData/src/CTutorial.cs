using UniPlug;
using UnityEngine;

/// <summary>
/// The screen a new player goes to once named (CNickname): it starts the in-game tutorial as a
/// single play is started, and the game scene brings the player back to the main menu at its end.
/// </summary>
public class CTutorial : CBaseScreen
{
	public override void OnShow()
	{
		base.OnShow();
		CCarrier.Instance.SetState(CCarrier.STATE.INGAME_TUTORIAL);
		Application.LoadLevel("loading");
	}
}
