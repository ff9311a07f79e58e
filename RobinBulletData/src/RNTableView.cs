/*
 * Drives a recycling vertical list on an NGUI scroll view. A pool of cells is instantiated from
 * itemPrefab, sized to the rows that fit the view plus extraPoolCount, and shows a window of rows
 * from the ArrayList data source. dataTracker maps each shown data row to its pool slot.
 * InitTableViewImp rebuilds the pool, binds rows through tableCellViewForIndex, and later lays the
 * cells out in RepositionList. When a cell reports itself hidden during scrolling, ItemIsInvisible
 * moves hidden cells poolSize rows to the other end and rebinds them, while Update separately
 * drives an optional scroll bar from the panel's clip offset.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RNTableView : MonoBehaviour {

	public delegate void InfiniteItemIsPressed ( int index, bool isPressed ) ;
	public delegate void InfiniteItemIsClicked ( Transform transform, int row ) ;
	public delegate void TableCellViewForIndex ( Transform cell, int index ) ;
	public delegate void LastIndexOfVisibleCell ( int lastIndex ) ;
	
	public GameObject parentObject;
	public UIGrid grid;
	public UIScrollView draggablePanel;
	
	public Transform itemPrefab;
	public UISlider scrollBar;
	
	public event InfiniteItemIsPressed InfiniteItemIsPressedEvent;
	public event InfiniteItemIsClicked InfiniteItemIsClickedEvent;
	
	public TableCellViewForIndex tableCellViewForIndex;
	public LastIndexOfVisibleCell cbLastIndexOfVisibleCell;
	
	private const string listItemTag = "listItem";
	
	/// <summary>
	/// Guards ItemIsInvisible so that calls from other cells are dropped while one recycle pass
	/// runs.
	/// </summary>
	private bool isUpdatingItems;
	private int visibleStartIndex;
	private int startIndex;
	/// <summary>
	/// Row passed to cbLastIndexOfVisibleCell; InitTableViewImp sets it to the requested index, and
	/// ItemIsInvisible moves it about half a pool ahead of or behind the hidden row.
	/// </summary>
	private int scrollCursor;
	/// <summary>
	/// Offset from the last UpdateScrollBar call, relative to initialClipOffsetY; Update compares
	/// it with the raw clip y to pick scrollDirection.
	/// </summary>
	private float lastScrollOffset;
	
	/// <summary>
	/// RefreshPool recomputes this from the clip height, replacing the inspector value on each
	/// rebuild; it is also the distance, in rows, that a recycled cell jumps.
	/// </summary>
	public int poolSize = 6;
	
	/// <summary>
	/// Cells kept beyond the rows that fit the view; ItemIsInvisible also derives its pivot from
	/// it, extraPoolCount / 2 - 2 = 3 rows from the hidden row.
	/// </summary>
	private int extraPoolCount = 10;
	public int maxLimit = 100;
	public int amountPerPage = 100;
	
	private List<Transform> itemsPool = new List<Transform>();
	
	public bool enableLog = true;
	
	/// <summary>
	/// Clip y captured in Start; Update subtracts it so the scroll offset is 0 at the starting
	/// position.
	/// </summary>
	private float initialClipOffsetY;
	
	private ArrayList dataSource;
	
	/// <summary>
	/// Maps data row to pool slot (the cell's itemNumber); Hashtable enumeration order is
	/// unspecified, so walking Keys gives no row order.
	/// </summary>
	private Hashtable dataTracker = new Hashtable();
	
	/// <summary>
	/// Consumed once by RepositionList, which resets the scroll view position and then clears it.
	/// </summary>
	private bool needsResetPosition = true;
	
	/// <summary>
	/// 0 until chosen, then 1 or 2 for the rest of one scroll; Update resets it to 0 when momentum
	/// stops.
	/// </summary>
	private int scrollDirection;
	public bool dataAdded;
	private bool scrollToEnd;
	
	void Start () {
		if (itemPrefab == null) {
			Debug.LogError("InfiniteListPopulator:: itemPrefab is not assigned");
		}
		else if (!itemPrefab.tag.Equals(RNTableView.listItemTag)) {
			Debug.LogError("InfiniteListPopulator:: itemPrefab tag should be listItem");
		}
		
		// Requires draggablePanel to be assigned; the clip y read here is the zero point for the
		// scroll bar offset.
		initialClipOffsetY = draggablePanel.panel.finalClipRegion.y;
	}
	
	void Update () {
		if (scrollBar == null) {
			return;
		}
		
		// The bar's alpha doubles as its shown flag: the bar appears when vertical momentum starts
		// and hides when it stops.
		if (Mathf.Abs(draggablePanel.currentMomentum.y) > 0 && scrollBar.GetComponent<UISlider>().alpha == 0) {
			scrollBar.gameObject.SetActive(true);
			scrollBar.GetComponent<UISlider>().alpha = 1;
		}
		
		if (Mathf.Abs(draggablePanel.currentMomentum.y) == 0 && scrollBar.GetComponent<UISlider>().alpha == 1) {
			scrollBar.GetComponent<UISlider>().alpha = 0;
			scrollBar.gameObject.SetActive(false);
			scrollDirection = 0;
		}
		if(scrollBar.gameObject.activeSelf) {
			Bounds bounds = draggablePanel.bounds;
			Vector2 min = bounds.min;
			Vector2 max = bounds.max;
			
			if (max.y > min.y) {
				Vector4 clip = draggablePanel.panel.finalClipRegion;
				int viewSize = Mathf.RoundToInt(clip.w);
				// Trims an odd view height to even so the half-size is whole; e.g. clip height 481
				// gives 480 and a half of 240, a soft clip softness of 4 lowers that to 236, and
				// viewHeight becomes 472.
				if ((viewSize & 1) != 0) {
					viewSize--;
				}
				
				float halfViewSize = viewSize * 0.5f;
				halfViewSize = Mathf.Round(halfViewSize);
				
				if (draggablePanel.panel.clipping == UIDrawCall.Clipping.SoftClip) {
					halfViewSize -= draggablePanel.panel.clipSoftness.y;
				}
				// Scrollable length is all rows minus the view; e.g. 20 rows of 50 give 1000 - 472
				// = 528. dataSource must be set while the bar is active.
				float scrollableSize = dataSource.Count * this.grid.cellHeight;
				float viewHeight = halfViewSize * 2f;
				scrollableSize -= viewHeight;
				
				// The direction is chosen on the first active frame of a scroll and held until
				// momentum stops.
				if(scrollDirection == 0) {
					if(lastScrollOffset > clip.y) {
						scrollDirection = 1;
					}
					else {
						scrollDirection = 2;
					}
				}
				
				this.UpdateScrollBar(clip.y - initialClipOffsetY, viewHeight, scrollableSize, scrollDirection);
			}
		}
	}
	
	/// <summary>
	/// Maps the offset to a 0..1 slider value only when content is taller than the view; e.g.
	/// offset -132 over 528 gives ratio 0.25. Direction 1 snaps ratios within 0.001 of 1 to 1 and
	/// caps at 1; direction 2 snaps ratios within 0.001 of 0 to 0. The offset is stored even when
	/// the bar is not moved.
	/// </summary>
	private void UpdateScrollBar(float offset, float viewSize, float scrollableSize, int direction) {
		if (scrollableSize > 0f) {
			float ratio = Mathf.Abs(offset / scrollableSize);
			
			if(offset == 0) ratio = 0;
			
			float sliderValue = 0.0f;
			
			if(direction == 1) {
				
				if (Mathf.Abs(1f - ratio) > 0.001f) {
					sliderValue = ratio;
				} else {
					sliderValue = 1;
				}
				
				
				if (sliderValue > 1) {
					sliderValue = 1;
				}
				
				this.scrollBar.value = sliderValue;
			}
			else if (direction == 2) {
				if (Mathf.Abs(ratio) > 0.001f) {
					sliderValue = ratio;
				} else {
					sliderValue = 0;
				}
				
				
				if (sliderValue < 0) {
					sliderValue = 0;
				}
				this.scrollBar.value = sliderValue;
			}
		}
		
		lastScrollOffset = offset;
	}
	
	/// <summary>
	/// Passes the index through GetJumpIndexForItem, which returns it unchanged.
	/// </summary>
	public void SetStartIndex(int index) {
		startIndex = this.GetJumpIndexForItem(index);
	}
	
	/// <summary>
	/// Returns the first shown row as last computed by ItemIsInvisible or taken from the first
	/// visible cell in deleteAtIndex.
	/// </summary>
	public int getStartIndex() {
		return visibleStartIndex;
	}
	
	public void setDataSource(ArrayList data) {
		dataSource = data;
	}
	
	public void deleteAtIndex(int index) {
		// 지울때는 두가지 경우가 발생.
		
		// 1. 지울려는 아이템이 현재 화면 목록에서 벗어난 것 일 경우.
		// 이 경우는 index를 따로 조정할 필요 없이 그대로 지워도 됨.
		
		// 2. 지울려는 아이템이 현재 화면에 표시되고 있는 경우.
		// 이 경우는 index를 조정해줘야 하는데,
		// 맨 앞 목록을 지워버리면 뒷쪽에 있는 목록들이 하나씩 당겨지므로
		// 따로 index 조정을 해줄 필요는 없다.
		
		// 그런데 지웠을 때 visibleIndex와 visibleStartIndex가 같은 경우가 발생할 수 있으므로
		// 일정하게 당겨진 값을 줘줌.
		List<Transform> cells = visibleCells() ?? new List<Transform>();
		// visibleCells yields cells in dataTracker enumeration order, so this first cell is not
		// guaranteed to hold the topmost row.
		Transform firstCell = cells.Count > 0 ? cells[0] : null;
		if (firstCell != null) {
			visibleStartIndex = firstCell.GetComponent<RNTableViewCell>().row;
		}

		// Removes from the ArrayList passed to setDataSource, so the same list shrinks for any
		// other holder of it.
		this.dataSource.RemoveAt(index);

		// E.g. with 30 rows left and 8 visible cells, a start row of 20 gives 21 > 20 and flags a
		// reset, while a start row of 21 does not.
		if (dataSource.Count - cells.Count - 1 > visibleStartIndex) {
			needsResetPosition = true;
		}
		
		this.SetStartIndex(visibleStartIndex);
		this.RefreshTableView();
	}
	
	public int indexForCell(Transform transform) {
		return transform.GetComponent<RNTableViewCell>().row;
	}
	
	/// <summary>
	/// Matches index against pool slots, not data rows, and returns that slot's cell only if it
	/// currently holds a row; otherwise returns null.
	/// </summary>
	public Transform cellDataWithIndex(int index) {
		Transform result = null;
		
		foreach (int row in dataTracker.Keys) {
			int poolIndex = (int)dataTracker[row];
			if (poolIndex == index) {
				result = itemsPool[poolIndex];
				break;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Returns null rather than an empty list when no tracked cell's label is inside the panel, so
	/// callers must null-check.
	/// </summary>
	public List<Transform> visibleCells() {
		List<Transform> list = new List<Transform>();
		foreach (int key in dataTracker.Keys) {
			int poolIndex = (int)dataTracker[key];
			if (itemsPool[poolIndex].GetComponent<RNTableViewCell>().verifyVisibility()) {
				list.Add(itemsPool[poolIndex]);
			}
		}

		if (list.Count == 0) {
			return null;
		}

		return list;
	}

	public void RefreshTableView() {
		this.InitTableView(visibleStartIndex);
	}

	public void InitTableView(int index) {
		this.InitTableViewImp(index);
	}

	/// <summary>
	/// Rebuilds the pool and leaves every new cell inactive until InitTableView fills it;
	/// dataSource must be set first, since RefreshPool reads its Count.
	/// </summary>
	public void ResetTableView() {
		needsResetPosition = true;
		
		if(scrollBar != null) {
			scrollBar.value = 0;
			scrollBar.gameObject.SetActive(false);
		}
		this.RefreshPool();
	}

	/// <summary>
	/// Any index past count - poolCount - 1 switches to end mode: e.g. 30 rows, 18 cells and index
	/// 15 &gt; 11 give start 12 and rows 12..29, with the view later dragged to the bottom.
	/// </summary>
	private void InitTableViewImp(int index) {
		if(dataSource == null) { return; }

		this.RefreshPool();

		this.startIndex = index;
		this.scrollCursor = index;
		
		// Cleared before filling so each row is added once; Hashtable.Add throws on a duplicate
		// key.
		dataTracker.Clear();

		scrollToEnd = false;
		if(this.startIndex > dataSource.Count - itemsPool.Count - 1) {
			scrollToEnd = true;
			this.startIndex = dataSource.Count - this.itemsPool.Count;
		}

		UniPlug.CUniPlug.DebugLog(" ====== startIndex : " + this.startIndex);

		int n = 0;
		// Pool slot n gets row startIndex + n; the loop stops when either the pool or the rows run
		// out.
		for (int i = this.startIndex; i < dataSource.Count; i++) {
			Transform item = this.GetItemFromPool(n);
			if (item != null) {
				this.InitListItemWithIndex(item, i, n);
				UniPlug.CUniPlug.DebugLog(item.name + "::" + item.tag);
				n++;
			} else {
				break;
			}
		}
		// Invoked by name after 0.1 s, so renaming RepositionList breaks the call without a
		// compile error; the delay lets Destroy on the old cells take effect before layout.
		base.Invoke("RepositionList" , 0.1f);
	}
	
	/// <summary>
	/// Snaps the drag to the bottom in end mode or the top otherwise, resets the scroll view once
	/// if flagged, then overrides the grid layout so pool slot i sits at y = -i × cellHeight,
	/// matching the slot-to-row order set in InitTableViewImp.
	/// </summary>
	private void RepositionList () {
		this.grid.Reposition();

		if (scrollToEnd) {
			draggablePanel.SetDragAmount(0f, 1f, false);
		}
		else {
			draggablePanel.SetDragAmount(0f, 0f, false);
		}

		if(needsResetPosition) {
			this.draggablePanel.ResetPosition();
			needsResetPosition = false;
		}
		
		for (int i = 0; i < this.itemsPool.Count; i++) {
			Transform item = this.itemsPool[i];
			float y = 0 - i * this.grid.cellHeight;
			item.localPosition = new Vector3(item.localPosition.x, y, item.localPosition.z);
		}
	}

	/// <summary>
	/// The tracker stores the cell's itemNumber, which RefreshPool set equal to its pool slot.
	/// </summary>
	private void InitListItemWithIndex(Transform transform, int dataIndex, int poolIndex ) {
		transform.GetComponent<RNTableViewCell>().row = dataIndex;
		transform.GetComponent<RNTableViewCell>().tableView = this;
		transform.GetComponent<RNTableViewCell>().panel = draggablePanel.panel;
		transform.name = "item" + dataIndex;

		if (tableCellViewForIndex != null) {
			tableCellViewForIndex(transform, dataIndex);
		}
		dataTracker.Add(itemsPool[poolIndex].GetComponent<RNTableViewCell>().row, itemsPool[poolIndex].GetComponent<RNTableViewCell>().itemNumber);
	}

	private void PrepareListItemWithIndex(Transform item, int newIndex, int oldIndex) {
		if (newIndex < oldIndex) {
			// A recycled cell moves a full pool height: e.g. with 18 cells of 50, rebinding row 3
			// to row 21 moves it 900 down, past the last pooled cell.
			item.localPosition += new Vector3(0, this.poolSize * this.grid.cellHeight, 0);
		}
		else {
			item.localPosition -= new Vector3(0, this.poolSize * this.grid.cellHeight, 0);
		}

		item.GetComponent<RNTableViewCell>().row = newIndex;
		item.name = "item" + newIndex;

		if (tableCellViewForIndex != null) {
			tableCellViewForIndex(item, newIndex);
		}
		// Adds before removing so the slot can still be read from the old key; throws if newIndex
		// is already tracked.
		dataTracker.Add(newIndex, (int)dataTracker[oldIndex]);
		dataTracker.Remove(oldIndex);
	}

	/// <summary>
	/// Runs to completion as soon as it is started, since it yields only at the end; recycling
	/// happens only when there are more rows than cells.
	/// </summary>
	public IEnumerator ItemIsInvisible ( int itemNumber ) {
		if (!this.isUpdatingItems) {
			this.isUpdatingItems = true;
			if(dataSource.Count > this.poolSize) {
				Transform item = this.itemsPool[itemNumber];
				int row = 0;
				// A cell without the list tag is treated as row 0.
				if (item.tag.Equals(RNTableView.listItemTag)) {
					row = item.GetComponent<RNTableViewCell>().row;
				}

				int pivot = 0;
				// 다음 활성화되어 있는 아이템 처리
				RNTableViewCell component = null;
				// If the row below the hidden cell is still visible, the hidden cell has left the
				// top. When the pivot 3 rows above it is tracked, each hidden tracked cell i from
				// there upward is rebound to i + poolSize; e.g. row 10 with 18 cells gives pivot
				// 7, and row 7 becomes 25. The walk stops at the first untracked row, where
				// scrollCursor becomes row - 1 + poolSize / 2, capped at the last row.
				if(this.dataTracker.ContainsKey(row + 1)) {
					component = this.itemsPool[(int)this.dataTracker[row + 1]].GetComponent<RNTableViewCell>();
					if (component != null && component.verifyVisibility()) {
						pivot = row - extraPoolCount / 2 + 2;
						if (this.dataTracker.ContainsKey(pivot)) {
							for ( int i = pivot; i >= 0; i-- ) {
								if ( this.dataTracker.ContainsKey ( i ) ) {
									component = this.itemsPool[(int)this.dataTracker[i]].GetComponent<RNTableViewCell>();
									if (component != null && !component.verifyVisibility()) {
										item = this.itemsPool[(int)this.dataTracker[i]];
										if ( i + poolSize < dataSource.Count && i > -1 )
											this.PrepareListItemWithIndex(item, i + poolSize, i );
									}
								} else {
									this.scrollCursor = row - 1 + this.poolSize / 2;
									if ( this.scrollCursor > dataSource.Count - 1 ) {
										this.scrollCursor = dataSource.Count - 1;
									}
									break;
								}
							}
						}
					}
				}
				
				// 이전 활성화되어 있는 아이템 처리
				if(this.dataTracker.ContainsKey(row - 1)) {
					// Mirror case: the hidden cell has left the bottom; walking down the list from
					// 3 rows below it, hidden cells i become i - poolSize, and scrollCursor
					// becomes row + 1 - poolSize / 2, floored at 0.
					component = this.itemsPool[(int)this.dataTracker[row - 1]].GetComponent<RNTableViewCell>();
					if (component != null && component.verifyVisibility()) {
						pivot = row + extraPoolCount / 2 - 2;
						if (this.dataTracker.ContainsKey(pivot)) {
							for ( int i = pivot; i < dataSource.Count; i++ ) {
								if ( this.dataTracker.ContainsKey ( i )) {
									component = this.itemsPool[(int)this.dataTracker[i]].GetComponent<RNTableViewCell>();
									if (component != null && !component.verifyVisibility()) {
										item = this.itemsPool[(int)this.dataTracker[i]];
										if ( i - this.poolSize > -1 && i < dataSource.Count )
											this.PrepareListItemWithIndex ( item, i - this.poolSize, i );
									}
								} else {
									this.scrollCursor = row + 1 - this.poolSize / 2;
									if ( this.scrollCursor < 0 ) {
										this.scrollCursor = 0;
									}
									break;
								}
							}
						}
					}
				}
			}

			// Recomputed after every recycle attempt; cbLastIndexOfVisibleCell fires only while
			// some cell's label is visible.
			this.visibleStartIndex = this.getVisibleStartIndex();

			UniPlug.CUniPlug.DebugLog("--- nVisible : " + visibleStartIndex + " scrollCursor : " + this.scrollCursor);

			List<Transform> list = this.visibleCells();
			if (list != null) {
				if (this.cbLastIndexOfVisibleCell != null) {
					this.cbLastIndexOfVisibleCell(this.scrollCursor);
				}
			}

			this.isUpdatingItems = false;
		}
		yield break;
	}

	/// <summary>
	/// Identity mapping, as is GetRealIndexForItem, so event indexes equal data rows.
	/// </summary>
	private int GetJumpIndexForItem(int index) {
		return index;
	}

	public int GetRealIndexForItem(int index) {
		return index;
	}

	public void itemIsPressed(int index, bool isPressed) {
		index = this.GetRealIndexForItem(index);
		if (this.InfiniteItemIsPressedEvent != null) {
			this.InfiniteItemIsPressedEvent(index, isPressed);
		}
	}

	public void itemClicked(Transform item, int index) {
		index = this.GetRealIndexForItem(index);
		if (this.InfiniteItemIsClickedEvent != null) {
			this.InfiniteItemIsClickedEvent(item, index);
		}
	}
	
	/// <summary>
	/// Takes the lowest row among tracked cells whose BoxCollider is enabled (RNTableViewCell
	/// toggles it with visibility), then caps it so a full view still fits: e.g. clip height 420
	/// with cells of 50 gives 8 rows plus 1 for the remainder, so with 30 rows the start is at most
	/// 20; results below 0 become 0.
	/// </summary>
	private int getVisibleStartIndex() {
		int startIndex = 0;
		bool found = false;
		
		UniPlug.CUniPlug.DebugLog("dataTracker.Keys : " + dataTracker.Keys.Count);

		foreach (int key in dataTracker.Keys) {
			int poolIndex = (int)dataTracker[key];
			
			if (itemsPool[poolIndex].GetComponent<BoxCollider>().enabled) {
				int row = itemsPool[poolIndex].GetComponent<RNTableViewCell>().row;
				if (!found || row < startIndex) {
					startIndex = row;
					found = true;
				}
			}
		}
		
		
		int rowsInView = (int)(draggablePanel.panel.baseClipRegion.w / grid.cellHeight);
		
		if ((draggablePanel.panel.baseClipRegion.w % grid.cellHeight) > 0) {
			rowsInView++;
		}
		
		if (startIndex > dataSource.Count - 1 - rowsInView) {
			startIndex = dataSource.Count - 1 - rowsInView;
		}
		if (startIndex < 0) {
			startIndex = 0;
		}

		return startIndex;
	}
	
	/// <summary>
	/// Activates and returns the slot, or returns null outside 0..poolSize-1, which ends the fill
	/// loop.
	/// </summary>
	private Transform GetItemFromPool(int index) {
		if (index >= 0 && index < poolSize) {
			this.itemsPool[index].gameObject.SetActive(true);
			return this.itemsPool[index];
		}
		
		return null;
	} 
	
	private void RefreshPool () {
		// Whole rows that fit the clip plus extraPoolCount, capped at the row count: e.g. 400 / 50
		// = 8, plus 10 gives 18 cells, or 12 if only 12 rows exist.
		this.poolSize = (int)(draggablePanel.panel.baseClipRegion.w / grid.cellHeight) + extraPoolCount ;
		UniPlug.CUniPlug.DebugLog("REFRESH POOL SIZE:::" + this.poolSize);
		for (int i = 0; i < this.itemsPool.Count; i++) {
			this.grid.RemoveChild(this.itemsPool[i]);
			
			// Every rebuild detaches the old cells from the grid and destroys them, so any cell
			// reference held from before it is stale.
			Destroy(this.itemsPool[i].gameObject);
		}
		this.itemsPool.Clear();
		
		draggablePanel.ResetPosition();

		if (this.poolSize > dataSource.Count) {
			this.poolSize = dataSource.Count;
		}

		for (int i = 0; i < this.poolSize; ++i) {
			Transform transform = GameObject.Instantiate(this.itemPrefab) as Transform;			
			// Cells start inactive with itemNumber equal to their slot; dataTracker values and
			// ItemIsInvisible's pool lookups rely on that equality.
			transform.gameObject.SetActive(false);
			transform.GetComponent<RNTableViewCell>().itemNumber = i;
			transform.name = "item" + i;
			
			transform.parent = this.grid.transform;
			
			this.itemsPool.Add(transform);
		}
	} 
}
