using UnityEngine;
using Vector3 = UnityEngine.Vector3;
using Random = UnityEngine.Random;

/// <summary>
/// Cell (x, z) has its centre at world (x*4 - 40, z*4 - 40), so cell 1 is at -36 and cell 18 is at
/// 32.
/// </summary>
public class MazeGenerator_csharp_script : MonoBehaviour {

	// maze includes a 1 cell border of walls
	private int width;
	private int height;
	private int[,] maze;  // the actual maze data

	public Transform wallPrefab;
	public Transform babulePrefab;

	struct baba 
	{
	  public GameObject bab;
	  public bool bHavDestination;
	  public Vector3 vecDestination;  // the centre of the next cell it walks to
	}

	private baba bab1;
	private baba bab2;
	private baba bab3;
	private baba bab4;

	private Vector3 vekt;
	private Vector3 rot;

	void Awake() 
	{

	}

	// Use this for initialization
	void Start () 
	{
		// Starts paused: Unity scales deltaTime by timeScale, so the babules stand still until
		// timeScale is set above 0.
		Time.timeScale = 0;

		// generate our maze
		createMaze (20, 20);

		// instantiate a prefab for each wall
		CreateWalls ();

		GenerateBabules();
	}

  void Update()
  {
    ThinkForBaba(ref bab1);
    ThinkForBaba(ref bab2);
    ThinkForBaba(ref bab3);
    ThinkForBaba(ref bab4);
  }

  private void ThinkForBaba(ref baba obj)
  {
    if(obj.bHavDestination)
    {
      // Time.deltaTime is the most it moves this frame, one unit a second, so a 4-unit step
      // between cell centres takes 4 seconds.
      obj.bab.transform.position = Vector3.MoveTowards(obj.bab.transform.position, obj.vecDestination, Time.deltaTime);
      // MoveTowards returns the target itself once it is within reach, so this turns false on
      // arrival and the next frame picks a new step.
      obj.bHavDestination = obj.bab.transform.position != obj.vecDestination;
    }
    else
    {
      int xCell, zCell;

      // Only reached at a cell centre: (-36 + 40) / 4 = 1 for cell 1.
      xCell = ((int)(obj.bab.transform.position.x+40))/4;
      zCell = ((int)(obj.bab.transform.position.z+40))/4;
      // Tries +z, then -z, then +x, then -x, and stays put when all four sides are walled. The
      // solid check on the z neighbours keeps a babule out of the entrance and exit openings,
      // which face border cells. No x side is ever opened toward the border.
      if ((maze[xCell, zCell] & 2) != 0 || (maze[xCell, zCell+1] & 0x20) != 0) 
      {
        if ((maze[xCell, zCell] & 1) != 0 || (maze[xCell, zCell-1] & 0x20) != 0)
        {
          if ((maze[xCell, zCell] & 8) != 0)
          {
            if ((maze[xCell, zCell] & 4) != 0)
            {
              return;
            }

            obj.bHavDestination = true;
            obj.vecDestination.x = -1.0f;
            obj.vecDestination.y = 0;
            obj.vecDestination.z = 0;
            obj.vecDestination = obj.bab.transform.position + obj.vecDestination*4;
            return;
          }

          obj.bHavDestination = true;
          obj.vecDestination.x = 1.0f;
          obj.vecDestination.y = 0;
          obj.vecDestination.z = 0;
          obj.vecDestination = obj.bab.transform.position + obj.vecDestination*4;
          return;
        }

        obj.bHavDestination = true;
        obj.vecDestination.x = 0;
        obj.vecDestination.y = 0;
        obj.vecDestination.z = -1.0f;
        obj.vecDestination = obj.bab.transform.position + obj.vecDestination*4;
        return;
      }

      obj.bHavDestination = true;
      obj.vecDestination.x = 0;
      obj.vecDestination.y = 0;
      obj.vecDestination.z = 1.0f;
      obj.vecDestination = obj.bab.transform.position + obj.vecDestination*4;
      
    }
  }

