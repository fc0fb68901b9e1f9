// Builds a scene's objects in code, as a Unity scene file would hold them: the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace RoyalBall
{
    /// <summary>
    /// Creates objects and fills every serialized reference a game script leaves unset with a new child
    /// object (sharing one instance of each game script type), as a loaded scene never holds nulls.
    /// </summary>
    public class SceneKit
    {
        static readonly Assembly game = typeof(GameData).Assembly;
        readonly HashSet<Component> filled = new HashSet<Component>();
        readonly Dictionary<(Type, string), int> sizes = new Dictionary<(Type, string), int>();

        /// <summary>A new object holding a component of type T (and what it requires).</summary>
        public T Add<T>(string name, Transform parent = null) where T : Component {
            var go = new GameObject(name);
            if (parent != null) go.transform.parent = parent;
            return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
        }

        public GameObject Object(string name, Transform parent = null) { return Add<Transform>(name, parent).gameObject; }

        /// <summary>An array field of T filled with this many new children instead of left empty.</summary>
        public void Size<T>(string field, int count) { sizes[(typeof(T), field)] = count; }

        /// <summary>The first existing component of type T in the scene.</summary>
        public static T Find<T>() where T : Component {
            return Engine.Objects.SelectMany(g => g.GetComponents<T>()).FirstOrDefault();
        }

        /// <summary>Fills unset references of every game script in the scene, and of the ones that creates.</summary>
        public void Fill() {
            bool more = true;
            while (more) {
                more = false;
                foreach (Component c in Engine.Objects.SelectMany(g => g.GetComponents<Component>()).ToArray()) {
                    if (c.GetType().Assembly != game || !filled.Add(c)) continue;
                    FillObject(c, c.GetType(), c.gameObject);
                    more = true;
                }
            }
        }

        void FillObject(object target, Type type, GameObject owner) {
            for (Type t = type; t != null && t.Assembly == game; t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    object value = f.GetValue(target);
                    object made = Make(f.FieldType, f.Name, value, owner, type);
                    if (!ReferenceEquals(made, value)) f.SetValue(target, made);
                }
            }
        }

        object Make(Type type, string name, object value, GameObject owner, Type declaring) {
            if (type.IsArray) {
                Type element = type.GetElementType();
                var array = (Array)value;
                if (array == null || array.Length == 0)
                    array = Array.CreateInstance(element, sizes.TryGetValue((declaring, name), out int n) ? n : 0);
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(Make(element, name + " " + (i + 1), array.GetValue(i), owner, null), i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return value ?? Activator.CreateInstance(type);
            if (value != null && !(value is UnityEngine.Object o && !o)) return value;
            if (type == typeof(string)) return "";
            if (type == typeof(AnimationCurve)) return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            if (type == typeof(GameObject)) return Object(name, owner.transform);
            if (type == typeof(Transform)) return Object(name, owner.transform).transform;
            if (typeof(Component).IsAssignableFrom(type)) {
                if (type.Assembly == game && !type.IsAbstract) {
                    Component shared = Engine.Objects.Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
                    if (shared != null) return shared;
                }
                if (type.IsAbstract && type != typeof(Collider) && type != typeof(Renderer)) return null;
                return Object(name, owner.transform).AddComponent(type);
            }
            if (type == typeof(AudioClip)) return new AudioClip(name, 1f);
            if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) {
                var asset = (UnityEngine.Object)Activator.CreateInstance(type);
                asset.name = name;
                return asset;
            }
            if (type == typeof(Texture2D)) return new Texture2D(4, 4) { name = name };
            if (type.IsClass && type.Assembly == game && type.GetCustomAttribute<SerializableAttribute>() != null && type.GetConstructor(Type.EmptyTypes) != null) {
                object instance = Activator.CreateInstance(type);
                FillObject(instance, type, owner);
                return instance;
            }
            return value;
        }
    }
}
