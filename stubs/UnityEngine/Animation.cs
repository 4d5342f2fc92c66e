// Engine stand-in: a plain animator. While it is enabled and a bool parameter named like one of its
// controller's clips is true, that clip loops: its time grows, its events are sent to the scripts on
// the animator's object as their times pass, and its one rotation curve (a stand-in for the clip's
// curves) turns the object at its path. A trigger named like a clip plays that clip once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public AnimationEvent[] events = new AnimationEvent[0];
        /// <summary>Child path of the object the clip turns ("" for the animator's own object).</summary>
        public string curvePath;
        /// <summary>The local Euler rotation the clip turns through over one loop.</summary>
        public Vector3 curveEulerPerLoop;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        /// <summary>Host: the state behaviours attached to this animator's states.</summary>
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        AnimationClip m_Clip;
        bool m_Once;
        float m_Time;
        Transform m_Curved;
        Quaternion m_BaseRotation;

        public void SetBool(string name, bool value) { m_Bools[name] = value; }
        public bool GetBool(string name) { return m_Bools.TryGetValue(name, out var v) && v; }
        /// <summary>
        /// A trigger here starts the clip of the same name at once and plays it through one loop.
        /// In Unity a trigger only sets a parameter, which the controller's transitions consume.
        /// </summary>
        public void SetTrigger(string name)
        {
            m_Bools[name] = true;
            var clip = Find(name);
            if (clip != null && isActiveAndEnabled)
            {
                Enter(clip);
                m_Once = true;
                Debug.Log("Animation " + name + " plays on " + gameObject.name);
            }
        }
        public void Play(string stateName)
        {
            // A state name with no matching clip leaves the current state in this stub; Unity
            // instead logs a warning that the state could not be found.
            var clip = Find(stateName);
            if (clip != null) Enter(clip);
            else Exit();
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            foreach (var b in behaviours) if (b is T t) return t;
            return null;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { normalizedTime = m_Time };
        }

        AnimationClip Find(string name)
        {
            if (runtimeAnimatorController == null) return null;
            foreach (var c in runtimeAnimatorController.animationClips) if (c.name == name) return c;
            return null;
        }

        void Enter(AnimationClip clip)
        {
            Exit();
            m_Clip = clip;
            m_Time = 0f;
            m_Once = false;
            m_Fired = -1f;
            foreach (var b in behaviours) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
        }

        void Exit()
        {
            if (m_Clip == null) return;
            var info = GetCurrentAnimatorStateInfo(0);
            m_Clip = null;
            m_Time = 0f;
            foreach (var b in behaviours) b.OnStateExit(this, info, 0);
        }

        float m_Fired;

        /// <summary>
        /// The state is chosen from bool parameters matched to clip names, taking the first in clip
        /// order. Unity instead follows a state graph with transitions and blending.
        /// </summary>
        internal void Advance(float dt)
        {
            if (runtimeAnimatorController == null) return;
            AnimationClip wanted = null;
            foreach (var c in runtimeAnimatorController.animationClips) if (GetBool(c.name)) { wanted = c; break; }
            if (m_Once && m_Clip != null) wanted = m_Clip;
            if (wanted != m_Clip)
            {
                if (wanted == null) Exit(); else Enter(wanted);
            }
            if (m_Clip == null) { Pose(null, 0); return; }

            AnimationClip clip = m_Clip;
            float next = m_Time + dt * speed / Math.Max(clip.length, 1e-4f);
            for (int loop = (int)Math.Floor(Math.Max(m_Fired, 0f)); loop <= (int)Math.Floor(next) && m_Clip == clip; loop++)
                foreach (var e in clip.events)
                {
                    float at = loop + e.time / clip.length;
                    if (at > m_Fired && at <= next && (!m_Once || at <= 1f))
                    {
                        m_Fired = at;
                        Engine.SendToObject(gameObject, e.functionName);
                        if (m_Clip != clip || !isActiveAndEnabled) return;
                    }
                }
            m_Fired = next;
            m_Time = next;
            if (m_Once && m_Time >= 1f)
            {
                m_Bools[clip.name] = false;
                Exit();
                Pose(null, 0);
                return;
            }
            Pose(clip, m_Time - (float)Math.Floor(m_Time));
        }

        void Pose(AnimationClip clip, float t)
        {
            if (clip != null && clip.curvePath != null)
            {
                Transform target = clip.curvePath == "" ? transform : transform.Find(clip.curvePath);
                if (target == null) return;
                if (m_Curved != target) { m_Curved = target; m_BaseRotation = target.localRotation; }
                target.localRotation = m_BaseRotation * Quaternion.Euler(clip.curveEulerPerLoop * t);
            }
            else if (clip == null && m_Curved != null) m_Curved.localRotation = m_BaseRotation;
        }
    }
}
