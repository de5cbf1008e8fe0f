/// <summary>
/// Lists three collectible kinds, numbered from zero in declared order.
/// </summary>
public enum CollectibleType
{
    Common,
    Magic,
    Danger
}
