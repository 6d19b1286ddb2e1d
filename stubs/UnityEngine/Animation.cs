// Stand-in for the engine's Animation and Animator: named clips whose events are sent to their GameObject at their times.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>Stepped: the value of the last key at or before the time.</summary>
    public class AnimationCurve
    {
        private readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys.OrderBy(k => k.time).ToArray();
        }

        public float Evaluate(float time)
        {
            return keys.LastOrDefault(k => k.time <= time + 1e-4f, keys[0]).value;
        }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        /// <summary>In time order; events at the same time keep the order they were added in.</summary>
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        private readonly List<(string path, AnimationCurve curve)> activeCurves = new List<(string, AnimationCurve)>();

        /// <summary>Only the active state of an object (GameObject, "m_IsActive") is animated: nothing is drawn.</summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            if (type == typeof(GameObject) && propertyName == "m_IsActive")
            {
                activeCurves.Add((relativePath, curve));
            }
        }

        internal void Sample(GameObject root, float time)
        {
            foreach ((string path, AnimationCurve curve) in activeCurves)
            {
                Transform target = root.transform;
                foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
                {
                    target = target?.FindChild(part);
                }
                target?.gameObject.SetActive(curve.Evaluate(time) > 0.5f);
            }
        }

        public void AddEvent(AnimationEvent evt)
        {
            int index = events.FindIndex(e => e.time > evt.time);
            events.Insert(index < 0 ? events.Count : index, evt);
        }
    }

    /// <summary>What Animation and Animator share: clips by name, one playing at a time.</summary>
    public class ClipPlayer : Behaviour
    {
        private readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        private AnimationClip playing;
        private float time;
        private int fired;

        public AnimationClip clip;

        public bool isPlaying
        {
            get { return playing != null; }
        }

        public void AddClip(AnimationClip animationClip, string clipName)
        {
            animationClip.name = clipName;
            clips[clipName] = animationClip;
            if (clip == null)
            {
                clip = animationClip;
            }
        }

        public AnimationClip GetClip(string clipName)
        {
            clips.TryGetValue(clipName, out AnimationClip found);
            return found;
        }

        public bool Play(string clipName)
        {
            AnimationClip found = GetClip(clipName);
            if (found == null)
            {
                Engine.Print("log: The animation state " + clipName + " could not be played because it couldn't be found!");
                return false;
            }
            playing = found;
            time = 0f;
            fired = 0;
            return true;
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public void Stop()
        {
            playing = null;
        }

        /// <summary>Moves the playing clip on by one frame, sending each event whose time has come.</summary>
        internal void Tick()
        {
            if (playing == null)
            {
                return;
            }
            AnimationClip current = playing;
            time += Time.deltaTime;
            List<AnimationEvent> due = current.events;
            current.Sample(gameObject, time);
            while (playing == current && fired < due.Count && due[fired].time <= time + 1e-4f)
            {
                gameObject.SendMessage(due[fired++].functionName);
            }
            if (playing == current && time + 1e-4f >= current.length)
            {
                playing = null;
            }
        }
    }

    public class Animation : ClipPlayer
    {
    }

    /// <summary>
    /// Unity's Animator plays states of a controller, has no AddClip and returns nothing from Play;
    /// in this stub it takes clips by name and plays them just as Animation does.
    /// </summary>
    public class Animator : ClipPlayer
    {
    }
}
