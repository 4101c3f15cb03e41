/// <summary>
/// Generates a 20 by 20 grid maze with randomized Prim's algorithm and spawns wall prefabs for it
/// when the component wakes. Each cell of mazeArray is a bit set: bits 1, 2, 4 and 8 are walls
/// toward -x, +x, -y and +y, bit 16 marks a cell not yet put in the frontier, and bit 32 marks a
/// cell not yet in the maze. CreateMaze fills and carves that grid. CreateWalls then reads it, so
/// Awake must run them in that order.
/// </summary>
[System.Serializable]
public class MazeGenerator_script : UnityEngine.MonoBehaviour
{
	public UnityScript.Lang.Array mazeArray;

	public UnityEngine.Transform wallPrefab;

	public MazeGenerator_script()
	{
		// Row-major grid: cell (x, y) lives at index y * 20 + x, so cell (1, 1) is index 21.
		mazeArray = new UnityScript.Lang.Array(checked(20*20));
		wallPrefab = null;
	}

	public void CreateMaze()
	{
		int[] dx;
		// Direction d pairs with wall bit 1 << d, and d ^ 1 is the opposite direction: 0/1 are
		// -x/+x and 2/3 are -y/+y.
		dx = new int[]{-1, 1, 0, 0};
		int[] dy;
		dy = new int[]{0, 0, -1, 1};
		UnityScript.Lang.Array frontier;
		// Frontier cells are packed as x << 16 | y. Adding a cell clears its bit 16, so each
		// interior cell enters at most once and at most 324 of the 400 slots are used.
		frontier = new UnityScript.Lang.Array(checked(20*20));
		int cx;
		cx = default(int);
		int cy;
		cy = default(int);
		int dir;
		dir = default(int);
		int count;
		count = 0;
		int pick;
		pick = default(int);

		for (cx = 0; cx < 20; cx = checked(cx + 1))
		{
			for (cy = 0; cy < 20; cy = checked(cy + 1))
			{
				// Border cells get only bit 32. With bit 16 clear they never join the frontier,
				// and with bit 32 set they never count as in the maze, so carving stays within
				// 1..18.
				if (cx == 0 || cx == 19 || cy == 0 || cy == 19)
				{
					mazeArray[checked(cy * 20 + cx)] = 32;
				}
				else
				{
					// 63 is all four wall bits plus bits 16 and 32.
					mazeArray[checked(cy * 20 + cx)] = 63;
				}
			}
		}
		cx = checked((int)(1f + UnityEngine.Random.value * 18f));
		cy = checked((int)(1f + UnityEngine.Random.value * 18f));
		// -49 is ~48, so this clears bits 16 and 32: the seed cell is in the maze with all four
		// walls still up.
		mazeArray[checked(cy * 20 + cx)] = checked(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(mazeArray[checked(cy * 20 + cx)]) & -49);

		for (dir = 0; dir < 4; dir = checked(dir + 1))
		{
			if ((Boo.Lang.Runtime.RuntimeServices.UnboxInt32(mazeArray[checked((cy + dy[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dy, dir)]) * 20 + cx + dx[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dx, dir)])]) & 16) != 0)
			{
				int slot;
				count = checked((slot = count) + 1);
				frontier[slot] = checked(cx + dx[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dx, dir)] << 16 | cy + dy[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dy, dir)]);
				// -17 is ~16: the neighbor is now queued and cannot be added a second time.
				mazeArray[checked((cy + dy[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dy, dir)]) * 20 + cx + dx[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dx, dir)])] = checked(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(mazeArray[checked((cy + dy[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dy, dir)]) * 20 + cx + dx[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dx, dir)])]) & -17);
			}
		}
		while (count > 0)
		{
			// A random frontier entry is removed by moving the last entry into its slot, which
			// keeps slots 0..count-1 filled.
			pick = checked((int)(UnityEngine.Random.value * count));
			cx = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(frontier[pick]) >> 16;
			cy = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(frontier[pick]) & 65535;
			count = checked(count - 1);
			frontier[pick] = frontier[count];

			dir = checked((int)(UnityEngine.Random.value * 4));
			// Random directions are retried until the neighbor has bit 32 clear, meaning it is
			// already in the maze. Such a neighbor exists because the cell was queued from a maze
			// cell.
			while ((Boo.Lang.Runtime.RuntimeServices.UnboxInt32(mazeArray[checked((cy + dy[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dy, dir)]) * 20 + cx + dx[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dx, dir)])]) & 32) != 0)
			{
				dir = checked((int)(UnityEngine.Random.value * 4));
			}
			// This knocks down the wall toward that neighbor and clears bit 32, adding the cell to
			// the maze. For example, dir 2 clears 4 | 32.
			mazeArray[checked(cy * 20 + cx)] = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(mazeArray[checked(cy * 20 + cx)]) & ~(1 << dir | 32);

			int side;
			side = dir ^ 1;
			// The neighbor loses the matching wall so both sides agree. For example, dir 2 gives
			// side 3, which clears the neighbor's +y wall, bit 8.
			mazeArray[checked((cy + dy[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dy, dir)]) * 20 + cx + dx[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dx, dir)])] = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(mazeArray[checked((cy + dy[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dy, dir)]) * 20 + cx + dx[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dx, dir)])]) & ~(1 << side);

			for (dir = 0; dir < 4; dir = checked(dir + 1))
			{
				if ((Boo.Lang.Runtime.RuntimeServices.UnboxInt32(mazeArray[checked((cy + dy[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dy, dir)]) * 20 + cx + dx[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dx, dir)])]) & 16) != 0)
				{
					int slot;
					count = checked((slot = count) + 1);
					// This is the same x << 16 | y packing as the seed loop. Adding dy after the
					// OR gives the same result because cy + dy stays within 0..19.
					frontier[slot] = checked((cx + dx[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dx, dir)] << 16 | cy) + dy[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dy, dir)]);
					mazeArray[checked((cy + dy[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dy, dir)]) * 20 + cx + dx[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dx, dir)])] = checked(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(mazeArray[checked((cy + dy[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dy, dir)]) * 20 + cx + dx[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(dx, dir)])]) & -17);
				}
			}
		}
		// Cell (1, 1) loses its -x wall (-2 is ~1), and cell (18, 18) at index 20*19-2 = 378 loses
		// its +x wall (-3 is ~2). This opens both ends of the maze.
		mazeArray[20 + 1] = checked(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(mazeArray[20 + 1]) & -2);
		mazeArray[checked(20*19 - 2)] = checked(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(mazeArray[checked(20*19 - 2)]) & -3);
	}

	public void CreateWalls()
	{
		int cellX;
		cellX = default(int);
		int cellY;
		cellY = default(int);
		UnityEngine.Vector3 position;
		position = default(UnityEngine.Vector3);
		UnityEngine.Quaternion leftRotation;
		leftRotation = default(UnityEngine.Quaternion);
		UnityEngine.Quaternion rightRotation;
		rightRotation = default(UnityEngine.Quaternion);
		UnityEngine.Quaternion backRotation;
		backRotation = default(UnityEngine.Quaternion);
		UnityEngine.Quaternion frontRotation;
		frontRotation = default(UnityEngine.Quaternion);
		// Left and right walls face along x, and back and front walls face along z, so each pair
		// shares one rotation.
		leftRotation.SetLookRotation(UnityEngine.Vector3.right);
		rightRotation.SetLookRotation(UnityEngine.Vector3.right);
		backRotation.SetLookRotation(UnityEngine.Vector3.forward);
		frontRotation.SetLookRotation(UnityEngine.Vector3.forward);
		// Only interior cells are scanned, since border cells carry no wall bits.
		for (cellX = 1; cellX < 19; cellX = checked(cellX + 1))
		{
			for (cellY = 1; cellY < 19; cellY = checked(cellY + 1))
			{
				// Cells are 4 units apart, centered on the origin: cell (1, 1) sits at x = z =
				// -36.
				position.x = checked(cellX * 4 - 40);
				position.y = 1.5f;
				position.z = checked(cellY * 4 - 40);
				// Each set wall bit spawns a wall 1.5 units from the cell center toward that side.
				// The offset is then undone so the next test starts from the center again. A wall
				// shared by two cells is set in both, so two instances are spawned 1 unit apart.
				if ((Boo.Lang.Runtime.RuntimeServices.UnboxInt32(mazeArray[checked(cellY * 20 + cellX)]) & 1) != 0)
				{
					position.x = position.x - 1.5f;
					UnityEngine.Object.Instantiate(wallPrefab, position, leftRotation);
					position.x = position.x + 1.5f;
				}
				if ((Boo.Lang.Runtime.RuntimeServices.UnboxInt32(mazeArray[checked(cellY * 20 + cellX)]) & 2) != 0)
				{
					position.x = position.x + 1.5f;
					UnityEngine.Object.Instantiate(wallPrefab, position, rightRotation);
					position.x = position.x - 1.5f;
				}
				if ((Boo.Lang.Runtime.RuntimeServices.UnboxInt32(mazeArray[checked(cellY * 20 + cellX)]) & 4) != 0)
				{
					position.z = position.z - 1.5f;
					UnityEngine.Object.Instantiate(wallPrefab, position, backRotation);
					position.z = position.z + 1.5f;
				}
				if ((Boo.Lang.Runtime.RuntimeServices.UnboxInt32(mazeArray[checked(cellY * 20 + cellX)]) & 8) != 0)
				{
					position.z = position.z + 1.5f;
					UnityEngine.Object.Instantiate(wallPrefab, position, frontRotation);
					position.z = position.z - 1.5f;
				}
			}
		}
	}

	public void Awake()
	{
		// CreateWalls reads the bits that CreateMaze writes, so this order is required.
		CreateMaze();
		CreateWalls();
	}
}
