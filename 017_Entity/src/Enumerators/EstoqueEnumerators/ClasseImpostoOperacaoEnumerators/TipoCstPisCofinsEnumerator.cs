namespace Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Cst PIS/COFINS.
    /// </summary>
    public enum TipoCstPisCofinsEnumerator
    {
        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        [Description("")]
        None = 0,

        #endregion

        #region TributavelComAliquotaBasica
        /// <summary>
        /// Tributável com alíquota básica.
        /// </summary>
        [Description("01 - Tributável com alíquota básica")]
        TributavelComAliquotaBasica = 1,

        #endregion

        #region TributavelComAliquotaDiferenciada

        /// <summary>
        /// Tributável com alíquota diferenciada.
        /// </summary>
        [Description("02 - Tributável com alíquota diferenciada")]
        TributavelComAliquotaDiferenciada = 2,

        #endregion

        #region TributavelMonofasicaRevendaAliquotaZero

        /// <summary>
        /// Tributável monofásica - Revenda a alíquota zero.
        /// </summary>
        [Description("04 - Tributável monofásica - Revenda alíquota zero")]
        TributavelMonofasicaRevendaAliquotaZero = 4,

        #endregion

        #region TributavelPorSubstituicaoTributaria

        /// <summary>
        /// Tributável por substituição tributária.
        /// </summary>
        [Description("05 - Tributável por substituição tributária")]
        TributavelPorSubstituicaoTributaria = 5,

        #endregion

        #region TributavelAliquotaZero

        /// <summary>
        /// Tributável a alíquota zero.
        /// </summary>
        [Description("06 - Tributável a alíquota zero")]
        TributavelAliquotaZero = 6,

        #endregion

        #region Isento

        /// <summary>
        /// Isento.
        /// </summary>
        [Description("07 - Isento")]
        Isento = 7,

        #endregion

        #region SemIncidenciaDeContribuicao

        /// <summary>
        /// Sem incidência de contribuição.
        /// </summary>
        [Description("08 - Sem incidência de contribuição")]
        SemIncidenciaDeContribuicao = 8,

        #endregion

        #region SuspensaoDaContribuicao

        /// <summary>
        /// Suspensão da contribuição.
        /// </summary>
        [Description("09 - Suspensão da contribuição")]
        SuspensaoDaContribuicao = 9,

        #endregion

        #region OutrasOperacoesDeSaida

        /// <summary>
        /// Outras operações de saídas.
        /// </summary>
        [Description("49 - Outras operações de saídas")]
        OutrasOperacoesDeSaida = 49,

        #endregion

        #region OCDCExclusivamenteTributadaNoMercadoInterno

        /// <summary>
        /// Operação com Direito a Crédito - Vinculada Exclusivamente a Receita Tributada no Mercado Interno.
        /// </summary>
        [Description("50 - Operação com Direito a Crédito - Vinculada Exclusivamente a Receita Tributada no Mercado Interno")]
        OCDCExclusivamenteTributadaNoMercadoInterno = 50,

        #endregion

        #region OCDCExclusivamentNaoTributadaNoMercadoInterno

        /// <summary>
        /// Operação com Direito a Crédito - Vinculada Exclusivamente a Receita Não-Tributada no Mercado Interno.
        /// </summary>
        [Description("51 - Operação com Direito a Crédito - Vinculada Exclusivamente a Receita Não-Tributada no Mercado Interno")]
        OCDCExclusivamentNaoTributadaNoMercadoInterno = 51,

        #endregion

        #region OCDCExclusivamenteExportacao

        /// <summary>
        /// Operação com Direito a Crédito - Vinculada Exclusivamente a Receita de Exportação.
        /// </summary>
        [Description("52 - Operação com Direito a Crédito - Vinculada Exclusivamente a Receita de Exportação")]
        OCDCExclusivamenteExportacao = 52,

        #endregion

        #region OCDCNaoTributadaNoMercadoInterno

        /// <summary>
        /// Operação com Direito a Crédito - Vinculada a Receitas Tributadas e Não-Tributadas no Mercado Interno.
        /// </summary>
        [Description("53 - Operação com Direito a Crédito - Vinculada a Receitas Tributadas e Não-Tributadas no Mercado Interno")]
        OCDCNaoTributadaNoMercadoInterno = 53,

        #endregion

        #region OCDCTributadaNoMercadoInternoAndExportacao

        /// <summary>
        /// Operação com Direito a Crédito - Vinculada a Receitas Tributadas no Mercado Interno e de Exportação.
        /// </summary>
        [Description("54 - Operação com Direito a Crédito - Vinculada a Receitas Tributadas no Mercado Interno e de Exportação")]
        OCDCTributadaNoMercadoInternoAndExportacao = 54,

        #endregion

        #region OCDCNaoTributadaNoMercadoInternoAndExportacao

        /// <summary>
        /// Operação com Direito a Crédito - Vinculada a Receitas Não Tributadas no Mercado Interno e de Exportação.
        /// </summary>
        [Description("55 - Operação com Direito a Crédito - Vinculada a Receitas Não Tributadas no Mercado Interno e de Exportação")]
        OCDCNaoTributadaNoMercadoInternoAndExportacao = 55,

        #endregion

        #region OCDCTributadaAndNaoTributadaNoMercadoInternoAndExportacao

        /// <summary>
        /// Operação com Direito a Crédito - Vinculada a Receitas Tributadas e Não-Tributadas no Mercado Interno e de Exportação.
        /// </summary>
        [Description("56 - Operação com Direito a Crédito - Vinculada a Receitas Tributadas e Não-Tributadas no Mercado Interno e de Exportação")]
        OCDCTributadaAndNaoTributadaNoMercadoInternoAndExportacao = 56,

        #endregion

        #region CreditoPresumidoExclusivamenteTributadaNoMercadoInterno

        /// <summary>
        /// Crédito Presumido - Operação de Aquisição Vinculada Exclusivamente a Receita Tributada no Mercado Interno.
        /// </summary>
        [Description("60 - Crédito Presumido - Operação de Aquisição Vinculada Exclusivamente a Receita Tributada no Mercado Interno")]
        CreditoPresumidoExclusivamenteTributadaNoMercadoInterno = 60,

        #endregion

        #region CreditoPresumidoExclusivamenteNaoTributadaNoMercadoInterno

        /// <summary>
        /// Crédito Presumido - Operação de Aquisição Vinculada Exclusivamente a Receita Não-Tributada no Mercado Interno.
        /// </summary>
        [Description("61 - Crédito Presumido - Operação de Aquisição Vinculada Exclusivamente a Receita Não-Tributada no Mercado Interno")]
        CreditoPresumidoExclusivamenteNaoTributadaNoMercadoInterno = 61,

        #endregion

        #region CreditoPresumidoExclusivamenteExportacao

        /// <summary>
        /// Crédito Presumido - Operação de Aquisição Vinculada Exclusivamente a Receita de Exportação.
        /// </summary>
        [Description("62 - Crédito Presumido - Operação de Aquisição Vinculada Exclusivamente a Receita de Exportação")]
        CreditoPresumidoExclusivamenteExportacao = 62,

        #endregion

        #region CreditoPresumidoTributadaAndNaoTributadaNoMercadoInterno

        /// <summary>
        /// Crédito Presumido - Operação de Aquisição Vinculada a Receitas Tributadas e Não-Tributadas no Mercado Interno.
        /// </summary>
        [Description("63 - Crédito Presumido - Operação de Aquisição Vinculada a Receitas Tributadas e Não-Tributadas no Mercado Interno")]
        CreditoPresumidoTributadaAndNaoTributadaNoMercadoInterno = 63,

        #endregion

        #region CreditoPresumidoTributadaNoMercadoInternoAndExportacao

        /// <summary>
        /// Crédito Presumido - Operação de Aquisição Vinculada a Receitas Tributadas no Mercado Interno e de Exportação.
        /// </summary>
        [Description("64 - Crédito Presumido - Operação de Aquisição Vinculada a Receitas Tributadas no Mercado Interno e de Exportação")]
        CreditoPresumidoTributadaNoMercadoInternoAndExportacao = 64,

        #endregion

        #region CreditoPresumidoNaoTributadaNoMercadoInternoAndExportacao

        /// <summary>
        /// Crédito Presumido - Operação de Aquisição Vinculada a Receitas Não-Tributadas no Mercado Interno e de Exportação.
        /// </summary>
        [Description("65 - Crédito Presumido - Operação de Aquisição Vinculada a Receitas Não-Tributadas no Mercado Interno e de Exportação")]
        CreditoPresumidoNaoTributadaNoMercadoInternoAndExportacao = 65,

        #endregion

        #region CreditoPresumidoTributadaAndNaoTributadaNoMercadoInternoAndExportacao

        /// <summary>
        /// Crédito Presumido - Operação de Aquisição Vinculada a Receitas Tributadas e Não-Tributadas no Mercado Interno e de Exportação.
        /// </summary>
        [Description("66 - Crédito Presumido - Operação de Aquisição Vinculada a Receitas Tributadas e Não-Tributadas no Mercado Interno e de Exportação")]
        CreditoPresumidoTributadaAndNaoTributadaNoMercadoInternoAndDeExportacao = 66,

        #endregion

        #region CreditoPresumidoOutrasOperacoes

        /// <summary>
        /// Crédito Presumido - Outras Operações.
        /// </summary>
        [Description("67 - Crédito Presumido - Outras Operações")]
        CreditoPresumidoOutrasOperacoes = 67,

        #endregion

        #region AquisicaoSemDireitoACredito

        /// <summary>
        /// Operação de Aquisição sem Direito a Crédito.
        /// </summary>
        [Description("70 - Operação de Aquisição sem Direito a Crédito")]
        AquisicaoSemDireitoACredito = 70,

        #endregion

        #region AquisicaoComIsencao

        /// <summary>
        /// Operação de Aquisição com Isenção.
        /// </summary>
        [Description("71 - Operação de Aquisição com Isenção")]
        AquisicaoComIsencao = 71,

        #endregion

        #region AquisicaoComSuspensao

        /// <summary>
        /// Operação de Aquisição com Suspensão.
        /// </summary>
        [Description("72 - Operação de Aquisição com Suspensão")]
        AquisicaoComSuspensao = 72,

        #endregion

        #region AquisicaoAliquotaZero

        /// <summary>
        /// Operação de Aquisição a Alíquota Zero.
        /// </summary>
        [Description("73 - Operação de Aquisição a Alíquota Zero")]
        AquisicaoAliquotaZero = 73,

        #endregion

        #region AquisicaoSemIncidenciaDaContribuicao

        /// <summary>
        /// Operação de Aquisição sem Incidência da Contribuição.
        /// </summary>
        [Description("74 - Operação de Aquisição sem Incidência da Contribuição")]
        AquisicaoSemIncidenciaDaContribuicao = 74,

        #endregion

        #region AquisicaoPorSubstituicaoTributaria

        /// <summary>
        /// Operação de Aquisição por Substituição Tributária.
        /// </summary>
        [Description("75 - Operação de Aquisição por Substituição Tributária")]
        AquisicaoPorSubstituicaoTributaria = 75,

        #endregion

        #region OutrasOperacoesEntrada

        /// <summary>
        /// Outras Operações de Entrada.
        /// </summary>
        [Description("98 - Outras Operações de Entrada")]
        OutrasOperacoesEntrada = 98,

        #endregion

        #region OutrasOperacoes

        /// <summary>
        /// Outras operações.
        /// </summary>
        [Description("99 - Outras")]
        OutrasOperacoes = 99,

        #endregion
    }
}
