/*
 * Codes for driving a turnstile controller: the step it is in, the result code of its library
 * functions, what an activation is used for, and how entries and exits are registered. Further
 * enums give the source of an interaction, the side a rotation is released for, the card standard
 * and on-line or off-line mode. The result codes and the registration operation are declared on
 * byte, so their values fit in one byte; the rest are int.
 */
using System.ComponentModel;

namespace Entity.Enumerators.CatracaEnumerators.TopData;

/// <summary>
/// Steps are numbered 0 to 33 with no gaps. The leading zeros are only padding: C# has no octal
/// literals, so 08 and 09 are eight and nine.
/// </summary>
public enum EstadoCatracaTopDataEnumerator {
    Conectar                           = 00,
    ColetarBilhetes                    = 01,
    ConfigurarEntradasOnline           = 02,
    Polling                            = 03,
    LiberarCatraca                     = 04,
    MonitoraGiroCatraca                = 05,
    PingOnline                         = 06,
    Reconectar                         = 07,
    AguardaTempoMensagem               = 08,
    DefinicaoTeclado                   = 09,
    AguardaDefinicaoTeclado            = 10,
    MonitoraUrna                       = 11,
    EnviarConfigMudOnlineOffline       = 12,
    EnviarMsgUrna                      = 13,
    EnviarMsgAcessoNegado              = 14,
    EnviarMsgOfflineCatraca            = 15,
    EnviarMsgOfflineColetor            = 16,
    EnviarMsgPadrao                    = 17,
    EnviarMsgUrnaCheia                 = 18,
    EnviarListaOffline                 = 19,
    EnviarListaSemDigital              = 20,
    EnviarBipCurto                     = 21,
    EnviarConfiguracaoOnline           = 22,
    EnviarDataHora                     = 23,
    ValidarAcesso                      = 24,
    ValidaUrnaCheia                    = 25,
    EnviarConfiguracaoOffline          = 26,
    DesligaRele                        = 27,
    ReceberVersaoBio                   = 28,
    ReceberModeloBio                   = 29,
    ReceberQtdBilhetesOff              = 30,
    ReceberFirmware                    = 31,
    AcionarRele1                       = 32,
    AcionarRele2                       = 33
}
/// <summary>
/// Result codes: 0 means success, and every other value is an error whose Portuguese Description
/// explains it.
/// </summary>
public enum RetornoGeralFuncoesCatracaEnumerator : byte {
    [Description("Função executada com sucesso")]
    ExecutadoComSucesso               = 0,
    [Description("Erro ao enviar/receber os dados")]
    ErroEnviarOuReceberDados          = 1,
    [Description("A porta de comunicação não foi aberta")]
    ComunicacaoNaoFoiAberta           = 2,
    [Description("A porta de comunicação já está aberta")]
    ComunicacaoJaFoiAberta            = 3,
    [Description("A dll Inner2K.dll não foi encontrada")]
    DllInner2kNaoEncontrada           = 4,
    [Description("A dll InnerTCP.dll não foi encontrada")]
    DllInterTcpNaoEncontrada          = 5,
    [Description("A dll InnerTCPLib.dll não foi encontrada (substituída a partir 3.0.1)")]
    DllInterTcpLibNaoEncontrada       = 6,
    [Description("Função não suportada pelo tipo de conexão escolhido")]
    ConexaoNaoSuportaFuncao           = 7,
    [Description("Erro GPF dentro da dll, ocorreu uma exceção dentro da dll")]
    ErroGpf                           = 8,
    [Description("Tipo de conexão inválida")]
    TipoConexaoInvalida               = 9,
    [Description("A dll InnerPendrive.dll não foi encontrada")]
    DllInnerPendriveNaoEncontrada     = 10,
    [Description("A dll Inner.dll não foi encontrada")]
    DllInnerNaoEncontrada             = 10,
    /// <summary>
    /// 0b10000000 is 128, the top bit of the byte, well apart from the small codes above.
    /// </summary>
    [Description("Número do master inválido.")]
    CodigoMasterInvalido              = 0b10000000
}
/// <summary>
/// Values 0 to 9, where 0 means the function is not used.
/// </summary>
public enum FuncaoAcionamentoCatracaTopDataEnumerator {
    NaoUtilizado                      = 0,
    AcionaRegistroEntradaOuSaida      = 1,
    AcionaRegistroEntrada             = 2,
    AcionaRegistroSaida               = 3,
    ConectadoSirene                   = 4,
    RevistaUsuarios                   = 5,
    CatracaSaidaLiberada              = 6,
    CatracaEntradaLiberada            = 7,
    CatracaLiberadaDoisSentidos       = 8,
    CatracaLiberadaDoisSentidosMarcacaoRegistro = 9
}
/// <summary>
/// 0 turns registration off, 1 and 2 allow only one direction, 3 allows both, and 4 allows both
/// with the directions swapped.
/// </summary>
public enum OperacaoRegistroCatracaTopDataEnumerator : byte {
    Desativado                        = 0,
    SomenteEntrada                    = 1,
    SomenteSaida                      = 2,
    EntradaAndSaida                   = 3,
    EntradaAndSaidaInvertidas         = 4
}
/// <summary>
/// Starts at 1, so 0 has no name.
/// </summary>
public enum OrigemInteracaoCatracaTopDataEnumerator {
    Teclado                           = 1,
    LeitorUm                          = 2,
    LeitorDois                        = 3,
    SensorCatraca                     = 4,
    FimTempoAcionamento               = 5,
    GiroCatraca                       = 6,
    Urna                              = 7
}
/// <summary>
/// None = 0 releases neither side; entry and exit each have a normal and an inverted variant.
/// </summary>
public enum LadoLiberacaoGiroCatracaTopDataEnumerator {
    None                              = 0,
    LiberaEntrada                     = 1,
    LiberaEntradaInvertida            = 2,
    LiberaSaida                       = 3,
    LiberaSaidaInvertida              = 4
}
public enum PadraoCartaoTopDataEnumerator {
    TopData                           = 0,
    Livre                             = 1
}
public enum ModoComunicacaoCatracaTopDataEnumerator {
    Offline                           = 0,
    Online                            = 1
}
