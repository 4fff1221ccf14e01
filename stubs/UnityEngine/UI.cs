// Stand-in for Unity's UI: Canvas, Image, Text and Button as plain records; a button's onClick is a
// UnityEvent (Events) that the host invokes for a click. Also EventSystems' pointer handlers and
// ExecuteEvents, SceneManagement's SceneManager (a scene is built by the host's builder),
// Advertisements' Advertisement and the SocialPlatforms namespace.
using System;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1f;

        // The engine clamps the fill to 0..1.
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    [RequireComponent(typeof(RectTransform))]
    public class Button : Behaviour
    {
        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] UnityAction listeners;

        public void AddListener(UnityAction call)
        {
            listeners += call;
        }

        public void RemoveListener(UnityAction call)
        {
            listeners -= call;
        }

        public void RemoveAllListeners()
        {
            listeners = null;
        }

        public void Invoke()
        {
            if (listeners != null)
                listeners();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        // Calls the function on every component of the target that implements the interface.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null)
                return false;
            bool any = false;
            foreach (Component c in target.components.ToArray())
            {
                if (c is T handler && !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled))
                {
                    any = true;
                    functor(handler, eventData);
                }
            }
            return any;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public class AsyncOperation
    {
    }

    public static class SceneManager
    {
        static readonly System.Collections.Generic.Dictionary<string, Action> scenes = new System.Collections.Generic.Dictionary<string, Action>();
        static Scene active;

        // Host side: the builder that makes a scene's objects, as the scene file would.
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        // Destroys the current scene's objects and builds the named one; asked for during a frame,
        // it happens when the frame ends.
        public static void LoadScene(string sceneName)
        {
            Action build;
            if (!scenes.TryGetValue(sceneName, out build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Engine.LoadScene(sceneName, () =>
            {
                active.name = sceneName;
                build();
            });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation();
        }
    }
}

namespace UnityEngine.Advertisements
{
    // No ad service runs here: showing an advert prints that one was shown.
    public static class Advertisement
    {
        public static void Show()
        {
            Debug.Console("[Advertisement] an advert was shown");
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Present so that the namespace exists; nothing in the game calls it.
    public interface ISocialPlatform
    {
    }
}
