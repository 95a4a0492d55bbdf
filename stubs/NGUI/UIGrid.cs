// Stand-in for NGUI: UIGrid and UITable, which lay their active children out in cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Cells per row (Horizontal) or per column (Vertical); 0 puts them all on one line.</summary>
	public int maxPerLine = 0;
	public bool repositionNow = false;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	/// <summary>Places the active children in cells from the top-left, left to right and downwards (the other way
	/// round for Vertical), keeping each child's z.</summary>
	public void Reposition()
	{
		int x = 0, y = 0;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf) continue;
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

public class UITable : MonoBehaviour
{
	/// <summary>Children per row; 0 puts them all on one row.</summary>
	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public bool repositionNow = false;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	/// <summary>Lays the active children out in rows from the top-left: each column is as wide as its widest child and
	/// each row as tall as its tallest, sizes taken from the widgets inside each child, plus padding on every side.</summary>
	public void Reposition()
	{
		List<Transform> kids = new List<Transform>();
		foreach (Transform t in transform) if (t.gameObject.activeSelf) kids.Add(t);
		int cols = columns > 0 ? columns : Mathf.Max(1, kids.Count);
		int rows = (kids.Count + cols - 1) / cols;

		Vector3[] mins = new Vector3[kids.Count];
		Vector3[] maxs = new Vector3[kids.Count];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[rows];
		for (int i = 0; i < kids.Count; i++)
		{
			ChildBounds(kids[i], out mins[i], out maxs[i]);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], maxs[i].x - mins[i].x + padding.x * 2f);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], maxs[i].y - mins[i].y + padding.y * 2f);
		}

		float y = 0f;
		for (int r = 0; r < rows; r++)
		{
			float x = 0f;
			for (int c = 0; c < cols && r * cols + c < kids.Count; c++)
			{
				int i = r * cols + c;
				float z = kids[i].localPosition.z;
				kids[i].localPosition = new Vector3(x + padding.x - mins[i].x, -(y + padding.y) - maxs[i].y, z);
				x += colWidth[c];
			}
			y += rowHeight[r];
		}
	}

	/// <summary>The extent of the widgets under a child, in this table's space relative to the child's position.</summary>
	void ChildBounds(Transform child, out Vector3 min, out Vector3 max)
	{
		UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) { min = max = Vector3.zero; return; }
		min = new Vector3(float.MaxValue, float.MaxValue, 0f);
		max = new Vector3(float.MinValue, float.MinValue, 0f);
		foreach (UIWidget w in widgets)
		{
			foreach (Vector3 corner in w.worldCorners)
			{
				Vector3 p = transform.InverseTransformPoint(corner) - child.localPosition;
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), 0f);
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), 0f);
			}
		}
	}
}
