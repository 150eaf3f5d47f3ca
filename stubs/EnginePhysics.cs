// Stand-in for the Unity engine's trigger contacts. Each frame, before Update, every pair of enabled
// colliders on active objects of which at least one is a trigger is tested for overlap (spheres as
// spheres, boxes and capsules as boxes, unscaled); a pair that begins to overlap sends
// OnTriggerEnter(Collider other) to the scripts on each collider's object, the disabled ones too, as
// Unity does. There is no Rigidbody stand-in: every pair counts as if one side carried a kinematic
// body. A collider that is disabled, deactivated or destroyed leaves its pairs, so it enters anew.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class TriggerContacts
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static readonly Dictionary<Type, MethodInfo> onEnter = new Dictionary<Type, MethodInfo>();

        internal static void Clear() { touching.Clear(); }

        internal static void Step()
        {
            List<Collider> live = new List<Collider>();
            foreach (GameObject g in EngineLoop.AllObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.GetComponents(typeof(Collider)))
                    if (((Collider)c).enabled) live.Add((Collider)c);
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            touching = now;
            foreach ((Collider a, Collider b) in entered)
            {
                Send(a, b);
                Send(b, a);
            }
        }

        /// <summary>OnTriggerEnter(other) on the scripts of the collider's object, while both are still there.</summary>
        private static void Send(Collider self, Collider other)
        {
            if (!Live(self) || !Live(other)) return;
            foreach (Component c in self.gameObject.GetComponents(typeof(MonoBehaviour)))
            {
                MethodInfo m = Handler(c.GetType());
                if (m == null) continue;
                try { m.Invoke(c, new object[] { other }); }
                catch (TargetInvocationException e) { EngineLoop.Log(e); }
            }
        }

        private static bool Live(Collider c)
        {
            return Object.IsAlive(c) && c.enabled && c.gameObject.activeInHierarchy;
        }

        private static MethodInfo Handler(Type t)
        {
            if (onEnter.TryGetValue(t, out MethodInfo found)) return found;
            for (Type k = t; k != null && k != typeof(MonoBehaviour) && found == null; k = k.BaseType)
                found = k.GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(Collider) }, null);
            onEnter[t] = found;
            return found;
        }

        private static bool Overlap(Collider a, Collider b)
        {
            SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
            if (sa != null && sb != null)
                return Vector3.Distance(a.transform.position, b.transform.position) < sa.radius + sb.radius;
            if (sa != null || sb != null)
            {
                SphereCollider s = sa ?? sb;
                Collider box = sa != null ? b : a;
                Bounds(box, out Vector3 min, out Vector3 max);
                Vector3 p = s.transform.position;
                Vector3 closest = new Vector3(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z));
                return Vector3.Distance(p, closest) < s.radius;
            }
            Bounds(a, out Vector3 amin, out Vector3 amax);
            Bounds(b, out Vector3 bmin, out Vector3 bmax);
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        /// <summary>The world box of a box or capsule collider.</summary>
        private static void Bounds(Collider c, out Vector3 min, out Vector3 max)
        {
            Vector3 center = c.transform.position, half = new Vector3(0.5f, 0.5f, 0.5f);
            BoxCollider box = c as BoxCollider;
            CapsuleCollider capsule = c as CapsuleCollider;
            if (box != null)
            {
                center = center + box.center;
                half = box.size * 0.5f;
            }
            else if (capsule != null)
            {
                center = center + capsule.center;
                half = new Vector3(capsule.radius, Math.Max(capsule.height * 0.5f, capsule.radius), capsule.radius);
            }
            min = center - half;
            max = center + half;
        }
    }
}
