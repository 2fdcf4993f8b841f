using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A grid position, by column and row, that raises an event and snaps an object there when
/// GridCreator makes it.
/// </summary>
[System.Serializable]
public class GridPoint
{
    public int ColNum;
    public int RowNum;
    public UnityEvent OnPointCreate;
    public GameObject ObjectToSnapToThisPosition;
}
