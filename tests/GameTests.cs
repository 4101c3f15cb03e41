// One test a job of the game, through the scripts joined as the example joins them. The
// stand-in's statics are shared, so the tests run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Builds the scene and sends Awake and Start before redirecting standard output, so the
	/// returned writer holds only what later frames print; the redirection stays for the rest of
	/// the test.
	/// </summary>
	static StringWriter Play(bool script)
	{
		Program.Build(script);
		Program.Send("Awake");
		Program.Send("Start");
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		return output;
	}

	static List<Vector3> Positions(string name)
	{
		return GameObject.scene.FindAll(o => o.name == name).ConvertAll(o => o.transform.position);
	}

	// Whether a wall stands between the centre of cell (x, z) and that of its neighbour (x + dx, z + dz).
	static bool Blocked(List<Vector3> walls, int x, int z, int dx, int dz)
	{
		// Cell (x, z) has its centre at (4x - 40, 4z - 40). A wall blocks a step when its offset
		// from that centre is parallel to (dx, dz) and lies strictly between 0 and 4 along it, 4
		// being the spacing of neighbouring centres; its height is ignored. For example, a wall at
		// (-34.5, 1.5, -36) blocks the step (1, 0) from cell (1, 1): both cross terms are 0 and
		// the projection is 1.5.
		float cx = x * 4 - 40, cz = z * 4 - 40;
		return walls.Exists(w => (w.x - cx) * dz == (w.z - cz) * dx && (w.x - cx) * dx + (w.z - cz) * dz is > 0 and < 4);
	}

	static int Reachable(List<Vector3> walls)
	{
		// Breadth-first search from cell (1, 1) over cells 1 to 18 on each axis, counting each
		// cell once; a count of 18 * 18 = 324 means every inner cell is connected to the first.
		bool[,] seen = new bool[20, 20];
		Queue<(int, int)> queue = new Queue<(int, int)>();
		seen[1, 1] = true;
		queue.Enqueue((1, 1));
		int count = 0;
		while (queue.Count > 0)
		{
			(int x, int z) = queue.Dequeue();
			count++;
			foreach ((int dx, int dz) in new[] { (1, 0), (-1, 0), (0, 1), (0, -1) })
			{
				if (x + dx is >= 1 and <= 18 && z + dz is >= 1 and <= 18 && !seen[x + dx, z + dz] && !Blocked(walls, x, z, dx, dz))
				{
					seen[x + dx, z + dz] = true;
					queue.Enqueue((x + dx, z + dz));
				}
			}
		}
		return count;
	}

	[Fact]
	public void RunButtonUnpausesUnblursAndGoesToCountdown()
	{
		StringWriter output = Play(false);
		Behaviour blur = (Behaviour)Program.objects[0].GetComponent("BlurEffect");
		// runButton is (400, 525), so this click lands at (250, 525), left of the Run! button's
		// span from 300 to 500, and must change nothing.
		Program.Frame(new Vector3(Program.runButton.x - 150, Program.runButton.y, 0));
		Assert.Contains("Box (20, 20, 760, 460) \"Description\"", output.ToString());
		Assert.Contains("Button (300, 500, 200, 50) \"Run!\"", output.ToString());
		Assert.Equal(0, Time.timeScale);
		Assert.True(blur.enabled);

		Program.Frame(Program.runButton);
		Assert.Equal(1, Time.timeScale);
		Assert.False(blur.enabled);
		output.GetStringBuilder().Clear();
		Program.Frame(null);
		Assert.Contains("\"Time: ", output.ToString());
		Assert.DoesNotContain("Description", output.ToString());
	}

	[Fact]
	public void CountdownShowsSecondsLeftSinceAwake()
	{
		Program.Build(false);
		Time.time = 7;
		Program.Send("Awake");
		Program.Send("Start");
		// Start leaves timeScale at 0, so the click frame keeps time at 7; the three frames after
		// it bring it to 10, three seconds after Awake.
		Program.Frame(Program.runButton);
		Program.Frame(null);
		Program.Frame(null);
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Program.Frame(null);
		Assert.Contains("Label (375, 10, 100, 20) \"Time: 297\"", output.ToString());
	}

	[Fact]
	public void CsharpGeneratorPausesAndBuildsAnOpenMazeWithFourBabules()
	{
		Play(false);
		Assert.Equal(0, Time.timeScale);
		List<Vector3> walls = Positions("Wall(Clone)");
		Assert.Equal(18 * 18, Reachable(walls));
		// No wall closes cell (1, 1) from the row below nor cell (18, 18) from the row above: the
		// ways into and out of the maze.
		Assert.False(Blocked(walls, 1, 1, 0, -1));
		Assert.False(Blocked(walls, 18, 18, 0, 1));
		List<Vector3> babules = Positions("Babule(Clone)");
		Assert.Equal(4, babules.Count);
		// Multiples of 4 from -36 to 32 are the centres of cells 1 to 18, so each babule stands on
		// an inner cell.
		Assert.All(babules, b => Assert.True(b.x % 4 == 0 && b.x is >= -36 and <= 32 && b.z % 4 == 0 && b.z is >= -36 and <= 32));
	}

	[Fact]
	public void ScriptGeneratorCarvesAnOpenMazeAndBuildsItsWalls()
	{
		Play(true);
		MazeGenerator_script generator = (MazeGenerator_script)Program.objects[2].GetComponent("MazeGenerator_script");
		int[] dx = { -1, 1, 0, 0 }, dz = { 0, 0, -1, 1 };  // the sides of wall bits 1, 2, 4 and 8
		List<Vector3> expected = new List<Vector3>();
		for (int x = 1; x < 19; x++)
		{
			for (int z = 1; z < 19; z++)
			{
				// Row-major, 20 cells a row. Bits 1, 2, 4 and 8 are walls toward -x, +x, -z and
				// +z, each standing 1.5 from the centre at height 1.5; bits 16 and 32 must be
				// clear.
				int cell = (int)generator.mazeArray[z * 20 + x];
				Assert.Equal(0, cell & 48);
				for (int dir = 0; dir < 4; dir++)
				{
					if ((cell & 1 << dir) != 0)
					{
						expected.Add(new Vector3(x * 4 - 40 + dx[dir] * 1.5f, 1.5f, z * 4 - 40 + dz[dir] * 1.5f));
					}
					else
					{
						// An open side must be open from the neighbour too: dir ^ 1 swaps 0 with 1
						// and 2 with 3, giving the opposite side.
						Assert.Equal(0, (int)generator.mazeArray[(z + dz[dir]) * 20 + x + dx[dir]] & 1 << (dir ^ 1));
					}
				}
			}
		}
		List<Vector3> walls = Positions("Wall(Clone)");
		// Compared in order, so the walls must be made in this loop's order: x outer, z inner,
		// then side.
		Assert.Equal(expected, walls);
		Assert.Equal(18 * 18, Reachable(walls));
		Assert.False(Blocked(walls, 1, 1, -1, 0));
		Assert.False(Blocked(walls, 18, 18, 1, 0));
	}

	[Fact]
	public void BabulesStandWhilePausedAndWanderOnceRunStarts()
	{
		Play(false);
		GameObject.scene.Find(o => o.name == "Babule(Clone)").transform.position = new Vector3(32, -0.78f, 32);  // in the exit cell
		List<Vector3> placed = Positions("Babule(Clone)");
		Program.Frame(null);
		Program.Frame(Program.runButton);
		Assert.Equal(placed, Positions("Babule(Clone)"));

		Program.Frame(null);
		Program.Frame(null);
		List<Vector3> moved = Positions("Babule(Clone)");
		for (int i = 0; i < 4; i++)
		{
			float[] distance = { Math.Abs(moved[i].x - placed[i].x), Math.Abs(moved[i].y - placed[i].y), Math.Abs(moved[i].z - placed[i].z) };
			Array.Sort(distance);
			// After the sort, the two smallest axis changes must be zero and the largest 0 or 2,
			// so each babule moves along one axis, by half a cell.
			Assert.True(distance[1] == 0 && (distance[2] == 0 || distance[2] == 2));
		}
		Assert.NotEqual(placed, moved);

		// on from cell to cell, never through a wall nor out of the maze
		List<Vector3> walls = Positions("Wall(Clone)");
		for (int frame = 0; frame < 100; frame++)
		{
			List<Vector3> from = Positions("Babule(Clone)");
			Program.Frame(null);
			List<Vector3> to = Positions("Babule(Clone)");
			for (int i = 0; i < 4; i++)
			{
				// Dividing by 4, rounding and adding 10 gives the cell, so -36 is cell 1; a point
				// halfway, such as -34, gives -8.5, which Math.Round rounds to even, -8, cell 2.
				int x = (int)Math.Round(from[i].x / 4) + 10, z = (int)Math.Round(from[i].z / 4) + 10;
				int dx = (int)Math.Round(to[i].x / 4) + 10 - x, dz = (int)Math.Round(to[i].z / 4) + 10 - z;
				Assert.True(x + dx is >= 1 and <= 18 && z + dz is >= 1 and <= 18);
				Assert.True(dx == 0 && dz == 0 || !Blocked(walls, x, z, dx, dz));
			}
		}
	}
}
