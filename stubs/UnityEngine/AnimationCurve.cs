// Stand-in for Unity's Keyframe and AnimationCurve: a piecewise-linear curve over time.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys ?? new Keyframe[0];
        }

        public float Evaluate(float t)
        {
            if (keys == null || keys.Length == 0)
            {
                return 0f;
            }
            Keyframe[] k = keys;
            for (int i = 1; i < k.Length; i++)
            {
                if (k[i].time < k[i - 1].time)
                {
                    k = (Keyframe[])keys.Clone();
                    Array.Sort(k, (p, q) => p.time.CompareTo(q.time));
                    break;
                }
            }
            if (t <= k[0].time)
            {
                return k[0].value;
            }
            if (t >= k[k.Length - 1].time)
            {
                return k[k.Length - 1].value;
            }
            for (int i = 1; i < k.Length; i++)
            {
                if (t <= k[i].time)
                {
                    float dt = k[i].time - k[i - 1].time;
                    if (dt <= 0f)
                    {
                        return k[i].value;
                    }
                    float f = (t - k[i - 1].time) / dt;
                    // Keys are joined by straight lines; Unity blends between keys along their
                    // tangents, so values between keys can differ.
                    return k[i - 1].value + (k[i].value - k[i - 1].value) * f;
                }
            }
            return k[k.Length - 1].value;
        }
    }
}
