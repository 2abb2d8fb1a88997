using System.ComponentModel;

namespace Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;

public enum PermissaoAcessoFilial {
    // The names callers also use for these values.
    DIRETORIA = Relatorio,
    Acessar = 0,
    Relatorio = 1,
    AcessoAVendasEFinanceiro = Acessar,
    RELATORIOS = Relatorio,
    // The names the Estoque screens use for the same values.
    BLOQUEAR = Relatorio,
    COM_RESTRICAO = Relatorio,
    Verificacao = Relatorio,
    Todas = Relatorio,
    Permissao = Relatorio,
    Filtro = Relatorio,
    Restrito = Relatorio,
    // The names the Gourmet's callers use
    Gourmet = Acessar,
    Acessa = Acessar,
    // The names the Comercial report screens use (the report path of checkFilial).
    Emitir_relatorio_ate_filial = Relatorio,
    Movimento = Relatorio,
    Padrao = Relatorio,
    Consultar = Relatorio,
    Nenhum = Relatorio,
    APENAS_FILIAIS_DEFAULT_FUNCIONARIO = Relatorio

}

/// <summary>
/// The Description holds the theme name applied to the UI. Light is 0, so it is the default.
/// </summary>
public enum ThemeFuncionario {
    [Description("VS2019Light")]
    Light   = 0,
    [Description("VS2019Dark")]
    Dark    = 1,
    [System.ComponentModel.Description("VS2019Light")] Padrao = Light,
    [System.ComponentModel.Description("VS2019Light")] PADRAO = Light,
    [System.ComponentModel.Description("VS2019Light")] None = Light,
    [Description("Seven")]
    Seven   = 2,
    [System.ComponentModel.Description("VS2019Light")] NORMAL = Light
}

/// <summary>
/// The values 0 to 2 pick which employee role is searched for.
/// </summary>
public enum TipoSearchFuncionario {
    UsuarioAbertura = 0,
    Tecnico         = 1,
    Vendedor        = 2,
    USUARIO_ABERTURA = UsuarioAbertura,
    TECNICO = Tecnico,
    VENDEDOR = Vendedor
}
