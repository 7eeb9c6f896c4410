using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cards on the game screen; each deal gives every seat as many cards as there are here.
/// </summary>
public class VisualCardList : MonoBehaviour
{
    public static VisualCardList singleton;
    public List<VisualCard> VisualCardsList = new List<VisualCard>();

    private void Awake()
    {
        singleton = this;
    }
}
