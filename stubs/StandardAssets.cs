// Stand-in for Unity's Standard Assets: CrossPlatformInputManager (the on-screen joystick's axes,
// which the host sets) and the first-person controller of the player object, which turns by
// "Mouse X" and walks by "Horizontal" and "Vertical" while enabled.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
        public static void SetAxis(string name, float value) { axes[name] = value; }
    }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    using UnityStandardAssets.CrossPlatformInput;

    public class FirstPersonController : MonoBehaviour
    {
        public float walkSpeed = 5f;
        public float turnSpeed = 90f;

        void Update()
        {
            transform.Rotate(0, CrossPlatformInputManager.GetAxis("Mouse X") * turnSpeed * Time.deltaTime, 0);
            Vector3 move = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal"), 0, CrossPlatformInputManager.GetAxis("Vertical"));
            transform.position += transform.TransformDirection(move) * walkSpeed * Time.deltaTime;
        }

        void StopController() { enabled = false; }
        void RunController() { enabled = true; }
    }
}
