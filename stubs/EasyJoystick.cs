// Stand-in for the on-screen joystick asset (not its code): the stick's tilt, set by the host's
// input, moves the target along the axes that are enabled.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public bool enableXaxis = true;
	public bool enableYaxis = true;
	public Transform target;
	/// <summary>Units a second at full tilt.</summary>
	public float speed = 4;
	/// <summary>-1 to 1: x sideways, y forward (world z).</summary>
	public float tiltX, tiltY;

	void Update ()
	{
		if (target)
			target.position = target.position + new Vector3 (enableXaxis ? tiltX : 0, 0, enableYaxis ? tiltY : 0) * speed * Time.deltaTime;
	}
}
