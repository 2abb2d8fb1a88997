namespace Entity.Enumerators
{
    /// <summary>
    /// Screen variants. Values are implicit, 0 to 3, so Principal is the default.
    /// </summary>
    public enum ViewTipo
    {
        Principal,
        Mdfe,
        Gourmet,
        Transporte,
        // The MDF-e screens open the vehicle and employee views under this name; their way home
        // leads back to the MDF-e.
        Outro = Mdfe
    }
}
