// Stand-in for the Unity engine (UnityEngine): Animator. It keeps its parameters and speed; nothing is
// animated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// Replaced, never changed in place, so an Instantiate copy does not share it.
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		public float speed { get; set; } = 1f;

		public void SetBool(string name, bool value)
		{
			Set(name, value);
		}

		/// <summary>Also answers a trigger: true once SetTrigger was called.</summary>
		public void SetInteger(string name, int value)
		{
			Set(name, value);
		}

		public int GetInteger(string name)
		{
			object value;
			return parameters.TryGetValue(name, out value) && value is int ? (int)value : 0;
		}

		public void SetTrigger(string name)
		{
			Set(name, true);
		}

		void Set(string name, object value)
		{
			Dictionary<string, object> copy = new Dictionary<string, object>(parameters);
			copy[name] = value;
			parameters = copy;
		}
	}
}
