namespace Entity.Enumerators
{
    /// <summary>
    /// Colour themes. Values are implicit, 0 to 4, so Blue is the default and reordering the
    /// members changes stored choices.
    /// </summary>
    public enum Theme
    {
        Blue,
        White,
        Yellow,
        Black,
        Green
    }
}
