/*
 * A pooled list row: while its table's scroll view has vertical momentum, it checks whether its
 * background sprite is inside the panel, mirrors that in its BoxCollider, and on becoming hidden
 * asks RNTableView to recycle cells; clicks are forwarded with its row.
 */
using UnityEngine;

public class RNTableViewCell : MonoBehaviour {
	public UILabel label;
	public UISprite backgroundSprite;
	
	public UIPanel panel;
	
	/// <summary>
	/// Starts true, so the first check that finds the cell hidden triggers recycling.
	/// </summary>
	private bool isVisible = true;
	
	private BoxCollider boxCollider;
	
	public int itemNumber;
	public int row;
	
	public RNTableView tableView;
	
	public Color spriteColor = new Color ();
	public Color spritePressedColor = new Color ();
	
	private void Start () {
		this.boxCollider = base.GetComponent<BoxCollider>();
		base.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	
	private void Update () {
		if (this.tableView == null) {
			return;
		}
		
		if (Mathf.Abs(tableView.draggablePanel.currentMomentum.y) > 0) {
			this.CheckVisibilty ();
		}
	}
	
	/// <summary>
	/// Tests the label, while CheckVisibilty tests the background sprite.
	/// </summary>
	public bool verifyVisibility() {
		return panel.IsVisible(label);
	}

	private void OnClick() {
		this.tableView.itemClicked(base.transform, row);
	}
	
	private void OnDrag (Vector2 delta) {
		backgroundSprite.color = this.spriteColor;
	}
	
	private void CheckVisibilty () {
		bool visible = panel.IsVisible(this.backgroundSprite);
		if (visible != this.isVisible) {
			this.isVisible = visible;
			boxCollider.enabled = (this.isVisible);

			if ( this.isVisible == false ) {
				base.StartCoroutine(tableView.ItemIsInvisible(this.itemNumber));
			}
		}
	}
	
	
}
