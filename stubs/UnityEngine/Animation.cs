// Stands in for Unity 4's legacy Animation, AnimationState and AnimationClip: states keep their values; nothing is posed.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length = 1;
	}

	public class AnimationState
	{
		internal Animation owner;
		public string name;
		public AnimationClip clip;
		public float weight, speed = 1, time, length = 1;
		public bool enabled;
		internal AnimationState Copy(Animation o) { var c = (AnimationState)MemberwiseClone(); c.owner = o; return c; }
		public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public List<AnimationState> states = new List<AnimationState>();
		public int sampled;
		// a clone made by Instantiate gets its own states
		List<AnimationState> Own() { for (int i = 0; i < states.Count; i++) if (states[i].owner != this) states[i] = states[i].Copy(this); return states; }
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = Own().Find(x => x.name == name);
				// Unknown names add a new state here, so Play always returns true. Unity's indexer
				// gives null for them, and Play(name) returns false.
				if (s == null) states.Add(s = new AnimationState { owner = this, name = name, clip = clip, length = clip != null ? clip.length : 1 });
				return s;
			}
		}
		public bool isPlaying => states.Exists(s => s.enabled);
		public bool Play() => Play(clip != null ? clip.name : states.Count > 0 ? states[0].name : "");
		public bool Play(string name) { AnimationState s = this[name]; s.enabled = true; s.weight = 1; return true; }
		public void Stop() { foreach (AnimationState s in Own()) { s.enabled = false; s.time = 0; } }
		public void Sample() { sampled++; }
	}
}
