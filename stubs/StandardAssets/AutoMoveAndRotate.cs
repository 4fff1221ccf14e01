// Stand-in for Standard Assets' AutoMoveAndRotate: moves and turns its object each frame while enabled.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class AutoMoveAndRotate : MonoBehaviour
    {
        public Vector3 moveUnitsPerSecond;
        public Vector3 rotateDegreesPerSecond;

        void Update()
        {
            transform.Translate(moveUnitsPerSecond * Time.deltaTime, Space.World);
            transform.Rotate(rotateDegreesPerSecond * Time.deltaTime);
        }
    }
}