  private void GenerateBabules()
  {
    int xCell, zCell;
    Vector3 v3Position = new Vector3(0.0f, -0.78f, 0.0f);

    // Picks one of the inner cells 1 to 18; cell 5 gives x = 5*4 - 40 = -20.
    xCell = 1 + (int)(Random.value*(18));
    zCell = 1 + (int)(Random.value*(18));

    v3Position.x = xCell*4 - 40;
    v3Position.z = zCell*4 - 40;
    Transform baba = Instantiate(babulePrefab, v3Position, Quaternion.identity) as Transform;
    bab1.bab = baba.gameObject;
    bab1.bHavDestination = false;
    
    xCell = 1 + (int)(Random.value*(18));
    zCell = 1 + (int)(Random.value*(18));

    v3Position.x = xCell*4 - 40;
    v3Position.z = zCell*4 - 40;
    baba = Instantiate(babulePrefab, v3Position, Quaternion.identity) as Transform;
    bab2.bab = baba.gameObject;
    bab2.bHavDestination = false;

    xCell = 1 + (int)(Random.value*(18));
    zCell = 1 + (int)(Random.value*(18));

    v3Position.x = xCell*4 - 40;
    v3Position.z = zCell*4 - 40;
    baba = Instantiate(babulePrefab, v3Position, Quaternion.identity) as Transform;
    bab3.bab = baba.gameObject;
    bab3.bHavDestination = false;

    xCell = 1 + (int)(Random.value*(18));
    zCell = 1 + (int)(Random.value*(18));

    v3Position.x = xCell*4 - 40;
    v3Position.z = zCell*4 - 40;
    baba = Instantiate(babulePrefab, v3Position, Quaternion.identity) as Transform;
    bab4.bab = baba.gameObject;
    bab4.bHavDestination = false;
  }

  private void createMaze(int width, int height) 
  {
    // arrays to make going in the different cardinal directions easier on us
    int[] dx = { 0,  0, -1, 1};
    int[] dz = {-1,  1,  0, 0};
    int dir;

	this.width = width;
	this.height = height;
    // dynamic list containing cells in the maze that have been visited and have unvisited neighbors
    int[] stack = new int[height*width];
    int stackp = 0;

    maze = new int[width, height];

    // set  the maze walls as solid and mark all cells unvisited
    for (int x = 0;  x < width;  x++) 
	{
      for (int z = 0;  z < height;  z++) 
	  {
        // create a border of permanent solid walls
        if (x == 0 || z == 0 || x == width - 1 || z == height - 1) {
          maze[x, z] = 0x20;
        }

        // create all the inner cells
        else {
          //   0x01 - wall to the south
          //   0x02 - wall to the north
          //   0x04 - wall to the east
          //   0x08 - wall to the west
          //   0x10 - marks cell as unvisited
          //   0x20 - marks cell as solid
          maze[x, z] = 63;  // marking all inner cells as solid walls
        }
      }
    } // for x

    // pick a random spot to start
    int xmazegen = 1 + (int)(Random.value*(width - 2));
    int zmazegen = 1 + (int)(Random.value*(height - 2));
    maze[xmazegen, zmazegen] &= ~(0x10 | 0x20);  // mark the cell as visited and not solid

    // add unvisited neighbors of this cell to the stack
    for (dir = 0;  dir < 4;  dir++) 
    {
      // Border cells hold only 0x20 and never 0x10, so they are never pushed and the index never
      // leaves the array.
      if ((maze[xmazegen + dx[dir], zmazegen + dz[dir]] & 0x10) != 0) 
      {
        // this neighbor is unvisited, so add it to the stack
        stack[stackp++] = ((xmazegen + dx[dir])<<16) | (zmazegen + dz[dir]);
        maze[xmazegen + dx[dir], zmazegen + dz[dir]] &= ~0x10;  // remove the visit marker
      }
    }

    // continue creating the maze until we've run out of cells to explore
    while (stackp > 0) 
    {
      // pop a cell off the stack to check (using a random method instead of a LIFO, FIFO)
      int npos = (int)(Random.value*stackp);
      xmazegen = stack[npos]>>16;
      zmazegen = stack[npos]&0xffff;
      // The last entry fills the hole, so removal takes constant time.
      stack[npos] = stack[--stackp];

      // pick a direction leading to a cell that is already part of the maze
      do {
        // This loop ends because a cell is only pushed next to a carved cell, so at least one of
        // its sides is not solid.
        dir = (int)(Random.value*4); // pick a random direction to go check
      } while ((maze[xmazegen + dx[dir], zmazegen + dz[dir]] & 0x20) != 0);  // make sure it isn't solid

        // open wall between center cell and direction selected
        // also clears the solid bit on this cell and the opposite wall on the selected one
        maze[xmazegen, zmazegen] &= ~((0x1<<dir) | 0x20);
        maze[xmazegen + dx[dir], zmazegen + dz[dir]] &= ~(0x1<<(dir^1));
        // dir^1 gives the opposite direction, [0x01, 0x02, 0x04, 0x08] => [0x02, 0x01, 0x08, 0x04]

      // add unvisited neighbors to the list
      for (dir = 0;  dir < 4;  dir++) 
      {
        if ((maze[xmazegen + dx[dir], zmazegen + dz[dir]] & 0x10) != 0) 
        {
          stack[stackp++] = ((xmazegen + dx[dir])<<16) | (zmazegen + dz[dir]);
          maze[xmazegen + dx[dir], zmazegen + dz[dir]] &= ~0x10;    // remove the visit marker
        }
      }
    } // while stackp > 0

    maze[1, 1] &= ~0x1;  // open up the entrance to the maze
    maze[width - 2, height-2] &= ~0x2;  // open up the exit of the maze
    maze[10, 1] &= ~0x2;  // open the wall between cells (10, 1) and (10, 2)
    maze[10, 2] &= ~0x01;
  }

