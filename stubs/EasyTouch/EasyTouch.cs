// Stand-in for the EasyTouch gesture plug-in: the events PhotoEditor uses, raised by the host as a real finger would. A plain stand-in, no touch screen.
using System;
using UnityEngine;

public class Gesture
{
	public int touchCount;
	public Vector2 startPosition, position, deltaPosition;
	public float deltaPinch, twistAngle;
	public GameObject pickObject;

	/// No camera renders here: the UI is an overlay canvas, so a screen point is its world point.
	public Vector3 GetTouchToWordlPoint(float z) { return new Vector3(position.x, position.y, z); }
}

public static class EasyTouch
{
	public delegate void TouchStartHandler(Gesture gesture);
	public delegate void TouchDownHandler(Gesture gesture);
	public delegate void SimpleTapHandler(Gesture gesture);
	public delegate void TouchStart2FingersHandler(Gesture gesture);
	public delegate void TouchDown2FingersHandler(Gesture gesture);
	public delegate void PinchInHandler(Gesture gesture);
	public delegate void PinchOutHandler(Gesture gesture);
	public delegate void TwistHandler(Gesture gesture);

	public static event TouchStartHandler On_TouchStart;
	public static event TouchDownHandler On_TouchDown;
	public static event SimpleTapHandler On_SimpleTap;
	public static event TouchStart2FingersHandler On_TouchStart2Fingers;
	public static event TouchDown2FingersHandler On_TouchDown2Fingers;
	public static event PinchInHandler On_PinchIn;
	public static event PinchOutHandler On_PinchOut;
	public static event TwistHandler On_Twist;

	static Vector2 Centre { get { return new Vector2(Screen.width / 2f, Screen.height / 2f); } }
	static Vector2 At(GameObject go) { return go == null ? Centre : new Vector2(go.transform.position.x, go.transform.position.y); }
	static Gesture G(int fingers, GameObject picked, Vector2 start, Vector2 pos, Vector2 prev)
	{
		return new Gesture { touchCount = fingers, pickObject = picked, startPosition = start, position = pos, deltaPosition = pos - prev };
	}

	/// Host hook: one finger taps the object (null: empty space): TouchStart, TouchDown, then SimpleTap.
	public static void RaiseSimpleTap(GameObject picked)
	{
		Vector2 p = At(picked);
		Debug.Log("[EasyTouch] tap " + (picked == null ? "none" : picked.name));
		On_TouchStart?.Invoke(G(1, picked, p, p, p));
		On_TouchDown?.Invoke(G(1, picked, p, p, p));
		On_SimpleTap?.Invoke(G(1, picked, p, p, p));
	}

	/// Host hook: one finger goes down on the object (null: screen centre) and moves to the screen point in steps: TouchStart, then TouchDown per step; no tap.
	public static void RaiseDrag(GameObject picked, Vector2 to, int steps = 5)
	{
		steps = Math.Max(1, steps);
		Vector2 start = At(picked), prev = start;
		Debug.Log("[EasyTouch] drag " + (picked == null ? "none" : picked.name) + " to " + to.x + "," + to.y);
		On_TouchStart?.Invoke(G(1, picked, start, start, start));
		for (int i = 0; i <= steps; i++)
		{
			Vector2 p = start + (to - start) * ((float)i / steps);
			On_TouchDown?.Invoke(G(1, picked, start, p, prev));
			prev = p;
		}
	}

	/// Host hook: two fingers at the screen centre pinch in (closer) or out by the amount in pixels, in steps: TouchStart2Fingers, then TouchDown2Fingers and PinchIn/PinchOut per step.
	public static void RaisePinch(bool pinchIn, float amount, int steps = 5)
	{
		Debug.Log("[EasyTouch] pinch " + (pinchIn ? "in " : "out ") + amount);
		TwoFingers(steps, g =>
		{
			g.deltaPinch = Math.Abs(amount) / Math.Max(1, steps);
			if (pinchIn) On_PinchIn?.Invoke(g); else On_PinchOut?.Invoke(g);
		});
	}

	/// Host hook: two fingers at the screen centre turn by the angle in degrees, in steps: TouchStart2Fingers, then TouchDown2Fingers and Twist per step.
	public static void RaiseTwist(float angle, int steps = 5)
	{
		Debug.Log("[EasyTouch] twist " + angle);
		TwoFingers(steps, g => { g.twistAngle = angle / Math.Max(1, steps); On_Twist?.Invoke(g); });
	}

	static void TwoFingers(int steps, Action<Gesture> step)
	{
		Vector2 c = Centre;
		steps = Math.Max(1, steps);
		On_TouchStart2Fingers?.Invoke(G(2, null, c, c, c));
		for (int i = 0; i < steps; i++)
		{
			On_TouchDown2Fingers?.Invoke(G(2, null, c, c, c));
			step(G(2, null, c, c, c));
		}
	}
}
