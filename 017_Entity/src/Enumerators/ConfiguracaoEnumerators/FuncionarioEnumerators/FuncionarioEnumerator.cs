using System.ComponentModel;

namespace Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;

public enum PermissaoAcessoFilial {
    // The names callers also use for these values.
    DIRETORIA = Relatorio,
    Acessar = 0,
    Relatorio = 1,
    AcessoAVendasEFinanceiro = Acessar,
    // The names the Gourmet's callers use
    Gourmet = 900
}

/// <summary>
/// The Description holds the theme name applied to the UI. Light is 0, so it is the default.
/// </summary>
public enum ThemeFuncionario {
    [Description("VS2019Light")]
    Light   = 0,
    [Description("VS2019Dark")]
    Dark    = 1
}

/// <summary>
/// The values 0 to 2 pick which employee role is searched for.
/// </summary>
public enum TipoSearchFuncionario {
    UsuarioAbertura = 0,
    Tecnico         = 1,
    Vendedor        = 2
}
