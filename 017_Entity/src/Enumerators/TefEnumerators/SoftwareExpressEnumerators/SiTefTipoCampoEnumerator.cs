namespace Entity.Enumerators.TefEnumerators.SoftwareExpressEnumerators
{
    /// <summary>
    /// Each value is a numeric field code, not an ordinal. The gaps are deliberate, so members must
    /// keep these exact numbers and a new code needs its own explicit value.
    /// </summary>
    public enum SiTefTipoCampoEnumerator
    {
        /// <summary>
        /// Zero is also default(SiTefTipoCampoEnumerator), so an unassigned field reads as
        /// FimColetaDados.
        /// </summary>
        FimColetaDados = 0,
        ModalidadePagemento = 100,
        DataHoraTransacao = 105,
        TipoBandeiraCarteiraDigital = 106,
        NomeInstituicaoCarteiraDigital = 107,
        TextoRealModalidadeCancelamento = 111,
        PrimeiraViaCliente = 121,
        SegundaViaEstabelecimento = 122,
        TipoComprovante = 123,
        InformaValorTroco = 130,
        InstituicaoAutorizadora = 131,        
        TipoBandeiraCartao = 132,
        NsuSitef = 133,
        NsuHostAutorizador = 134,
        CodigoAutorizacaoTransacaoCredito = 135,
        DataPrimeiraParcela = 140,
        NomeInstituicao = 156,
        RedeAutorizadora = 158,
        CodigoSupervisor = 500,
        InformarTaxaDeServico = 504,
        InformarParcela = 505,
        DataPreDatado = 506,
        PrimeiraParcelaAVista = 507,
        InformarNumeroCartao = 512,
        DataTransacaoCancelar = 515,
        DocumentoCancelar = 516,
        TipoPagamentoCarteiraDigital = 545,
        TipoVoucherCarteiraDigital = 546,
        NumeroCartao = 2021,
        DataVencimentoCartao = 2022,
        NomeTitularCartao = 2023,
        CodigoHexadecimalMensagemExibicao = 2967,
        TamanhoMinimoLeituraCampoAberto = 2968,
        TamanhoMaximoLeituraCampoAberto = 2969,
        LeituraCampoAberto = 2971,
    }
}
