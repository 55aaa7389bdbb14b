// Stand-in for the Unity engine: objects, game objects and components, with only the members that
// the scripts in src/ and the start in example/ call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        // As in the engine, a destroyed object equals null.
        static bool Gone(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// The live objects of that type on active game objects, in the order they were made.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Player.objects.Where(g => !g.destroyed && g.activeSelf).SelectMany(g => g.components).OfType<T>().Where(c => !c.destroyed).ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => Player.doomed.Add(obj);

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        internal virtual void Destroyed() => destroyed = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Player.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        /// <summary>
        /// Like the engine, makes a component whose class has no parameterless constructor; its
        /// fields are then set as the inspector would.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            Type type = typeof(T);
            var component = (T)(type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type));
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Calls the method of that name, private or not, on each component that has one.
        /// </summary>
        public void SendMessage(string methodName) => components.ToList().ForEach(c => c.Send(methodName));

        internal override void Destroyed()
        {
            base.Destroyed();
            components.ForEach(c => c.Destroyed());
        }
    }

    public class Component : Object
    {
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Send(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);

        internal virtual void EndOfFrame() { }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public void Translate(Vector3 translation) => position += translation;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
