/// <summary>
/// Shows a description box with a Run button, then a countdown label starting from 300 seconds.
/// menuStage drives OnGUI: Awake sets stage 1 and records beginTime. Pressing Run switches to stage
/// 2, sets the time scale to 1 and turns off the camera's BlurEffect.
/// </summary>
[System.Serializable]
public class UI_script : UnityEngine.MonoBehaviour
{
	private int menuStage;

	public UnityEngine.GameObject mainCamera;

	public object beginTime;

	public UI_script()
	{
		mainCamera = null;
	}

	public void Awake()
	{
		menuStage = 1;
		beginTime = UnityEngine.Time.time;
	}

	public void OnGUI()
	{
		int elapsed;
		elapsed = default(int);
		int remaining;
		remaining = default(int);
		if (menuStage == 1)
		{
			UnityEngine.GUI.Box(checked(new UnityEngine.Rect(20f, 20f, (float)(UnityEngine.Screen.width - 40), (float)(UnityEngine.Screen.height - 140))), "Description");
			if (UnityEngine.GUI.Button(checked(new UnityEngine.Rect((float)(UnityEngine.Screen.width / 2 - 100), (float)(UnityEngine.Screen.height - 100), 200f, 50f)), "Run!"))
			{
				UnityEngine.Time.timeScale = 1f;
				menuStage = 2;
				object component;
				// The component is looked up by name, and enabled is set through the Boo runtime
				// because the lookup returns a plain object.
				component = mainCamera.GetComponent("BlurEffect");
				Boo.Lang.Runtime.RuntimeServices.SetProperty(component, "enabled", false);
			}
		}
		else if (menuStage == 2)
		{
			// Elapsed time is counted from Awake, not from the Run click. For example, when
			// Time.time is 42 seconds past beginTime, the label reads "Time: 258".
			elapsed = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityEngine.Time.time, beginTime));
			remaining = checked(300 - elapsed);
			UnityEngine.GUI.Label(new UnityEngine.Rect(checked((float)(UnityEngine.Screen.width / 2 - 25)), 10f, 100f, 20f), Boo.Lang.Runtime.RuntimeServices.op_Addition("Time: ", remaining));
		}
	}
}
