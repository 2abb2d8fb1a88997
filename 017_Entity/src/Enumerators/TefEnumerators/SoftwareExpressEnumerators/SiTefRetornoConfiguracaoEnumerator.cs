/*
 * Configuration error codes, each Description carrying the message to show. Codes 4 and 5 have no
 * member, so a cast of either is not defined and ToString prints the bare number. The same numbers
 * 0 to 3 and 6 to 13 reappear in SiTefRetornoIniciaFuncaoEnumerator with matching meanings.
 */
using System.ComponentModel;

namespace Entity.Enumerators.TefEnumerators.SoftwareExpressEnumerators
{
    /// <summary>
    /// Obtem os retornos dos erros de configuração do Sitef
    /// </summary>
    public enum SiTefRetornoConfiguracaoEnumerator
    {
        /// <summary>
        /// Zero, the default, is the only success value.
        /// </summary>
        [Description("Não ocorreu erro")]
        ConfiguraComSucesso = 0,
        [Description("Endereço IP inválido ou não resolvido")]
        EnderecoIpInvalido = 1,
        [Description("Código da loja inválido")]
        CodigoLojaInvalido = 2,
        [Description("Código de terminal inválido")]
        CodigoTerminalInvalido = 3,
        [Description("Erro na inicialização do Tcp/Ip")]
        ErroInicializacaoTcpIp = 6,
        [Description("Falta de memória")]
        FaltaDeMemória = 7,
        [Description("Não encontrou a CliSiTef ou ela está com problemas")]
        CliSiTefNaoEncontrado = 8,
        [Description("Configuração de servidores SiTef foi excedida")]
        ConfiguracaoExcedida = 9,
        [Description("Erro de acesso na pasta CliSiTef (possível falta de permissão para escrita")]
        ErroDeAcesso = 10,
        [Description("Dados inválidos passados pela automação")]
        DadosInvalidos = 11,
        [Description("Modo seguro não ativo (possível falta de configuração no servidor SiTef do arquivo .cha).")]
        AusenciaDeConfiguracaoNoServidor = 12,
        /// <summary>
        /// This is the highest member, so any larger configuration code is undefined here.
        /// </summary>
        [Description("Caminho DLL inválido (o caminho completo das bibliotecas está muito grande)")]
        CaminhoDLLInvalido = 13
    }
}
