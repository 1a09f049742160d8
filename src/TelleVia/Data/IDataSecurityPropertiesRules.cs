using UnityEngine;

namespace TelleVia.Data {
	/// <summary>
	/// Ties IDataSecurityProperties data to this device (SystemInfo.deviceUniqueIdentifier).
	/// </summary>
	public static class IDataSecurityPropertiesRules {
		public static bool IsUniqueDeviceIDValid(IDataSecurityProperties data) {
			return data.DeviceID == SystemInfo.deviceUniqueIdentifier;
		}

		public static void SetCorrectDeviceID(IDataSecurityProperties data) {
			data.DeviceID = SystemInfo.deviceUniqueIdentifier;
		}
	}
}
