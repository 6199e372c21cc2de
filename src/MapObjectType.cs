/// <summary>
/// Categories of map objects, with None first so it is the default value.
/// </summary>
public enum MapObjectType
{
    None,
    Gizmo,
    Road,
    Block,
    Turn,
    Wall,
    Obstacle,
    Coin,
    Item,
    Deco,
    Jump
}
