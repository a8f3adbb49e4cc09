/// <summary>
/// Which car of a Choo Choo Delivery train the player fills in: the head, the body or the tail.
/// </summary>
public enum CargoType
{
    Head,
    Body,
    Tail
}
