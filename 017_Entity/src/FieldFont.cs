namespace Entity
{
    /// <summary>
    /// A font family offered for a printed field (Field.fontFamilies).
    /// </summary>
    public class FieldFontFamily
    {
    }

    /// <summary>
    /// A font style offered for a printed field (Field.fontStyles).
    /// </summary>
    public class FieldFontStyle
    {
    }
}
