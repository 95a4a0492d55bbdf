/// <summary>
/// The kind of level that menuFlowController loaded last.
/// </summary>
public enum lastLoadedLevelType {instantDuel, storyLevel, practiceDuel, practiceFree, practiceTimed, LAN_WifiDuel, GangHunt};
