// Stand-in for Standard Assets' AutoMoveAndRotate: moves its object each frame while enabled.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class AutoMoveAndRotate : MonoBehaviour
    {
        public Vector3 moveUnitsPerSecond;

        void Update()
        {
            transform.Translate(moveUnitsPerSecond * Time.deltaTime, Space.World);
        }
    }
}
