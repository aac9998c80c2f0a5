// Stand-in for the Unity engine, which can't be had here: its objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Builds scenes as trees of transforms whose owning game objects hold component lists, with
    /// roots kept in SceneManager.roots; clones are memberwise copies rebuilt per child, and
    /// destroying marks a whole subtree so its getters throw.
    /// </summary>
    public sealed class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }

    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        internal void CheckAlive()
        {
            if (destroyed)
            {
                throw new MissingReferenceException($"The {GetType().Name} '{name}' has been destroyed.");
            }
        }

        /// <summary>
        /// Clones a game object, or a component's, into the running scene and calls Awake on its scripts.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = source.Clone();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            SceneManager.roots.Add(copy);
            // Only Awake is sent; Unity also calls Start on these scripts before their first
            // frame, which this stub never does.
            copy.BroadcastMessage("Awake");

            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }

        public static T[] FindObjectsOfType<T>() where T : Component => SceneManager.roots.SelectMany(root => root.GetComponentsInChildren<T>()).ToArray();
    }

    /// <summary>
    /// One made in code stays out of every scene until a scene's builder gives it as a root.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        Transform ownTransform;

        /// <summary>
        /// Gives the object a RectTransform where the types name one, and a component of each other type.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            ownTransform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            ownTransform.owner = this;
            foreach (Type type in components.Where(type => type != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform
        {
            get
            {
                CheckAlive();
                return ownTransform;
            }
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (ownTransform.parent == null || ownTransform.parent.owner.activeInHierarchy);

        public void SetActive(bool value)
        {
            CheckAlive();
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // Unity calls Awake at once on a component added to an active object; this stub calls
            // nothing.
            Component component = (Component)Activator.CreateInstance(type);
            component.owner = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => Hierarchy().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

        /// <summary>
        /// Calls the method of that name on each script of this object and its active children that has one.
        /// </summary>
        public void BroadcastMessage(string methodName)
        {
            foreach (MonoBehaviour script in GetComponentsInChildren<MonoBehaviour>())
            {
                MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        /// <summary>
        /// Finds an active object by its path from the scene's root, such as "/Canvas/StartBossImages".
        /// </summary>
        public static GameObject Find(string path)
        {
            GameObject found = null;
            IEnumerable<GameObject> level = SceneManager.roots;
            // A bare name matches only a root object here, whereas Unity's Find searches the whole
            // hierarchy for a name with no slash.
            foreach (string part in path.TrimStart('/').Split('/'))
            {
                found = level.FirstOrDefault(o => o.activeSelf && o.name == part);
                if (found == null)
                {
                    return null;
                }
                level = found.ownTransform.children.Select(child => child.owner);
            }
            return found;
        }

        internal IEnumerable<GameObject> Hierarchy() => ownTransform.children.SelectMany(child => child.owner.Hierarchy()).Prepend(this);

        internal GameObject Clone()
        {
            GameObject copy = (GameObject)MemberwiseClone();
            copy.ownTransform = (Transform)ownTransform.Copy(copy);
            copy.ownTransform.children = ownTransform.children.Select(child => child.owner.Clone().ownTransform).ToList();
            copy.ownTransform.children.ForEach(child => child.parent = copy.ownTransform);
            copy.components = components.Select(component => component.Copy(copy)).ToList();
            return copy;
        }

        internal void Destroy()
        {
            foreach (GameObject o in Hierarchy())
            {
                o.destroyed = o.ownTransform.destroyed = true;
                o.components.ForEach(component => component.destroyed = true);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get
            {
                CheckAlive();
                return owner;
            }
        }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy(GameObject newOwner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.owner = newOwner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
    }

    /// <summary>
    /// The pose, local to the parent; the world position and rotation follow from the parents'.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            // Parents' localScale is ignored here, unlike Unity, where it scales the child's world
            // position.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        /// <summary>
        /// Moves this object under a new parent; it keeps its local pose.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            // Unity's SetParent(Transform) keeps the world pose and takes null as the root; here
            // the local pose stays and null throws.
            parent?.children.Remove(this);
            SceneManager.roots.Remove(owner);
            parent = newParent;
            parent.children.Add(this);
        }
    }

    public sealed class RectTransform : Transform
    {
    }
}
