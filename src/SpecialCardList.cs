using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The special cards of the game scene, from which Card.GenerateRandom draws.
/// </summary>
public class SpecialCardList : MonoBehaviour
{
    public static SpecialCardList instance;
    public List<SpecialCard> SpecialCards = new List<SpecialCard>();

    private void Awake()
    {
        instance = this;
    }

    public SpecialCard SelectOne()
    {
        return SpecialCards[Random.Range(0, SpecialCards.Count)];
    }

    public static SpecialCard findByName(string Name)
    {
        return instance.SpecialCards.Find(card => card.Name == Name);
    }
}
