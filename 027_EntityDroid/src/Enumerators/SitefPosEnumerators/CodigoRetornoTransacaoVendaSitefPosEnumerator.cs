/*
 * Return codes of a card sale transaction, each with Portuguese text in its Description for
 * display.
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators.SitefPosEnumerators
{
    public enum CodigoRetornoTransacaoVendaSitefPosEnumerator
    {
        [Description("Erro interno do módulo")]
        ErroInterno = -100,
        [Description("Transação não segura")]
        ErroTransacaoNaoSegura = -50,
        [Description("Problema na execução no pinpad")]
        ErroProblemaNoPinpad = -43,
        [Description("Dados inválidos")]
        ErroDadosInvalidos = -41,
        [Description("Transação negada pelo servidor SiTef")]
        TransacaoNegada = -40,
        [Description("Erro de leitura/escrita ao arquivo.")]
        ErroAcessoArquivo = -30,
        [Description("Erro no Correspondente Bancário")]
        ErroCorrespondenteBancario = -25,
        [Description("Parâmetro inválido passado para a função")]
        ErroParametroInvalido = -20,
        [Description("Operação cancelada pela automação comercial")]
        OperacaoCancelada = -15,
        [Description("Documento fiscal não encontrado")]
        ErroDocumentoFiscalNaoEncontrado = -13,
        [Description("Erro na execução da rotina iterativa")]
        ErroExecucaoFuncaoIterativa = -12,
        [Description("Algum parâmetro obrigatório não informado")]
        ErroParametroObrigatorioNaoInformado = -10,
        [Description("Função iterativa não foi chamada")]
        ErroFuncaoIterativaNaoChamada = -9,
        [Description("Operação cancelada pelo usuário (no pinpad)")]
        OperacaoCanceladaPeloUsuario = -6,
        [Description("Sem comunicação com o SiTef")]
        ErroComunicacaoComSitef = -5,
        [Description("Falta de memória no PDV")]
        ErroPdvSemMemoria = -4,
        [Description("Função ou modalidade é inválido")]
        ErroModalidadeNaoInformado = -3,
        [Description("Operação cancelada pelo operador")]
        OperacaoCanceladaPeloOperador = -2,
        [Description("Rotina de configuração não realizada")]
        ErroConfiguracaoNaoRealizada = -1,
        /// <summary>
        /// Only 0 means success; every negative member is a transaction error, cancellation or
        /// communication fault, and every positive member reports a setup or environment problem
        /// such as address, store code, terminal code, memory, permissions or library path. Values
        /// 4 and 5 have no member, so casting them gives a value that is not defined in the enum,
        /// and the same holds for any number outside the listed set.
        /// </summary>
        [Description("Sucesso na execução da função")]
        Sucesso = 0, 
        [Description("Endereço IP inválido")]
        EnderecaoIpInvalido = 1, 
        [Description("Código da loja inválido")]
        CodigoLojaInvalido = 2,
        [Description("Código de terminal inválido")]
        CodigoTerminalInvalido = 3, 
        [Description("Erro na inicialização do Tcp/Ip")]
        ErroInicializacao = 6, 
        [Description("Falta de memória")]
        FaltaDeMemoria = 7, 
        [Description("CliSiTef não encontrado")]
        ErroComCliSitef = 8, 
        [Description("Configuração de servidores SiTef foi excedida")]
        ConfiguracaoExcedidaNoServidor = 9, 
        [Description("Sem permissão para escrita na pasta CliSiTef")]
        FaltaDePermissaoParaEscrita = 10, 
        [Description("Dados inválidos passados pela automação")]
        EnvioDeDadosInvalidos = 11, 
        [Description("Modo seguro não ativo")]
        ModoSeguroNaoAtivo = 12,
        [Description("Caminho das bibliotecas muito grande)")]
        ErroCaminhoBiblioteca = 13
    }
}
