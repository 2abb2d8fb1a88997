/*
 * Gives each of 93 kinds of record a fixed number, 1 to 93 with no gaps or repeats, plus None at
 * 0, and pairs each with a Description string. Every number is written out, so adding a member
 * means taking the next free number and leaves the others as they are. The member name and its
 * Description often differ, so code that needs the text has to read the attribute rather than call
 * ToString.
 */
using System.ComponentModel;

namespace Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

public enum TabelaSyncGalnoVia {
    /// <summary>
    /// None is 0, so it is also the default value of the enum.
    /// </summary>
    [Description("")]
    None = 0,
    [Description("Filial")]
    Filial = 1,
    [Description("Funcionario")]
    Funcionario = 2,
    [Description("UnidadeMedida")]
    UnidadeMedida = 3,
    [Description("Cest")]
    Cest = 4,
    [Description("TabelaPreco")]
    TabelaPreco = 5,
    [Description("ProdutoPreco")]
    ProdutoPreco = 6,
    [Description("Produto")]
    Produto = 7,
    /// <summary>
    /// Here the Description differs from the member name: EstoqueAtual = 8 carries Estoque_Atual,
    /// with an underscore. MovimentoProduto, ProdutoComissao, CargaTributaria and several others
    /// differ in the same way.
    /// </summary>
    [Description("Estoque_Atual")]
    EstoqueAtual = 8,
    [Description("ClasseImposto")]
    ClasseImposto = 9,
    [Description("Configuracao")]
    Configuracao = 10,
    /// <summary>
    /// Cliente = 11 carries Cli_For, which shares nothing with the member name, so ToString gives
    /// Cliente while the attribute gives Cli_For.
    /// </summary>
    [Description("Cli_For")]
    Cliente = 11,
    /// <summary>
    /// Plural text for a singular member: Cidade carries Cidades, and so do Classe, Subclasse,
    /// Familia and Caixa below.
    /// </summary>
    [Description("Cidades")]
    Cidade = 12,
    [Description("Pais")]
    Pais = 13,
    [Description("ClasseImpostoOperacao")]
    ClasseImpostoOperacao = 14,
    [Description("ClasseImpostoOperacaoUf")]
    ClasseImpostoOperacaoUf = 15,
    [Description("Operacao")]
    Operacao = 16,
    [Description("Cfop")]
    Cfop = 17,
    [Description("Movimento")]
    Movimento = 18,
    [Description("Movimento_Produto")]
    MovimentoProduto = 19,   
    [Description("Produto_Comissao")]
    ProdutoComissao = 20,
    [Description("ProdutoPromocao")]
    ProdutoPromocao = 21,
    [Description("Carga_Tributaria")]
    CargaTributaria = 22,
    [Description("Classes")]
    Classe = 23,
    [Description("Subclasses")]
    Subclasse = 24,
    [Description("Familias")]
    Familia = 25,
    [Description("Grupo")]
    Grupo = 26,
    [Description("AdministradoraCartao")]
    AdministradoraCartao = 27,
    [Description("FormaPagamento")]
    FormaPagamento = 28,
    [Description("FormaPagamentoParcela")]
    FormaPagamentoParcela = 29,
    [Description("ContaBancaria")]
    ContaBancaria = 30,
    [Description("ContaBancariaCarteira")]
    ContaBancariaCarteira = 31,
    [Description("Banco")]
    Banco = 32,
    [Description("Movimento_Financeiro")]
    MovimentoFinanceiro = 33,
    [Description("Caixas")]
    Caixa = 34,
    [Description("Financeiro_Caixa")]
    FinanceiroCaixa = 35,
    [Description("Financeiro_Caixa_Mov")]
    FinanceiroCaixaMov = 36,
    [Description("Financeiro_Caixa_Link")]
    FinanceiroCaixaLink = 37,
    [Description("Financeiro_Conta")]
    FinanceiroConta = 38,
    [Description("ContaBancariaMov")]
    ContaBancariaMov = 39,
    [Description("Movimento_NFe")]
    MovimentoNfe = 40,
    [Description("NFe_WebServices")]
    NfeWebService = 41,
    [Description("ProdutoComposicao")]
    ProdutoComposicao = 42,
    [Description("ProdutoInsumo")]
    ProdutoInsumo = 43,
    [Description("Permissao")]
    Permissao = 44,
    [Description("PermissaoGrupo")]
    PermissaoGrupo = 45,
    [Description("ServidorEmail")]
    ServidorEmail = 46,
    [Description("Marca")]
    Marca = 47,
    [Description("ResumoVendas")]
    ResumoVendas = 48,
    [Description("BandeiraCartao")]
    BandeiraCartao = 49,
    [Description("PlanoConta1")]
    PlanoConta1 = 50,
    [Description("PlanoConta2")]
    PlanoConta2 = 51,
    [Description("PlanoConta3")]
    PlanoConta3 = 52,
    [Description("AdministradoraCartaoParcela")]
    AdministradoraCartaoParcela = 53,
    [Description("CentroCusto")]
    CentroCusto = 54,
    /// <summary>
    /// The member is spelled ClassificacaoMercadologia but its Description is
    /// ClassificacaoMercadologica, so a search by one spelling does not find the other.
    /// </summary>
    [Description("ClassificacaoMercadologica")]
    ClassificacaoMercadologia = 55,
    [Description("MovimentoMesa")]
    MovimentoMesa = 56,
    [Description("Setor")]
    Setor = 57,
    [Description("Keys")]
    Keys = 58,
    [Description("Partner")]
    Partner = 59,
    /// <summary>
    /// The Description is upper case (NCM) while the member is Ncm, so a case-sensitive comparison
    /// of name and text fails.
    /// </summary>
    [Description("NCM")]
    Ncm = 60,
    [Description("MovimentoDocumentoReferenciado")]
    MovimentoDocumentoReferenciado = 61,
    /// <summary>
    /// The Description has an accented letter (Veículo) and the member Veiculo has none, so a plain
    /// comparison of the two fails.
    /// </summary>
    [Description("Veículo")]
    Veiculo = 62,
    [Description("AreaImpressao")]
    AreaImpressao = 63,
    [Description("Mesa")]
    Mesa = 64,
    [Description("IcmsUfs")]
    IcmsUfs = 65,
    [Description("FavoritoProduto")]
    FavoritoProduto = 66,
    [Description("OsTipo")]
    OsTipo = 67,
    [Description("OsSituacao")]
    OsSituacao = 68,
    [Description("MovimentoOs")]
    MovimentoOs = 69,
    [Description("Adicional")]
    Adicional = 70,
    [Description("AreaEntrega")]
    AreaEntrega = 71,
    [Description("ResumoFinanceiro")]
    ResumoFinanceiro = 72,
    [Description("ProdutoFornecedores")]
    ProdutoFornecedores = 73,
    [Description("ManifestoDestinatario")]
    ManifestoDestinatario = 74,
    [Description("MovimentoNfeEvento")]
    MovimentoNfeEvento = 75,
    [Description("Cst")]
    Cst = 76,
    [Description("PermissaoGrupoFilial")]
    PermissaoGrupoFilial = 77,
    [Description("Transferencia")]
    Transferencia = 78,
    [Description("TransferenciaProduto")]
    TransferenciaProduto = 79,
    [Description("RelVendasProdutos")]
    RelVendasProdutos = 80,
    [Description("Foto")]
    Foto = 81,
    [Description("FilialFoto")]
    FilialFoto = 82,
    [Description("Cor")]
    Cor = 83,
    [Description("Tamanho")]
    Tamanho = 84,
    [Description("ProdutoGrade")]
    ProdutoGrade = 85,
    [Description("Feriado")]
    Feriado = 86,
    [Description("FinanceiroContaContrato")]
    FinanceiroContaContrato = 87,
    [Description("RelComissaoResumoPorVendedor")]
    RelComissaoResumoPorVendedor = 88,
    [Description("RelVendasPorRecebimento")]
    RelVendasPorRecebimento = 89,
    [Description("RelVendasPorCliente")]
    RelVendasPorCliente = 90,
    [Description("Producao")]
    Producao = 91,
    [Description("ProducaoProduto")]
    ProducaoProduto = 92,
    /// <summary>
    /// This is the highest member, 93, so the next new member would take 94 to keep the numbers
    /// without gaps.
    /// </summary>
    [Description("ManifestoDestinatarioEvento")]
    ManifestoDestinatarioEvento = 93,
}
