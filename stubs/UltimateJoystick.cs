// Stand-in for Ultimate Joystick: a named on-screen joystick whose axes the host sets.
using UnityEngine;

public class UltimateJoystick : MonoBehaviour
{
    public string joystickName;
    public float horizontalAxis, verticalAxis;

    static UltimateJoystick Find(string name) => System.Array.Find(FindObjectsOfType<UltimateJoystick>(), j => j.joystickName == name);

    public static float GetHorizontalAxis(string joystickName) => Find(joystickName)?.horizontalAxis ?? 0;
    public static float GetVerticalAxis(string joystickName) => Find(joystickName)?.verticalAxis ?? 0;
}
