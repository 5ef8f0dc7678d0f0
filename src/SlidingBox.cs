/*
 * Steps a horizontal scroll view cell by cell, using Celln, the normalized distance of one cell,
 * which Start works out. Arrow clicks snap to multiples of Celln, and Move brings a clicked cell
 * into view. Holding an arrow sets a flag that Update turns into steady scrolling until the click
 * clears it. Update also greys an arrow near its edge.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class SlidingBox : MonoBehaviour
{

	private float ScVn;
	#region 参数定义
	private float Celln;
	private int Count;
	private int Cells;

	public ScrollRect sc;
	public Image LeftBtn;
	public Image RightBtn;

	public Material BlackOrWhite;
	/// <summary>
	/// Never assigned, so it holds null, which gives an image its default material.
	/// </summary>
	private Material None;

	public GridLayoutGroup glp;


	private bool MoveLeft;
	private bool MoveRight;

	public int CellCount = 4;

	public GameObject slidBoxContent;
	public GameObject prefabs;
	#endregion
	public SlidingBox sbox;
	public float f;

	#region events

	public void Start()
	{
		// Cells counts how far past the CellCount visible cells the view can scroll, using sbox's
		// children. With 10 children and CellCount 4, Cells is 6. Padding 10 and spacing 20 then
		// give Celln = (1 + 0.01 + 0.02) / 6, about 0.172.
		Cells = sbox.slidBoxContent.transform.childCount - CellCount;
		Celln = (1 + glp.padding.left * 0.001f + glp.spacing.x * 0.001f) / Cells;

	}

	void Update()
	{
		if (sc.horizontalNormalizedPosition <= 0.02f)					//接近左侧边界停止移动				
		{
			LeftBtn.material = BlackOrWhite;
			RightBtn.material = None;
		}

		else
		{
			LeftBtn.material = None;
		}

		if (sc.horizontalNormalizedPosition >= 0.98f)					//接近右侧边界停止移动	
		{
			RightBtn.material = BlackOrWhite;
			LeftBtn.material = None;
		}

		else
		{
			RightBtn.material = None;
		}

		if (MoveLeft == true)											//向左移动
		{         
			sc.horizontalNormalizedPosition -= 0.01f;
			if (sc.horizontalNormalizedPosition <= 0.0f)
			{
				sc.horizontalNormalizedPosition = 0.0f;
				LeftBtn.material = BlackOrWhite;
			}

			else
			{
				LeftBtn.material = None;
				RightBtn.material = None;
			}
		}
		if (MoveRight == true)											//向右移动
		{
			sc.horizontalNormalizedPosition += 0.01f;
			if (sc.horizontalNormalizedPosition >= 1.0f)
			{
				sc.horizontalNormalizedPosition = 1.0f;
				RightBtn.material = BlackOrWhite;
			}

			else
			{
				RightBtn.material = None;
				LeftBtn.material = None;
			}
		}
	}


	/// <summary>
	/// With Celln 0.2 and CellCount 4, clicking cell 6 at position 0.4 moves the view to 0.6,
	/// making that cell the last one visible.
	/// </summary>
	public void Move(int clicknumint)										//根据点击cell移动位置
	{			
		if (sc.horizontalNormalizedPosition > Celln * clicknumint)
		{
			sc.horizontalNormalizedPosition = Celln * clicknumint;										//cell在左侧
		}
		if (Celln * (clicknumint - (CellCount-1)) > sc.horizontalNormalizedPosition)			//cell在右侧 
		{
			sc.horizontalNormalizedPosition = Celln * (clicknumint - (CellCount-1));
		}
	}


	public void OnLeftBtnClick()												//左侧按钮单击
	{ 
		MoveLeft = false;

		ScVn = sc.horizontalNormalizedPosition;
		// Near a boundary and at least one cell from the left, the view steps back a whole cell.
		// Otherwise it snaps back to the boundary, so 0.45 becomes 0.4 when Celln is 0.2.
		float ScV = ScVn % Celln;

		if (ScV < 0.01f && sc.horizontalNormalizedPosition >= ScV + Celln)
		{
			sc.horizontalNormalizedPosition = sc.horizontalNormalizedPosition - Celln;
			if (sc.horizontalNormalizedPosition < 0.0f)
			{
				sc.horizontalNormalizedPosition = 0.0f;
			}
		}

		else
		{
			sc.horizontalNormalizedPosition = sc.horizontalNormalizedPosition - ScV;
		}
	}


	public void OnRightBtnClick()											//右侧按钮单击
	{
		MoveRight = false;
		ScVn = sc.horizontalNormalizedPosition;
		// ScV is the distance to the next boundary, so with Celln 0.2 the position 0.45 moves to
		// 0.6.
		float ScV = Celln - (ScVn % Celln);
		if (ScV < 0.01f && sc.horizontalNormalizedPosition >= Celln - ScV)
		{
			sc.horizontalNormalizedPosition = sc.horizontalNormalizedPosition + Celln;
			if (sc.horizontalNormalizedPosition > 1f)
			{
				sc.horizontalNormalizedPosition = 1f;
			}
		}

		else
		{
			sc.horizontalNormalizedPosition = sc.horizontalNormalizedPosition + ScV;
		}
	}


	public void OnLeftPress()
	{
		MoveLeft = true;

	}


	public void OnRightPress()
	{
		MoveRight = true;

	}

	#endregion
}
