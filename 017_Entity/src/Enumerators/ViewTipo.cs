namespace Entity.Enumerators
{
    /// <summary>
    /// Screen variants. Values are implicit, 0 to 4, so Principal is the default.
    /// </summary>
    public enum ViewTipo
    {
        Principal,
        Mdfe,
        Gourmet,
        Transporte,
        Outro,
        menu = Principal,
        Visualizacao = 5,
        // The MDF-e screens open the vehicle and employee views under this name; their way home
        // leads back to the MDF-e.
    }
}
