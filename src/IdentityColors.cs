using UnityEngine;

/// <summary>
/// One colour for each side, for its troops and health bars.
/// </summary>
public static class IdentityColors
{
    public static Color FromIdentity(Identity identity)
    {
        switch (identity)
        {
            case Identity.Player:
                return new Color(0.2f, 0.4f, 1f);
            case Identity.AI1:
                return new Color(1f, 0.2f, 0.2f);
            case Identity.AI2:
                return new Color(0.2f, 0.8f, 0.2f);
            case Identity.AI3:
                return new Color(1f, 0.8f, 0.1f);
            default:
                return new Color(0.6f, 0.6f, 0.6f);
        }
    }
}
