/*
 * Once, in Start, sets the UIGrid's cells to the screen size converted into UIRoot units, with
 * width padded by 5%.
 */
using UnityEngine;

public class CMainGridResizeCell : MonoBehaviour
{
    private bool m_Resized;

	void Start ()
    {
        m_Resized = false;
        ResizeCell();
	}

    void ResizeCell()
    {
        UIGrid tGridCells = gameObject.GetComponent<UIGrid>();
        if(tGridCells != null && m_Resized == false)
        {
            UIRoot minRoot = NGUITools.FindInParents<UIRoot>(gameObject);
            // Converts pixels to UI units: activeHeight 720 on a 1280 by 720 screen gives a ratio
            // of 1, so cells become 1344 by 720.
            float tRatio = minRoot.activeHeight / (float)Screen.height;
            float scaledDownScreenWidth = Mathf.Floor(Screen.width * tRatio);
            float scaledDownScreenHeight = Mathf.Floor(Screen.height * tRatio);
            tGridCells.cellWidth = scaledDownScreenWidth * 1.05f;
            tGridCells.cellHeight = scaledDownScreenHeight;
            m_Resized = true;
        }
    }

    void OnDestroy()
    {
    }
}
