// Stand-in for Unity's Animator: keeps its parameters, logs triggers, and fires the animation events the host ties to a trigger or to the entry clip.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>Animation events: after seconds from the trigger (null: the entry clip), the action on this GameObject.</summary>
        internal List<(string trigger, float seconds, Action<GameObject> action)> ties = new List<(string, float, Action<GameObject>)>();
        List<(string name, object value)> parameters = new List<(string, object)>();

        public void SetTrigger(string name)
        {
            Host.Write("[trigger] " + gameObject.name + " " + name);
            Fire(name);
        }

        public void SetBool(string name, bool value) { Set(name, value); }
        public bool GetBool(string name) { return parameters.Find(p => p.name == name).value is true; }
        public void SetInteger(string name, int value) { Set(name, value); }
        public int GetInteger(string name) { return parameters.Find(p => p.name == name).value is int value ? value : 0; }

        void Set(string name, object value)
        {
            parameters.RemoveAll(p => p.name == name);
            parameters.Add((name, value));
        }

        void Fire(string trigger)
        {
            if (!isActiveAndEnabled) return;
            foreach (var t in ties)
            {
                if (t.trigger != trigger) continue;
                var action = t.action;
                Host.After(t.seconds, () => { if (this) action(gameObject); });
            }
        }

        internal override void HostEnable()
        {
            base.HostEnable();
            Fire(null);
        }
    }

    public static partial class Host
    {
        /// <summary>An animation event: seconds after the trigger (null: after the Animator becomes active and enabled), the message is sent to its GameObject.</summary>
        public static void Tie(Animator animator, string trigger, float seconds, string message)
        {
            Tie(animator, trigger, seconds, g => g.SendMessage(message));
        }

        /// <summary>As above, calling a host action with the Animator's GameObject.</summary>
        public static void Tie(Animator animator, string trigger, float seconds, Action<GameObject> action)
        {
            animator.ties.Add((trigger, seconds, action));
        }
    }
}
