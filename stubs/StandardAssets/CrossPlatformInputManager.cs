// Stand-in for Standard Assets' CrossPlatformInputManager: buttons and axes answered from what the
// host presses (SetButtonDown/SetButtonUp count from the next frame, an axis holds until changed).
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>
    /// Input comes only from the Set calls, never from a device as in Standard Assets; a name never
    /// set reads as released and 0.
    /// </summary>
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, int> downFrame = new Dictionary<string, int>();
        static readonly Dictionary<string, int> upFrame = new Dictionary<string, int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetButtonDown(string name)
        {
            downFrame[name] = Time.frameCount + 1;
        }

        public static void SetButtonUp(string name)
        {
            upFrame[name] = Time.frameCount + 1;
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        public static bool GetButtonDown(string name)
        {
            int f;
            return downFrame.TryGetValue(name, out f) && f == Time.frameCount;
        }

        public static bool GetButtonUp(string name)
        {
            int f;
            return upFrame.TryGetValue(name, out f) && f == Time.frameCount;
        }

        public static float GetAxis(string name)
        {
            float v;
            return axes.TryGetValue(name, out v) ? v : 0;
        }
    }
}
