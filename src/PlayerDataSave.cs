using UnityEngine;

/// <summary>
/// String values kept per save file, one file for each saveFileType. The values are stored through
/// SaveSystem, which writes them to the file named after the type.
/// </summary>
public static class PlayerDataSave {

	// mpIdList: the LAN duel tally per pair of devices, "server,client" under "serverId,clientId"
	public enum saveFileType {mpIdList};

	// a key that was never set reads back empty from SaveSystem
	public static bool HasKey(saveFileType fileType, string key) {
		return !string.IsNullOrEmpty(SaveSystem.GetString(key, fileType.ToString()));
	}

	public static string GetString(saveFileType fileType, string key, string defaultValue) {
		string value = SaveSystem.GetString(key, fileType.ToString());
		if (string.IsNullOrEmpty(value)) {
			return defaultValue;
		}
		return value;
	}

	public static void SetString(saveFileType fileType, string key, string value) {
		SaveSystem.SetString(key, value, fileType.ToString());
	}

	// SaveSystem writes each value to its file as it is set, so nothing is left to write here
	public static void Save() {
	}
}
