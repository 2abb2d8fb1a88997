namespace Entity.Enumerators.SintegraEnumerators
{
    /// <summary>
    /// enum que contem os tipos de filtro de data disponiveis para as entradas na tela do Sintegra/Sped
    /// </summary>
    public enum FiltroDataEntrada
    {
        /// <summary>
        /// Gravacao is 0, so an unset value filters entries by the date they were recorded.
        /// </summary>
        Gravacao = 0,
        Emissao = 1,
        Recebimento = 2
    }
}
