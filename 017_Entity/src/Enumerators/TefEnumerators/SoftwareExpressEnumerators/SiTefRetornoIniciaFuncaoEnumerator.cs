/*
 * Return codes of the function-start and continue calls, kept in one enum. Negatives from -100 to
 * -1 are errors, 0 is success, 1 to 13 repeat the configuration errors, 10000 means the
 * interactive exchange goes on, and 50001 reports a missing pinpad. Each Description holds the
 * message for its code.
 */
using System.ComponentModel;

namespace Entity.Enumerators.TefEnumerators.SoftwareExpressEnumerators
{
    public enum SiTefRetornoIniciaFuncaoEnumerator
    {
        // The names callers also use for these values.
        [Description("Não ocorreu erro")]
        ParametrizacaoCorreta = ConfiguradoComSucesso,
        /// <summary>
        /// ParametrizacaoCorreta and TransacaoAutorizadaOuOperacaoRealizadaComSucesso both equal
        /// ConfiguradoComSucesso (0), so success reads the same whether it answered a configuration
        /// or a transaction.
        /// </summary>
        [Description("Não ocorreu erro")]
        TransacaoAutorizadaOuOperacaoRealizadaComSucesso = ConfiguradoComSucesso,
        /// <summary>
        /// SiTefProximoComando equals ContinuaExecucao (10000) and carries an empty Description, so
        /// this value has no message to show.
        /// </summary>
        [Description("")]
        SiTefProximoComando = ContinuaExecucao,
        /// <summary>
        /// PinpadDesconectado is the second name of 50001.
        /// </summary>
        [Description("PinPad não encontrado")]
        PinpadDesconectado = PinpadNaoEncontrado,
        /// <summary>
        /// Negative codes are declared from the most negative upward. The list skips values, for
        /// example -11, so such a code cast here has no name.
        /// </summary>
        [Description("Erro interno do módulo.")]
        ErroInternoDoModulo = -100,
        [Description("Transação não segura.")]
        TransacaoNaoSegura = -50,
        [Description("Problema na execução de alguma das rotinas no pinpad.")]
        ErroExecucaoNoPinPad = -43,
        /// <summary>
        /// -42 and -7 are both marked reserved, under the names Reservado2 and Reservado.
        /// </summary>
        [Description("Reservado.")]
        Reservado2 = -42,
        [Description("Dados inválidos.")]
        DadosInvalidos = -41,
        [Description("Transação negada pelo servidor SiTef.")]
        TransacaoNegadaPeloSitef = -40,
        [Description("Erro de acesso ao arquivo. Certifique-se que o usuário que roda a aplicação tem direitos de leitura/escrita.")]
        ErroAcessoArquivo = -30,
        [Description("Erro no Correspondente Bancário: Deve realizar sangria.")]
        ErroCorrespondenteBancario = -25,
        [Description("Utilizada uma palavra proibida, por exemplo SENHA, para coletar dados em aberto no pinpad.")]
        PalavraProibidaParaColetarDados = -21,
        [Description("Parâmetro inválido passado para a função.")]
        ParametroInvalido = -20,
        [Description("Operação cancelada pela automação comercial.")]
        OperacaoCanceladaPelaAutomacao = -15,
        [Description("Documento fiscal não encontrado nos registros da CliSiTef. Retornado em funções de consulta tais como ObtemQuantidadeTransaçõesPendentes.")]
        DocumentoNaoEncontradoNoCliSiTef = -13,
        [Description("Erro na execução da rotina iterativa. Provavelmente o processo iterativo anterior não foi executado até o final (enquanto o retorno for igual a 10000).")]
        ErroExecucaoRotinaIterativa = -12,
        [Description("Algum parâmetro obrigatório não foi passado pela automação comercial.")]
        ParametroObrigatorioNaoInformado = -10,
        [Description("A automação chamou a rotina ContinuaFuncaoSiTefInterativo sem antes iniciar uma função iterativa.")]
        NaoChamadaFuncaoIterativa = -9,
        [Description("A CliSiTef não possui a implementação da função necessária, provavelmente está desatualizada (a CliSiTefI é mais recente).")]
        CliSiTefDesatualizada = -8,
        [Description("Reservado")]
        Reservado = -7,
        [Description("Operação cancelada pelo usuário (no pinpad).")]
        OperacaoCanceladaPeloUsuario = -6,
        [Description("Sem comunicação com o SiTef.")]
        SemComunicacaoComSitef = -5,
        [Description("Falta de memória no PDV.")]
        PdvSemMemoria = -4,
        [Description("O parâmetro função/modalidade é inexistente/inválido.")]
        ParametroInexistente = -3,
        [Description("Operação cancelada pelo operador.")]
        OperacaoCanceladaPeloOperador = -2,
        [Description("Módulo não inicializado. O PDV tentou chamar alguma rotina sem antes executar a função configura.")]
        ModuloNaoInicializado = -1,
        /// <summary>
        /// 0 is both success and the default value of the enum.
        /// </summary>
        [Description("Não ocorreu erro")]
        ConfiguradoComSucesso = 0,
        /// <summary>
        /// Codes 1 to 13 have the same numbers as in SiTefRetornoConfiguracaoEnumerator, with
        /// slightly different names and message text, so a cast between the two keeps the meaning
        /// but not the Description string.
        /// </summary>
        [Description("Endereço IP inválido ou não resolvido")]
        IpInvalido = 1,
        [Description("Código da loja inválido")]
        CodigoLojaInvalido = 2,
        [Description("Código de terminal inválido")]
        CodigoTerminalInvalido = 3,
        [Description("Erro na inicialização do Tcp/Ip")]
        ErroInicializacaoTcpIp = 6,
        [Description("Falta de memória")]
        FaltaMemoria = 7,
        [Description("Não encontrou a CliSiTef ou ela está com problemas")]
        NaoEncontrouCliSitef = 8,
        [Description("Configuração de servidores SiTef foi excedida")]
        ConfiguracaoServidoresSiTefExcedida = 9,
        [Description("Erro de acesso na pasta CliSiTef(possível falta de permissão para escrita)")]
        ErroAcessoPastaCliSiTef = 10,
        [Description("Dados inválidos passados pela automação")]
        DadosInvalidosAutomacao = 11,
        [Description("Modo seguro não ativo(possível falta de configuração no servidor SiTef do arquivo.cha)")]
        ModoSeguroInativo = 12,
        [Description("Caminho DLL inválido(o caminho completo das bibliotecas está muito grande)")]
        CaminhoDllInvalido = 13,
        /// <summary>
        /// 50001 and 10000 lie far above the configuration codes, so a range test for 1 to 13
        /// leaves them out.
        /// </summary>
        [Description("PinPad não encontrado")]
        PinpadNaoEncontrado = 50001,
        /// <summary>
        /// ContinuaExecucao is not an error: the message under -12 names 10000 as the code returned
        /// while the exchange is still running.
        /// </summary>
        [Description("")]
        ContinuaExecucao = 10000
    }
}
