// The start: plays Unity's part for the maze game on the stand-ins in stubs/. It builds the
// game's scene, sends Awake and Start, runs one-second frames (Update, then OnGUI), clicks Run!
// on the second frame and prints what happens. With the argument "script" the scene holds
// MazeGenerator_script in place of MazeGenerator_csharp_script.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	public static List<GameObject> objects;  // the objects that the scene is built of
	/// <summary>
	/// Button (300, 500, 200, 50), as the tests expect, has its centre at (400, 525) on the 800 by
	/// 600 screen.
	/// </summary>
	public static readonly Vector3 runButton = new Vector3(Screen.width / 2, Screen.height - 75, 0);  // the centre of UI_script's Run!

	public static void Main(string[] args)
	{
		Build(args.Length > 0 && args[0] == "script");
		// Anything made after this count comes from Awake or Start (walls, babules), so the count
		// splits those from the built scene.
		int built = GameObject.scene.Count;
		Send("Awake");
		Send("Start");
		foreach (GameObject instantiated in GameObject.scene.GetRange(built, GameObject.scene.Count - built))
		{
			Console.WriteLine("Instantiated " + instantiated.name + " at " + instantiated.transform.position + " rotation " + instantiated.transform.rotation);
		}
		for (int frame = 1; frame <= 5; frame++)
		{
			if (frame == 2)
			{
				Console.WriteLine("Click at " + runButton);
				Frame(runButton);
				Console.WriteLine("timeScale " + Time.timeScale + ", BlurEffect enabled " + ((Behaviour)objects[0].GetComponent("BlurEffect")).enabled);
			}
			else
			{
				Frame(null);
			}
			foreach (GameObject babule in GameObject.scene.FindAll(o => o.name == "Babule(Clone)"))
			{
				Console.WriteLine("Babule at " + babule.transform.position);
			}
		}
	}

	// A fresh scene: the main camera, the menu, the maze generator and its placeholder prefabs.
	public static void Build(bool script)
	{
		// The scene list is static, so every build, each test's included, has to clear it first.
		GameObject.scene.Clear();
		Time.time = 0;
		Time.timeScale = 1;
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<BlurEffect>();
		GameObject menu = new GameObject("UI");
		menu.AddComponent<UI_script>().mainCamera = camera;
		GameObject maze = new GameObject("Maze");
		Transform wall = new GameObject("Wall").transform;
		if (script)
		{
			maze.AddComponent<MazeGenerator_script>().wallPrefab = wall;
		}
		else
		{
			MazeGenerator_csharp_script generator = maze.AddComponent<MazeGenerator_csharp_script>();
			generator.wallPrefab = wall;
			generator.babulePrefab = new GameObject("Babule").transform;
		}
		objects = new List<GameObject> { camera, menu, maze };
	}

	public static void Send(string message)
	{
		foreach (GameObject o in objects)
		{
			o.SendMessage(message);
		}
	}

	// One frame of one second of real time, with a click at that point of the screen, if any.
	public static void Frame(Vector3? click)
	{
		// Scaled as in Unity: while timeScale is 0, whatever moves by deltaTime stands still.
		Time.deltaTime = Time.timeScale;
		Time.time += Time.deltaTime;
		Console.WriteLine("Frame at time " + Time.time);
		Send("Update");
		// Only OnGUI sees the click, and it is cleared afterwards so a later frame's Button
		// returns false.
		GUI.click = click;
		Send("OnGUI");
		GUI.click = null;
	}
}
