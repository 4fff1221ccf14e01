/*
 * Static helpers the scene builders use to create objects and set them up in code. Obj is the
 * base: it names, parents and places a GameObject. Ui, Label, Img and Btn build UI pieces on it,
 * Box and Trigger add colliders, and Add attaches a component and runs an optional callback before
 * returning it. The layer numbers are fixed here, so scenes can use both the constants and name
 * lookups.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    // What the editor does when a scene file is made: objects, components, inspector values, placeholder art.
    public static class Kit
    {
        /// <summary>
        /// The scenes use these numbers directly when layering objects.
        /// </summary>
        public const int Ground = 8, Resource = 9, Animal = 10, Player = 11;

        /// <summary>
        /// Names the four layers so that name lookups such as LayerMask.GetMask("Animal") can find
        /// them.
        /// </summary>
        public static void Layers()
        {
            LayerMask.SetLayerName(Ground, "Ground");
            LayerMask.SetLayerName(Resource, "Resource");
            LayerMask.SetLayerName(Animal, "Animal");
            LayerMask.SetLayerName(Player, "Player");
        }

        public static GameObject Obj(string name, Transform parent, Vector3 localPosition)
        {
            GameObject go = new GameObject(name);
            // Parenting keeps local values. With a null parent, the local position is the world
            // position.
            go.transform.SetParent(parent, false);
            go.transform.localPosition = localPosition;
            return go;
        }

        public static GameObject Obj(string name, Transform parent = null)
        {
            return Obj(name, parent, Vector3.zero);
        }

        public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
        {
            // The callback runs right after AddComponent, so fields assigned in it are already in
            // place when Add returns.
            T c = go.AddComponent<T>();
            if (set != null)
                set(c);
            return c;
        }

        // An inspector value of a private [SerializeField] field.
        public static void Set(object target, string field, object value)
        {
            // GetField with NonPublic does not return private fields declared on a base class, so
            // each type up the chain is checked in turn. The match on the most derived type wins,
            // and no match throws ArgumentException carrying the field name.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                System.Reflection.FieldInfo f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
            throw new ArgumentException(field);
        }

        public static GameObject Prefab(GameObject go)
        {
            Engine.MarkPrefab(go);
            return go;
        }

        // Blank placeholder art and sound.
        public static Sprite Sprite(string name)
        {
            return new Sprite(name);
        }

        public static AudioClip Clip(string name)
        {
            return new AudioClip(name);
        }

        public static AudioSource Sound(string name, Transform parent)
        {
            return Obj(name, parent).AddComponent<AudioSource>();
        }

        public static GameObject Ui(string name, Transform parent, bool active = true)
        {
            // The RectTransform is present from creation. Passing false for active creates an
            // object that starts hidden, as the death screen does.
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        public static Canvas Canvas(string name)
        {
            return new GameObject(name).AddComponent<Canvas>();
        }

        public static Text Label(string name, Transform parent, string text = "")
        {
            Text t = Ui(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Img(string name, Transform parent, Sprite sprite = null)
        {
            Image i = Ui(name, parent).AddComponent<Image>();
            i.sprite = sprite;
            return i;
        }

        public static Button Btn(string name, Transform parent, params UnityAction[] onClick)
        {
            // The button image gets a sprite named after the button. Listeners are added in
            // argument order.
            Image i = Img(name, parent, Sprite(name));
            Button b = i.gameObject.AddComponent<Button>();
            foreach (UnityAction a in onClick)
                b.onClick.AddListener(a);
            return b;
        }

        // A solid block with a renderer, tagged and layered as given.
        public static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, string tag = "Untagged", int layer = 0)
        {
            GameObject go = Obj(name, parent);
            // The world position is set after parenting, so a Box lands at the given world point
            // even when it has a parent.
            go.transform.position = position;
            go.tag = tag;
            go.layer = layer;
            go.AddComponent<BoxCollider>().size = size;
            go.AddComponent<MeshRenderer>();
            return go;
        }

        public static BoxCollider Trigger(GameObject go, Vector3 size)
        {
            // Each call adds a further BoxCollider. On an object made by Box, the solid collider
            // stays and this trigger becomes a second one.
            BoxCollider c = go.AddComponent<BoxCollider>();
            c.size = size;
            c.isTrigger = true;
            return c;
        }

        public static Camera MainCamera(Transform parent, Vector3 localPosition)
        {
            GameObject go = Obj("Main Camera", parent, localPosition);
            // The MainCamera tag is what Camera.main looks for.
            go.tag = "MainCamera";
            return go.AddComponent<Camera>();
        }
    }
}
