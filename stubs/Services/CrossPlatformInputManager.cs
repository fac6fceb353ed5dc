// Stand-in for the on-screen joystick package (UnityStandardAssets.CrossPlatformInput), part of the
// Unity stand-in: its axes are the host's input axes (UnityEngine.Input.axes).
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => Input.GetAxis(name);
        public static float GetAxisRaw(string name) => Input.GetAxisRaw(name);
    }
}
