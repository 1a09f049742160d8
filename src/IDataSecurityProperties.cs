/// <summary>
/// Data that belongs to one device: GameData clears it when DeviceID is not this device's
/// (TelleVia.Data.IDataSecurityPropertiesRules).
/// </summary>
public interface IDataSecurityProperties {
	string FileName { get; }
	string DeviceID { get; set; }
	void ClearData();
}
