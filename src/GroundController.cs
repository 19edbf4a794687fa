/*
 * Describes the level grid. Awake copies width, height and tile size into statics that the border
 * helpers use, and the instance methods generate grid points and draw editor gizmos. TileSize is
 * divided by 100 to get world units per tile, and the grid is centered on the origin by integer
 * half counts.
 */
using Valvalin;
using UnityEngine;

public class GroundController : MonoBehaviour
{
	public int Width;
	public int Height;
	public float TileSize;
	public static int LevelWidth;
	public static int LevelHeight;
	public static float LevelTileSize;

	private void Awake()
	{
		LevelWidth = Width;
		LevelHeight = Height;
		LevelTileSize = TileSize;
	}

	public static float GetLeftBorder()
	{
		int midWidth = LevelWidth / 2;
		var commonSize = LevelTileSize / 100.0f;
		// This is the center x of the leftmost tile. For example, with Width 5 and TileSize 128:
		// mid is 2 and size is 1.28, so -2.56 + 0.64 = -1.92; the right border is (5-1-2)*1.28 +
		// 0.64 = 3.2.
		return -midWidth * commonSize + commonSize / 2.0f;
	}

	public static float GetRightBorder()
	{
		int midWidth = LevelWidth / 2;
		var commonSize = LevelTileSize / 100.0f;
		return (LevelWidth - 1 - midWidth) * commonSize + commonSize / 2.0f;
	}

	public static float GetTopBorder()
	{
		int midHeight = LevelHeight / 2;
		var commonSize = LevelTileSize / 100.0f;
		// This yields the smaller y of the two vertical borders, mirroring GetLeftBorder.
		return -midHeight * commonSize + commonSize / 2.0f;
	}

	public static float GetBottomBorder()
	{
		int midHeight = LevelHeight / 2;
		var commonSize = LevelTileSize / 100.0f;
		return (LevelHeight - 1 - midHeight) * commonSize + commonSize / 2.0f;
	}

	public static Vector3 GetCloudPosition(TileController tileController)
	{
		Vector3 position = tileController.transform.position;
		foreach (var border in tileController.Borders)
			switch (border)
			{
				case BorderType.Top:
					// Each listed border adds a fixed 1.28 offset that does not depend on
					// TileSize, and several borders add up.
					position.y += 1.28f;
					break;
				case BorderType.Bottom:
					position.y -= 1.28f;
					break;
				case BorderType.Left:
					position.x += 1.28f;
					break;
				case BorderType.Right:
					position.x -= 1.28f;
					break;
			}
		return position;
	}

	public Vector2[] GetPosition()
	{
		int midWidth = Width / 2;
		int midHeight = Height / 2;
		var commonSize = TileSize / 100.0f;
		// Grid corners, (W+1)(H+1) of them, come first, followed by the W*H tile centers; for
		// example, a 2x2 grid gives 9 + 4 = 13 points.
		Vector2[] positions = new Vector2[(Width + 1) * (Height + 1) + Width * Height];
		int curIndex = 0;
		for (var i = 0; i <= Width; i++)
			for (var j = 0; j <= Height; j++)
			{
				positions[curIndex] = new Vector2((i - midWidth) * commonSize, (j - midHeight) * commonSize);
				curIndex++;
			}
		for (var i = 0; i < Width; i++)
			for (var j = 0; j < Height; j++)
			{
				positions[curIndex] = new Vector2((i - midWidth) * commonSize + commonSize / 2.0f,
						(j - midHeight) * commonSize + commonSize / 2.0f);
				curIndex++;
			}
		return positions;
	}

	private void OnDrawGizmos()
	{
		int midWidth = Width / 2;
		int midHeight = Height / 2;
		var commonSize = TileSize / 100.0f;
		Gizmos.color = new Color(1, 1, 1, 0.5f);
		for (var i = 0; i <= Width; i++)
			Gizmos.DrawLine(new Vector3((i - midWidth) * commonSize, -midHeight * commonSize),
					new Vector3((i - midWidth) * commonSize, midHeight * commonSize));
		for (var i = 0; i <= Height; i++)
			Gizmos.DrawLine(new Vector3(-midWidth * commonSize, (i - midHeight) * commonSize),
					new Vector3(midWidth * commonSize, (i - midHeight) * commonSize));
	}
}
