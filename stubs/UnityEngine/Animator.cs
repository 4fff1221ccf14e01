// Stand-in for Unity's Animator: triggers, layer weights found by layer name, and speed.
// The host sets up animation events as a clip's events would be: when a trigger is set, the
// animator's next update sends the event's function to its own object (with an AnimationEvent
// where the function takes one), provided the event's layer is weighted in.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AnimationEvent
    {
    }

    public class Animator : Behaviour, IFrameUpdate
    {
        [Serializable]
        public class ClipEvent
        {
            public string trigger;
            public string layer;
            public string function;
        }

        public float speed = 1f;
        [SerializeField] List<string> m_Layers = new List<string> { "Base Layer" };
        [SerializeField] List<float> m_Weights = new List<float> { 1f };
        [SerializeField] List<ClipEvent> m_Events = new List<ClipEvent>();
        readonly HashSet<string> triggers = new HashSet<string>();

        // Host side: a layer of the controller, weighted out until the scripts weight it in.
        public void AddLayer(string layerName)
        {
            m_Layers.Add(layerName);
            m_Weights.Add(0f);
        }

        // Host side: a clip event on that layer (any layer when null) played when the trigger fires.
        public void AddEvent(string trigger, string layer, string function)
        {
            m_Events.Add(new ClipEvent { trigger = trigger, layer = layer, function = function });
        }

        public int GetLayerIndex(string layerName)
        {
            return m_Layers.IndexOf(layerName);
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            m_Weights[layerIndex] = weight;
        }

        public float GetLayerWeight(int layerIndex)
        {
            return m_Weights[layerIndex];
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(name);
        }

        public void SetFloat(string name, float value)
        {
            // No clip blends here, so a float parameter changes nothing.
        }

        // The transitions take the set triggers, and the clips they start play their events.
        void IFrameUpdate.FrameUpdate()
        {
            if (!isActiveAndEnabled || speed == 0 || triggers.Count == 0)
                return;
            string[] fired = new string[triggers.Count];
            triggers.CopyTo(fired);
            triggers.Clear();
            foreach (string t in fired)
                foreach (ClipEvent e in m_Events)
                    if (e.trigger == t && (e.layer == null || (GetLayerIndex(e.layer) >= 0 && m_Weights[GetLayerIndex(e.layer)] > 0)))
                        gameObject.Send(e.function, new AnimationEvent(), true, true);
        }
    }
}
