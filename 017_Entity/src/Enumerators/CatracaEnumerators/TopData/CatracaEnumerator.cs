/*
 * Configuration choices for turnstile hardware: the reader type, how a registration is recorded,
 * the activation mode and the connection type. All four use explicit numbers. Readers run 0 to 9,
 * activation 1 to 8 and connection 1 to 3, so the last two have no member for 0.
 */
using System.ComponentModel;

namespace Entity.Enumerators.CatracaEnumerators.TopData;

/// <summary>
/// Each reader type carries a Portuguese Description. Wiegand = 3 covers both plain Wiegand and
/// Wiegand with facility code, while 6 and 7 split facility code without and with a separator.
/// </summary>
public enum TipoLeitorEnumerator {
    [Description("Código de barras")]
    CodigoDeBarras						= 0,
    [Description("Magnético")]
    Magnetico							= 1,
    [Description("Proximidade AbaTrack2")]
    ProximidadeAbatrack2				= 2,
    [Description("Proximidade Wiegand e Wiegand Facility Code")]
    Wiegand								= 3,
    [Description("Proximidade Smart Card Serial")]
    ProximidadeSmartCardSerial			= 4,
    [Description("Código de barras serial")]
    CodigoBarrasSerial					= 5,
    [Description("Proximidade Wiegand Facility Code SEM separador")]
    WiegandFcSemSeparador				= 6,
    [Description("Proximidade Wiegand Facility Code COM separador")]
    WiegandFcComSeparador				= 7,
    [Description("Leitor único")]
    LEITOR_UNICO						= 8,
    [Description("Não configurado")]
    NOT_CONFIGURED						= 9
}

/// <summary>
/// The numbers jump from 1 to 10, so 2 through 9 have no member and a cast over a continuous range
/// meets unnamed values.
/// </summary>
public enum TipoRegistroEnumerator {
	Desabilitado						= 0,
	FuncaoDeTeclado						= 1,
	SempreComoEntrada					= 10,
	SempreComoSaida						= 11,
	ConformeSentidoDoGiro				= 12
}

public enum TipoAcionamentoEnumerator {
    [Description("Catraca entrada e saída")]
    CatracaEntradaAndSaida				= 1,
    [Description("Catraca entrada")]
    CatracaEntrada						= 2,
    [Description("Catraca saída")]
    CatracaSaida						= 3,
    [Description("Catraca saída liberada")]
    CatracaSaidaLiberada				= 4,
    [Description("Catraca entrada liberada")]
    CatracaEntradaLiberada				= 5,
    [Description("Catraca liberada 2 sentidos")]
    CatracaLiberadaDoisSentidos			= 6,
    [Description("FP TI inviolável")]
    FP_TI_INVIOLAVEL					= 7,
    [Description("Catraca com urna")]
    CatracaComUrna						= 8
}

public enum TipoConexaoCatracaEnumerator {
    [Description("TCP/IP com porta variável")]
    TcpIpComPortaVariavel				= 1,
    [Description("TCP/IP com porta fixa")]
    TcpIpComPortaFixa					= 2,
    [Description("USB")]
    USB									= 3
}
