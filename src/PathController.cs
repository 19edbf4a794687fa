/*
 * Holds the enemy path points, publishes them to GameProcessManager.Path in Awake and measures the
 * path length there. GetPosition builds a grid of offset points around the origin, and the editor
 * gizmo draws the path as yellow lines.
 */
using System.Runtime.CompilerServices;
using Object = System.Object;
using UnityEngine;

public class PathController : MonoBehaviour
{
    public PathPoint[] Positions;
    [HideInInspector]
    public float Length;
    public int Width;
    public int Height;
    public float TileSize;

    /// <summary>
    /// Three passes fill 3 * Width * Height points: first with x shifted by half a tile, then with
    /// y shifted by half a tile, then with both shifted. With Width 2, Height 2 and TileSize 64,
    /// size is 0.64, the centre index is 1 and the first point is (-0.32, -0.64).
    /// </summary>
    public Vector2[] GetPosition()
    {
        // Integer division: Width 3 gives 1, so odd sizes are symmetric about the origin and even
        // sizes lean one tile to the negative side.
        int startW = Width/2;
        int startH = Height/2;
        float size = TileSize/100f;


        Vector2[] result = new Vector2[3 * Width * Height];

        int currentItem = 0;
        for (int i = 0; i < Width; i++)
        {
            for (int j = 0; j < Height; j++)
            {
                result[currentItem] = new Vector2((i - startW)*size + size/2, (j - startH)*size);
                currentItem++;
            }
        }

        for (int i = 0; i < Width; i++)
        {
            for (int j = 0; j < Height; j++)
            {
                result[currentItem] = new Vector2((i - startW) * size, (j - startH) * size + size / 2);
                currentItem++;
            }
        }

        for (int i = 0; i < Width; i++)
        {
            for (int j = 0; j < Height; j++)
            {
                result[currentItem] = new Vector2((i - startW) * size + size/2, (j - startH) * size + size / 2);
                currentItem++;
            }
        }

        return result;
    }

    void Awake()
    {
        Length = GetLen();
        GameProcessManager.Path = Positions;
    }

    public PathPoint GetStartPoint()
    {
        // Throws when Positions is empty.
        return Positions[0];
    }

    public float GetLen()
    {
        float result = 0;

        // A turn point adds a fixed amount in place of its distance and skips the point after it.
        // For points A (a turn), B and C, only that amount is added, because the loop's own
        // increment then moves past B to C, which is last. The last point adds nothing, and an
        // empty array gives 0.
        for (int i = 0; i < Positions.Length; i++)
        {
            PathPoint point = Positions[i];
            if (i < Positions.Length - 1)
            {
                if (point.IsTurn)
                {
                    result += 1.0053097f;
                    i++;
                }
                else
                {
                    result += Vector3.Distance(Positions[i].Point, Positions[i + 1].Point);
                }
               
            }
        }
        return result;
    }

    void OnDrawGizmosSelected()
    {
        var lastItem = 0;
        Gizmos.color = Color.yellow;
        foreach (PathPoint position in Positions)
        {
            if (Positions.Length - 1 > lastItem)
            {
                Gizmos.DrawLine(position.Point, Positions[lastItem + 1].Point);
            }
            lastItem++;
        }
    }
}
