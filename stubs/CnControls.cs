// Replacement for the on-screen joystick package (CnControls): the joystick's axes are the engine
// stand-in's input axes, which the host sets.
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string axisName) => Input.GetAxis(axisName);
    }
}
