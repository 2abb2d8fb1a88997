namespace Entity.Enumerators
{
    /// <summary>Customer codes with a fixed meaning: 1 is the single walk-in customer.</summary>
    public enum ClienteForncedorEnumerator
    {
        ClienteUnico = 1
    }
}
