// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// MonoBehaviour): written from the scripts' calls, not from Unity. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        internal virtual bool IsDead => destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.IsDead, bNull = b is null || b.IsDead;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.IsDead;

        public override string ToString() => name;

        public static void Destroy(Object obj) => StandIn.Destroy(obj);

        public static T Instantiate<T>(T original) where T : Object => (T)StandIn.Instantiate(original);

        public static T[] FindObjectsOfType<T>() where T : Object =>
            StandIn.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            prefab = StandIn.BuildingPrefab;
            // A RectTransform becomes the object's transform only when it is listed here; in Unity
            // adding one later replaces the Transform, while AddComponent in this stub appends it
            // as one more component beside the old Transform.
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            if (!prefab) StandIn.Objects.Add(this);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null ? !prefab : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            StandIn.HierarchyChanged(this, was);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) StandIn.Behaviours.Add(behaviour);
            if (activeInHierarchy && !StandIn.Building) StandIn.Activate(this);
            return component;
        }

        // A name, or a path from a root ("Canvas/log"); only active objects are found.
        public static GameObject Find(string name)
        {
            if (!name.Contains('/'))
            {
                return StandIn.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
            }
            string[] path = name.TrimStart('/').Split('/', 2);
            foreach (GameObject root in StandIn.SceneObjects().Where(g => g.transform.parent is null && g.name == path[0]))
            {
                Transform found = root.transform.Find(path[1]);
                if (!(found is null) && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined just finds nothing here, unlike Unity, which throws for an
        /// undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag) =>
            StandIn.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool IsDead => destroyed || gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        // Each component's fields are copied; lists, arrays and events get copies of their own.
        internal virtual Component CopyTo(GameObject target)
        {
            // All fields are copied as they stand, private ones included, so a reference to
            // another object of the copied hierarchy still points at the original; Unity copies
            // only serialized fields and redirects such references to the copies.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = target;
            for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(copy);
                    if (value is Array array) field.SetValue(copy, array.Clone());
                    else if (value is IList && field.FieldType.IsGenericType) field.SetValue(copy, Activator.CreateInstance(field.FieldType, value));
                    else if (value is Events.UnityEventBase) field.SetValue(copy, Activator.CreateInstance(value.GetType()));
                }
            }
            return copy;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour behaviour && gameObject.activeInHierarchy) StandIn.SetEnabled(behaviour, value);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;

        internal override Component CopyTo(GameObject target)
        {
            var copy = (MonoBehaviour)base.CopyTo(target);
            copy.awoken = copy.isOn = copy.started = false;
            StandIn.Behaviours.Add(copy);
            return copy;
        }

        public Coroutine StartCoroutine(IEnumerator routine) => StandIn.StartCoroutine(this, routine);

        public void StopCoroutine(IEnumerator routine) => StandIn.StopCoroutines(c => c.Routine == routine);

        public void StopCoroutine(Coroutine routine) => StandIn.StopCoroutines(c => c == routine);

        public void StopAllCoroutines() => StandIn.StopCoroutines(c => c.Owner == this);

        public void Invoke(string methodName, float time) => StandIn.Invoke(this, methodName, time);

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        Quaternion rotationLocal = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get => rotationLocal; set => rotationLocal = value.IsZero ? Quaternion.identity : value; }
        public int childCount => children.Count;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            bool was = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 scale = newParent is null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(worldScale.x / scale.x, worldScale.y / scale.y, worldScale.z / scale.z);
            }
            StandIn.HierarchyChanged(gameObject, was);
        }

        public Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position), scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        // A path of child names; inactive children are found too.
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => !c.gameObject.destroyed && c.name == part);
                if (current is null) return null;
            }
            return current;
        }

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// The rect is centred and as large as sizeDelta, as if the pivot sat in the middle and the
        /// anchors met; in Unity the pivot and anchors shape it.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal double ResumeAt;
        internal bool Realtime, Done;
        internal int Frame;
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) => Seconds = seconds;
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float Seconds;
        public WaitForSecondsRealtime(float seconds) => Seconds = seconds;
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }
}