  private  void CreateWalls() 
  {
    Vector3 v3Position = new Vector3();

    Quaternion qwallzp = new Quaternion();
    qwallzp.SetLookRotation(Vector3.forward, Vector3.up);
    Quaternion qwallzn = new Quaternion();
    qwallzn.SetLookRotation(-Vector3.forward, Vector3.up);
    Quaternion qwallxp = new Quaternion();
    qwallxp.SetLookRotation(Vector3.right, Vector3.up);
    Quaternion qwallxn = new Quaternion();
    qwallxn.SetLookRotation(Vector3.left, Vector3.up);

    // The bounds 1 to 18 match the inner cells of createMaze(20, 20) and must change with its
    // size.
    for (int xmazegen = 1; xmazegen < 19; xmazegen++)
    {
      for (int zmazegen = 1; zmazegen < 19; zmazegen++)
      {
        v3Position.x = xmazegen*4 - 40;
        v3Position.y = -0.75f;
        v3Position.z = zmazegen*4 - 40;
        // XP 0x4 xPos
        if ((maze[xmazegen, zmazegen] & 0x04) != 0) 
        {
          // A 0x04 wall sits halfway toward x - 1 and a 0x08 wall toward x + 1; 0x01 faces z - 1
          // and 0x02 faces z + 1. Each offset is undone so the next check starts from the centre.
          v3Position.x -= 2;
          Instantiate(wallPrefab, v3Position, qwallxp);
          v3Position.x += 2;
        }
        // XN 0x8 xNeg
        if ((maze[xmazegen, zmazegen] & 0x08) != 0) 
        {
          v3Position.x += 2;
          Instantiate(wallPrefab, v3Position, qwallxn);
          v3Position.x -= 2;
        }
        // ZP 0x1 zPos
        if ((maze[xmazegen, zmazegen] & 0x01) != 0) 
        {
          v3Position.z -= 2;
          Instantiate(wallPrefab, v3Position, qwallzp);
          v3Position.z += 2;
        }
        // ZN 0x2 zNeg
        if ((maze[xmazegen, zmazegen] & 0x02) != 0) 
        {
          v3Position.z += 2;
          Instantiate(wallPrefab, v3Position, qwallzn);
          v3Position.z -= 2;
        }
      } // z
    } // x
  }
}
