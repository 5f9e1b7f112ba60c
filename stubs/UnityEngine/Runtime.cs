// Stand-in for the Unity engine (absent here): the frame loop the engine runs over the scene. The host
// calls Runtime.frame() once a frame; game code never calls this class. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Runtime
    {
        /// <summary>The scene: every object without a parent, in creation order.</summary>
        public static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();

        /// <summary>Start for behaviours that have not started, then Update over every active, enabled behaviour;
        /// then OnGUI where an event is pending; then the frame's destroys take effect and one-frame input is cleared.</summary>
        public static void frame()
        {
            List<MonoBehaviour> live = activeBehaviours();
            foreach (MonoBehaviour mb in live)
            {
                if (mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy || mb.started) continue;
                mb.started = true;
                call(mb, "Start");
            }
            foreach (MonoBehaviour mb in live)
            {
                if (mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                call(mb, "Update");
            }
            if (Event.current != null)
            {
                foreach (MonoBehaviour mb in activeBehaviours())
                {
                    if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) call(mb, "OnGUI");
                }
                Event.current = null;
            }
            endFrame();
        }

        internal static void endFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                List<Object> now = new List<Object>(pendingDestroy);
                pendingDestroy.Clear();
                foreach (Object o in now) destroyNow(o);
            }
            Input.clearFrame();
        }

        /// <summary>Every behaviour in the scene, in hierarchy order.</summary>
        public static List<MonoBehaviour> activeBehaviours()
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject root in new List<GameObject>(roots))
            {
                if (root.activeInHierarchy) root.transform.collect(found);
            }
            return found;
        }

        internal static void destroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform c in new List<Transform>(g.transform.children)) destroyNow(c.gameObject);
                foreach (Component c in g.components) c.destroyed = true;
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                roots.Remove(g);
                g.destroyed = true;
            }
            else if (o is Component c)
            {
                if (c is Transform) { destroyNow(c.gameObject); return; }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                o.destroyed = true;
            }
        }

        internal static void awakeTree(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in new List<Component>(g.components))
            {
                if (c is MonoBehaviour mb) awake(mb);
            }
            foreach (Transform c in new List<Transform>(g.transform.children)) awakeTree(c.gameObject);
        }

        internal static void awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            call(mb, "Awake");
        }

        private static void call(MonoBehaviour mb, string message)
        {
            MethodInfo m = mb.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) return;
            try
            {
                m.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                // As in the engine: the exception is logged and the frame goes on.
                Debug.LogException(e.InnerException);
            }
        }
    }
}
