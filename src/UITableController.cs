/*
 * Defines serializable per-side padding values and a base table cell whose virtual Init and
 * Refresh do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class CellPadding
{
    public float Left;
    public float Right;
    public float Top;
    public float Bottom;
}

public class UITableCell : MonoBehaviour
{
    public virtual void Init()
    {
    }

    public virtual void Refresh(params object[] options)
    {

    }
}
