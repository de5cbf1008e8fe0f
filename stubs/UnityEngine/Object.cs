// Stand-in for the Unity engine: objects, components and the messages that Unity finds by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // A destroyed object compares equal to null, as the scripts' null checks expect.
        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = a is null || a.destroyed;
            bool bIsNull = b is null || b.destroyed;
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // The object and its children go at the end of the frame.
        public static void Destroy(GameObject gameObject)
        {
            SceneRunner.destroyQueue.Add(gameObject);
        }

        public static T FindFirstObjectByType<T>() where T : Component
        {
            foreach (GameObject gameObject in SceneRunner.objects)
            {
                T found = gameObject.GetComponent<T>();
                // This stub also searches inactive objects, while Unity's FindFirstObjectByType
                // skips them by default.
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        // The object itself first, then its children, depth first.
        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            foreach (GameObject child in SceneRunner.objects)
            {
                // Inactive children are searched too in this stub, while Unity's
                // GetComponentInChildren skips them by default.
                if (found == null && ReferenceEquals(child.transform.parentObject, gameObject))
                {
                    found = child.transform.GetComponentInChildren<T>();
                }
            }

            return found;
        }
    }

    public class MonoBehaviour : Component
    {
        // Unity calls Awake, Update, FixedUpdate and OnTriggerEnter2D by name, private or not.
        internal void SendMessage(string message, params object[] arguments)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            SceneRunner.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public string tag { get; set; } = "Untagged";

        public bool activeInHierarchy => activeSelf && (transform.parentObject is null || transform.parentObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes here, while Unity also sends OnEnable or OnDisable, and Awake
            // to behaviours whose object first becomes active.
            activeSelf = value;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }

            return null;
        }

        // Sends the message to each behaviour of the object.
        internal void SendMessage(string message, params object[] arguments)
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.SendMessage(message, arguments);
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if ((component is Canvas || component is UI.Graphic) && !(transform is RectTransform))
            {
                transform = new RectTransform { gameObject = this, parentObject = transform.parentObject, position = transform.position, localScale = transform.localScale };
                components[0] = transform;
            }

            components.Add(component);
            if (activeInHierarchy && component is MonoBehaviour behaviour)
            {
                // Only Awake is sent here, while Unity also calls OnEnable and, before the first
                // Update, Start.
                behaviour.SendMessage("Awake");
            }

            return component;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
