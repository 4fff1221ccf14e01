// Stand-in for Standard Assets' Water: only the mode that the intro switches.
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public class Water : MonoBehaviour
    {
        public enum WaterMode
        {
            Simple = 0,
            Reflective = 1,
            Refractive = 2,
        }

        public WaterMode waterMode = WaterMode.Refractive;
    }
}
