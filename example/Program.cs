// The host's part for one scene: builds the path-connect puzzle with Unity's API and the stand-in's
// Host calls, then plays it from touches typed on standard input, one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
    private const int GridLayer = 8;
    private const int GoalLayer = 9;
    private const int LineLayer = 10;
    private const int TouchLayer = 11;

    public static void Main()
    {
        List<LineRenderer> endPoints = BuildScene();
        Vector2 touch = Vector2.zero;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            bool press = words.Length == 3 && (words[0] == "down" || words[0] == "move");
            if (press && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            {
                touch = new Vector2(x, y);
            }
            else if (!(words.Length == 1 && words[0] == "up"))
            {
                Console.WriteLine("usage: down X Y | move X Y | up");
                continue;
            }
            Host.Touch(touch, press);
            for (int i = 0; i < 3; i++)
            {
                Host.Frame(0.02f);
            }
            Print(endPoints);
        }
    }

    /// <summary>A 20 x 20 pixel screen over world (0, 0) to (20, 20): a touch at 4 6 is the world point (4, 6).</summary>
    public static void BuildCamera()
    {
        GameObject cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.pixelWidth = 20;
        camera.pixelHeight = 20;
        camera.orthographicSize = 10;
        cameraObject.transform.position = new Vector3(10, 10, -10);
    }

    /// <summary>The puzzle: its end points' line renderers, Red, Red, Blue, Blue.</summary>
    public static List<LineRenderer> BuildScene()
    {
        Host.Layer(GridLayer, "GridPoint");
        Host.Layer(GoalLayer, "GoalPoint");
        Host.Layer(LineLayer, "Line");
        Host.Layer(TouchLayer, "Touch");
        BuildCamera();
        new GameObject("Input").AddComponent<InputManager>();

        // Red joins (0, 4) and (4, 4); Blue joins (2, 8) and (2, 0), across Red's row.
        List<GridPoint> specialPoints = new List<GridPoint>();
        List<LineRenderer> endPoints = new List<LineRenderer>();
        foreach ((string tag, int column, int row) in new[] { ("Red", 0, 2), ("Red", 2, 2), ("Blue", 1, 0), ("Blue", 1, 4) })
        {
            GameObject endPoint = new GameObject(tag) { tag = tag, layer = GoalLayer };
            endPoint.SetActive(false);
            endPoint.AddComponent<UnlockableObject>();
            GridPathCreator pathCreator = endPoint.AddComponent<GridPathCreator>();
            LineRenderer lineRenderer = endPoint.AddComponent<LineRenderer>();
            endPoint.AddComponent<CircleCollider2D>();
            GameObject lineObject = new GameObject("Line") { layer = LineLayer };
            lineObject.transform.SetParent(endPoint.transform);
            Host.Set(pathCreator, "lineRenderer", lineRenderer);
            Host.Set(pathCreator, "edgeCollider", lineObject.AddComponent<EdgeCollider2D>());
            specialPoints.Add(new GridPoint { ColNum = column, RowNum = row, ObjectToSnapToThisPosition = endPoint });
            endPoints.Add(lineRenderer);
        }

        GameObject pointPrefab = Host.Prefab(new GameObject("GridPoint") { layer = GridLayer });
        pointPrefab.AddComponent<CircleCollider2D>();
        GameObject grid = new GameObject("Grid");
        grid.SetActive(false);
        grid.transform.position = new Vector3(0, 8, 0);
        GridCreator gridCreator = grid.AddComponent<GridCreator>();
        Host.Set(gridCreator, "objectoSpawn", pointPrefab);
        Host.Set(gridCreator, "specialPoints", specialPoints.ToArray());
        grid.SetActive(true);
        foreach (LineRenderer endPoint in endPoints)
        {
            endPoint.gameObject.SetActive(true);
        }

        GameObject touchObject = new GameObject("PathManager") { layer = TouchLayer };
        touchObject.SetActive(false);
        CircleCollider2D trigger = touchObject.AddComponent<CircleCollider2D>();
        trigger.isTrigger = true;
        trigger.radius = 0.2f;
        Physics2D.IgnoreLayerCollision(TouchLayer, LineLayer);
        GridPathManager manager = touchObject.AddComponent<GridPathManager>();
        Host.Set(manager, "gridPointLayer", (LayerMask)(1 << GridLayer));
        Host.Set(manager, "goalPointLayer", (LayerMask)(1 << GoalLayer));
        Host.Set(manager, "lineLayer", (LayerMask)(1 << LineLayer));
        touchObject.SetActive(true);
        return endPoints;
    }

    private static void Print(List<LineRenderer> endPoints)
    {
        foreach (LineRenderer line in endPoints)
        {
            List<string> path = new List<string>();
            for (int i = 0; i < line.positionCount; i++)
            {
                path.Add(((Vector2)line.GetPosition(i)).ToString());
            }
            bool unlocked = line.GetComponent<UnlockableObject>().IsUnlocked;
            Console.WriteLine(line.tag + " at " + (Vector2)line.transform.position + (unlocked ? " unlocked" : " locked") + ", path: " + string.Join(" ", path));
        }
    }
}
