using UnityEngine;

/// <summary>
/// Summary Description for SpecialCard.
/// </summary>
public class SpecialCard : MonoBehaviour
{
    /// <summary>
    /// Public fields are serialized, so each card gets its name and icon in the Inspector.
    /// </summary>
    public string Name;
    public Sprite Icon;
}
