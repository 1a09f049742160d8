// Stand-in for the Unity engine (UnityEngine): SystemInfo.deviceUniqueIdentifier, read from the machine
// (/etc/machine-id) so it is stable across runs.
using System;
using System.IO;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				try
				{
					string id = File.ReadAllText("/etc/machine-id").Trim();
					if (id.Length > 0)
						return id;
				}
				catch (Exception)
				{
				}
				return "00000000000000000000000000000000";
			}
		}
	}
}
