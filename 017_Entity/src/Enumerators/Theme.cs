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
        Green,
        // The Gourmet and PDV touch screens' themes (a style file each under Resources/styles)
        DEFAULT,
        DEFAULT_TOUCH,
        WHITE,
        LIGTH_BLUE,
        NORMAL,
        PADRAO,
        CINZA,
        VR,
        PDV,
        PDV_DARKSIDE_SPACE_GRAY,
        DARK_THEME,
        Gourmet,
        GourmetComToolBar,
        GourmetToolBarLeft,
        Day,
        Default,
        Marrom,
        Preto,
        TEMA_2,
        theme5,
        windows11Dark,
        Azul,
        Temp
    }
}
