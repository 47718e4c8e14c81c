/// <summary>
/// A building of the map that opens levels; the collections list it among the buildings.
/// </summary>
public class OpenLevelBuilding : Building
{
}
