/// <summary>
/// The kind of a Card: a standard card moves a company's value, a special card is played for its effect.
/// </summary>
public enum cardtype
{
    standard,
    special
}
