namespace Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators
{
    /// <summary>
    /// indISS of the invoice: whether the ISS is due; the two suspensions by a court or an
    /// administrative process.
    /// </summary>
    public enum ExigibilidadeIss
    {
        None = 0,
        SuspensoAcaoJudicial = 6,
        suspDecisaoJudicial = SuspensoAcaoJudicial,
        SuspensoAcaoAdministrativa = 7,
        suspEnsinoSuperior = 8
    }

    /// <summary>
    /// How a service is taxed by ISS, as the tax class keeps it.
    /// </summary>
    public enum TipoCstIss
    {
        TributavelDentroMunicipio = 0,
        TributavelForaMunicipio = 1,
        Isento = 2,
        NaoIncidencia = 3,
        NaoTributavel = 4,
        Imune = 8
    }

    /// <summary>
    /// The ISS situation as the municipal web services take it (ExigibilidadeISS).
    /// </summary>
    public enum TipoCstIssWebservice
    {
        TributavelDentroMunicipio = 1,
        TributavelForaMunicipio = 2,
        Isento = 3,
        Imune = 5,
        SuspensoAcaoJudicial = 6,
        SuspensoAcaoAdministrativa = 7
    }

    /// <summary>
    /// The deduction applied to the ISS base; none by default.
    /// </summary>
    public enum CodigoDeducaoIss
    {
        SemDeducoes = 0
    }
}
