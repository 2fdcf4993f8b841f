/*
 * Builds a grid of prefab copies parented to this object, filling each column downward from its
 * position before stepping right. As each cell is made, any special point with matching column and
 * row fires its UnityEvent and snaps its object there. The grid is built on each enable.
 */
using UnityEngine;
using UnityEngine.Events;

public class GridCreator : MonoBehaviour
{
    [SerializeField] private GameObject objectoSpawn;
    [SerializeField] private int rows = 5;
    [SerializeField] private int columns = 5;
    [SerializeField] private float rowSpacing = 2;
    [SerializeField] private float columnSpacing = 2;

    [Tooltip("Points to invoke Unity Events on creation for ")]
    [SerializeField] private GridPoint[] specialPoints;
    
    public void CreateGrid()
    {
        Vector2 currentPosition = transform.position;
        // Example: with 5 rows, row spacing 2 and origin (0,0), column 0 fills (0,0) to (0,-8);
        // then x moves by columnSpacing and y returns to the origin.
        for(int cols = 0; cols < columns; cols++)
        {
            for(int rws = 0; rws < rows; rws++)
            {
                Transform newPoint = Instantiate(objectoSpawn, currentPosition, objectoSpawn.transform.rotation).transform;
                newPoint.SetParent(transform);
                currentPosition += Vector2.down * rowSpacing;

                foreach(GridPoint point in specialPoints)
                {
                    if(point.ColNum == cols && point.RowNum == rws)
                    {
                        point.OnPointCreate.Invoke();
                        if(point.ObjectToSnapToThisPosition)
                        {
                            point.ObjectToSnapToThisPosition.transform.position = newPoint.position;
                        }

                    }
                }
            }

            currentPosition += Vector2.right * columnSpacing;

            currentPosition = new Vector2(currentPosition.x, transform.position.y);
        }
    }

    private void OnEnable()
    {
        CreateGrid();
    }

    
}
