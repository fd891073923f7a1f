/// <summary>
/// The sides of a game. None, the first, is the owner of an unowned base.
/// </summary>
public enum Identity
{
    None,
    Player,
    AI1,
    AI2,
    AI3
}
