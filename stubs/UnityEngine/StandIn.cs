// Stand-in for the Unity player loop: frames, messages, coroutines, Invoke, destruction and scene
// loading. The example (the player's part) and the tests drive it through the public members here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class StandIn
    {
        public const float FrameTime = 0.02f;

        internal static List<GameObject> Objects = new List<GameObject>();
        internal static List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(MonoBehaviour Owner, string Method, double Due, int Frame)> invokes = new List<(MonoBehaviour, string, double, int)>();
        static List<(Action Action, int Frame)> later = new List<(Action, int)>();
        static List<GameObject> destroyQueue = new List<GameObject>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static AsyncOperation pendingScene;
        static bool quitRequested;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static bool Building, BuildingPrefab;
        internal static double Time, Realtime;
        internal static int Frame;

        public static TextWriter Out = Console.Out;
        // Every exception a script threw, as Unity logs them.
        public static List<Exception> Errors = new List<Exception>();
        public static bool HasQuit { get; private set; }

        // A fresh start of the player: the given assemblies' static fields go back to their
        // initial values, as in a new process, and the data folder is set.
        public static void Boot(string persistentDataPath, params Assembly[] assemblies)
        {
            foreach (Type type in assemblies.Prepend(typeof(StandIn).Assembly).Distinct().SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters))
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral && !f.IsInitOnly))
                {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
                if (type.TypeInitializer == null) continue;
                var initializer = new System.Reflection.Emit.DynamicMethod("Init", null, Type.EmptyTypes, type.Module, true);
                System.Reflection.Emit.ILGenerator il = initializer.GetILGenerator();
                il.Emit(System.Reflection.Emit.OpCodes.Call, type.TypeInitializer);
                il.Emit(System.Reflection.Emit.OpCodes.Ret);
                initializer.Invoke(null, null);
            }
            Directory.CreateDirectory(persistentDataPath);
            Application.persistentDataPath = persistentDataPath;
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // Builds a prefab: objects made inside are templates, outside the scene, and get no messages.
        public static GameObject Prefab(Func<GameObject> build)
        {
            BuildingPrefab = true;
            try { return build(); } finally { BuildingPrefab = false; }
        }

        public static IEnumerable<GameObject> SceneObjects() => Objects.Where(g => !g.destroyed);

        public static IEnumerable<GameObject> Roots() => SceneObjects().Where(g => g.transform.parent is null);

        public static void LoadScene(string name)
        {
            foreach (GameObject root in Roots().ToList()) DestroyNow(root);
            Objects.Clear();
            Behaviours.Clear();
            startQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            Building = true;
            try { scenes[name](); } finally { Building = false; }
            foreach (GameObject root in Roots().ToList())
            {
                if (root.activeInHierarchy) Activate(root);
            }
        }

        internal static AsyncOperation RequestScene(string name, bool async)
        {
            // Here LoadSceneAsync starts with allowSceneActivation false, unlike Unity, where it
            // defaults to true, so the scene loads only after a script sets it. Both kinds of load
            // wait for the end of the current step.
            return pendingScene = new AsyncOperation { Name = name, allowSceneActivation = !async };
        }

        // One frame of 0.02 s of real time.
        public static void Step()
        {
            // Each step adds exactly FrameTime, 0.02 s scaled by timeScale, to game time, unlike
            // Unity, whose frame lengths follow real time.
            Frame++;
            Time += FrameTime * UnityEngine.Time.timeScale;
            Realtime += FrameTime;
            while (startQueue.Count > 0)
            {
                var queue = startQueue.ToList();
                startQueue.Clear();
                foreach (MonoBehaviour behaviour in queue.Where(b => b.isOn && !b.started && !b.IsDead))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            var running = Behaviours.Where(b => b.started && b.isOn && !b.IsDead).ToList();
            if (UnityEngine.Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per step here, unlike Unity, which runs it zero or
                // more times per frame to keep pace with fixedDeltaTime.
                foreach (MonoBehaviour behaviour in running) if (behaviour.isOn) Send(behaviour, "FixedUpdate");
            }
            foreach (MonoBehaviour behaviour in running) if (behaviour.isOn) Send(behaviour, "Update");
            foreach (var call in invokes.Where(i => i.Due <= Time + 1e-6 && i.Frame < Frame).ToList())
            {
                invokes.Remove(call);
                if (!call.Owner.IsDead) Send(call.Owner, call.Method);
            }
            foreach (var call in later.Where(l => l.Frame < Frame).ToList())
            {
                later.Remove(call);
                Guard(call.Action);
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                double now = coroutine.Realtime ? Realtime : Time;
                if (!coroutine.Done && coroutine.Frame < Frame && coroutine.ResumeAt <= now + 1e-6) Advance(coroutine);
            }
            coroutines.RemoveAll(c => c.Done);
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                var queue = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (GameObject target in queue.Where(g => !g.destroyed)) DestroyNow(target);
            }
            Objects.RemoveAll(g => g.destroyed);
            Behaviours.RemoveAll(b => b.IsDead);
            if (pendingScene != null)
            {
                pendingScene.progress = 0.9f;
                if (pendingScene.allowSceneActivation)
                {
                    var operation = pendingScene;
                    pendingScene = null;
                    LoadScene(operation.Name);
                    operation.progress = 1f;
                    operation.isDone = true;
                }
            }
            if (quitRequested && !HasQuit)
            {
                // Quitting here only sends OnApplicationQuit, saves PlayerPrefs and sets HasQuit
                // at the end of the frame, and Step still runs if it is called, unlike Unity,
                // where the player stops.
                Broadcast("OnApplicationQuit");
                PlayerPrefs.Save();
                HasQuit = true;
            }
        }

        internal static void Quit() => quitRequested = true;

        // OnApplicationPause(bool) to every active script: the app goes to the background or comes back.
        public static void Pause(bool pause) => Broadcast("OnApplicationPause", pause);

        static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in Behaviours.Where(b => b.isOn).ToList()) Send(behaviour, message, args);
        }

        // Runs on a later frame, as a service's answer arrives; for the stand-ins of outside services.
        public static void Later(Action action) => later.Add((action, Frame));

        internal static void Destroy(Object target)
        {
            // A component passed to Destroy is only flagged here: it stays in its object's
            // components and gets no OnDisable or OnDestroy, unlike Unity, which removes it and
            // sends both.
            if (target is GameObject gameObject) destroyQueue.Add(gameObject);
            else if (!(target is null)) target.destroyed = true;
        }

        // OnDisable and OnDestroy, and the object is gone from its parent.
        static void DestroyNow(GameObject target)
        {
            if (target.activeInHierarchy) Deactivate(target);
            Kill(target);
            target.transform.parent?.children.Remove(target.transform);
        }

        static void Kill(GameObject target)
        {
            foreach (Transform child in target.transform.children.ToList()) Kill(child.gameObject);
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().Where(b => b.awoken)) Send(behaviour, "OnDestroy");
            target.destroyed = true;
        }

        internal static Object Instantiate(Object original)
        {
            GameObject source = original is Component component ? component.gameObject : (GameObject)original;
            Building = true;
            GameObject copy;
            try { copy = Copy(source, null); } finally { Building = false; }
            copy.name = source.name + "(Clone)";
            if (copy.activeInHierarchy) Activate(copy);
            return original is Component ? copy.GetComponent(original.GetType()) : copy;
        }

        static GameObject Copy(GameObject source, Transform parent)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag;
            copy.active = source.active;
            if (source.transform is RectTransform rect) ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            if (!(parent is null)) copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                copy.components.Add(component.CopyTo(copy));
            }
            foreach (Transform child in source.transform.children) Copy(child.gameObject, copy.transform);
            return copy;
        }

        internal static void HierarchyChanged(GameObject target, bool was)
        {
            if (Building) return;
            bool now = target.activeInHierarchy;
            if (!was && now) Activate(target);
            else if (was && !now) Deactivate(target);
        }

        // Awake and OnEnable, children first, for every script that becomes active in the hierarchy.
        internal static void Activate(GameObject target)
        {
            foreach (Transform child in target.transform.children.ToList())
            {
                if (child.gameObject.active && target.activeInHierarchy) Activate(child.gameObject);
            }
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                if (!target.activeInHierarchy) return;
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
                if (behaviour.enabled && !behaviour.isOn && target.activeInHierarchy) SetEnabled(behaviour, true);
            }
        }

        internal static void Deactivate(GameObject target)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().Where(b => b.isOn).ToList())
            {
                SetEnabled(behaviour, false);
                StopCoroutines(c => c.Owner == behaviour);
            }
            foreach (Transform child in target.transform.children.ToList())
            {
                if (child.gameObject.active) Deactivate(child.gameObject);
            }
        }

        internal static void SetEnabled(MonoBehaviour behaviour, bool on)
        {
            behaviour.isOn = on;
            if (on && !behaviour.started) startQueue.Add(behaviour);
            Send(behaviour, on ? "OnEnable" : "OnDisable");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { Owner = owner, Routine = routine };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine coroutine in coroutines.Where(which)) coroutine.Done = true;
        }

        static void Advance(Coroutine coroutine)
        {
            bool more = false;
            Guard(() => more = coroutine.Routine.MoveNext());
            if (!more || coroutine.Done)
            {
                coroutine.Done = true;
                return;
            }
            coroutine.Frame = Frame;
            object wait = coroutine.Routine.Current;
            coroutine.Realtime = wait is WaitForSecondsRealtime;
            // Only WaitForSeconds and WaitForSecondsRealtime delay a coroutine here. Anything else
            // it yields, including a nested IEnumerator, resumes it on the next step, unlike
            // Unity, which waits for a nested coroutine to finish.
            coroutine.ResumeAt = wait is WaitForSeconds seconds ? Time + seconds.Seconds
                : wait is WaitForSecondsRealtime real ? Realtime + real.Seconds : 0;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, Time + delay, Frame));

        // Calls a message by name, public or private, declared on the script or a base class.
        static void Send(MonoBehaviour behaviour, string name, params object[] args)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (name == "OnApplicationPause" ? 1 : 0));
                }
                messages[(type, name)] = method;
            }
            if (method != null) Guard(() => method.Invoke(behaviour, args));
        }

        // Runs a script's code as Unity does: an exception is logged, and the frame goes on.
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception error = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Errors.Add(error);
                Debug.Log(error.GetType().Name + ": " + error.Message + "\n" + error.StackTrace);
            }
        }
    }
}
