// Stand-in for the Unity engine (UnityEngine): Animator. It keeps its parameters and speed; nothing is
// animated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public float speed { get; set; } = 1f;

		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
		}

		/// <summary>Also answers a trigger: true once SetTrigger was called.</summary>
		public bool GetBool(string name)
		{
			object value;
			return parameters.TryGetValue(name, out value) && value is bool && (bool)value;
		}

		public void SetInteger(string name, int value)
		{
			parameters[name] = value;
		}

		public int GetInteger(string name)
		{
			object value;
			return parameters.TryGetValue(name, out value) && value is int ? (int)value : 0;
		}

		public void SetTrigger(string name)
		{
			parameters[name] = true;
		}
	}
}
