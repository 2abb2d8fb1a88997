/*
 * Fills a long list of MovimentoCoreDR members, a DataRecord over Entity.Movimento, from an open
 * SqlDataReader. buildIndex overrides the base record's hook and makes one
 * SqlFunction.getIndex<int> call per member. Each call gets a lambda naming that member, plus the
 * reader and the optional alias, and the returned value is stored back into that same member. The
 * calls run strictly in the listed order and share only the reader and alias arguments. Other
 * parts of this partial class declare the members, so a member declared there gets a value here
 * only if a matching line is added.
 */
using System.Data.SqlClient;
using System.Linq.Expressions;
using Entity;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;

namespace DALCore.DataRecords
{
    public partial class MovimentoCoreDR : DataRecord<Entity.Movimento>
    {
        /// <summary>
        /// Overrides the base DataRecord hook, so callers holding the base type still reach this
        /// version. The alias defaults to null and is passed unchanged to each call, so with no
        /// alias every lookup receives null as its alias argument. dr is not checked here and goes
        /// straight to getIndex. Every assignment is unconditional, so calling this twice on the
        /// same instance overwrites all listed members with the second call's results instead of
        /// merging them.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Each line follows one pattern: the lambda reads the member on the left, and the
            // call's result is written back into that member. The member is named in code rather
            // than as a string, so renaming the property also renames it inside the lambda. When
            // copying a line, though, the target and the lambda must both be changed, or one
            // member's result lands in another member. The type argument is int on every line,
            // whatever the member's name suggests.
            this.Ide = SqlFunction.getIndex<int>(() => this.Ide, dr, alias);
            // Filial__Codigo and the other __Codigo members each get their own lookup. Nothing in
            // this method derives them from a matching __Ide member, or the reverse.
            this.Filial__Codigo = SqlFunction.getIndex<int>(() => this.Filial__Codigo, dr, alias);
            this.Sequencia = SqlFunction.getIndex<int>(() => this.Sequencia, dr, alias);
            this.Tipo = SqlFunction.getIndex<int>(() => this.Tipo, dr, alias);
            this.Operacao__Codigo = SqlFunction.getIndex<int>(() => this.Operacao__Codigo, dr, alias);
            this.Tipo_Operacao = SqlFunction.getIndex<int>(() => this.Tipo_Operacao, dr, alias);
            // Suppose getIndex throws at this call. Then the six members above (Ide through
            // Tipo_Operacao) already hold new results, while Data and every later member keep
            // their earlier values. The exception leaves the method before their assignments run.
            // Data also uses getIndex<int> like every other line, since no line picks its own type
            // argument.
            this.Data = SqlFunction.getIndex<int>(() => this.Data, dr, alias);
            this.Cli_For__Codigo = SqlFunction.getIndex<int>(() => this.Cli_For__Codigo, dr, alias);
            this.Cli_For__Ide = SqlFunction.getIndex<int>(() => this.Cli_For__Ide, dr, alias);
            this.Vendedor__Codigo = SqlFunction.getIndex<int>(() => this.Vendedor__Codigo, dr, alias);
            this.Vendedor__Ide = SqlFunction.getIndex<int>(() => this.Vendedor__Ide, dr, alias);
            this.Nota_Entrada = SqlFunction.getIndex<int>(() => this.Nota_Entrada, dr, alias);
            this.Nota_Entrada_Emissao = SqlFunction.getIndex<int>(() => this.Nota_Entrada_Emissao, dr, alias);
            this.Nota_Entrada_Serie = SqlFunction.getIndex<int>(() => this.Nota_Entrada_Serie, dr, alias);
            this.Nota_Entrada_Modelo = SqlFunction.getIndex<int>(() => this.Nota_Entrada_Modelo, dr, alias);
            this.Nota_Entrada_Chave_Acesso = SqlFunction.getIndex<int>(() => this.Nota_Entrada_Chave_Acesso, dr, alias);
            this.Observacao = SqlFunction.getIndex<int>(() => this.Observacao, dr, alias);
            this.Ref_Interna = SqlFunction.getIndex<int>(() => this.Ref_Interna, dr, alias);
            this.Tabela_Preco = SqlFunction.getIndex<int>(() => this.Tabela_Preco, dr, alias);
            this.Data_Alteracao = SqlFunction.getIndex<int>(() => this.Data_Alteracao, dr, alias);
            this.Total_Produtos = SqlFunction.getIndex<int>(() => this.Total_Produtos, dr, alias);
            this.Total_Desconto = SqlFunction.getIndex<int>(() => this.Total_Desconto, dr, alias);
            this.Total_Final = SqlFunction.getIndex<int>(() => this.Total_Final, dr, alias);
            this.Base_ICMS = SqlFunction.getIndex<int>(() => this.Base_ICMS, dr, alias);
            this.Valor_ICMS = SqlFunction.getIndex<int>(() => this.Valor_ICMS, dr, alias);
            this.Base_ICMS_ST = SqlFunction.getIndex<int>(() => this.Base_ICMS_ST, dr, alias);
            this.Valor_ICMS_ST = SqlFunction.getIndex<int>(() => this.Valor_ICMS_ST, dr, alias);
            this.Valor_PIS = SqlFunction.getIndex<int>(() => this.Valor_PIS, dr, alias);
            this.Valor_COFINS = SqlFunction.getIndex<int>(() => this.Valor_COFINS, dr, alias);
            this.Valor_Aprox_Trib = SqlFunction.getIndex<int>(() => this.Valor_Aprox_Trib, dr, alias);
            this.Frete_Tipo = SqlFunction.getIndex<int>(() => this.Frete_Tipo, dr, alias);
            // Efetivado and its _Data, _Por and _Por__Ide companions each get a separate call. The
            // method makes no check that these results agree with one another, and the same holds
            // for the Desefetivado group below.
            this.Efetivado = SqlFunction.getIndex<int>(() => this.Efetivado, dr, alias);
            this.Efetivado_Data = SqlFunction.getIndex<int>(() => this.Efetivado_Data, dr, alias);
            this.Efetivado_Por = SqlFunction.getIndex<int>(() => this.Efetivado_Por, dr, alias);
            this.Efetivado_Por__Ide = SqlFunction.getIndex<int>(() => this.Efetivado_Por__Ide, dr, alias);
            this.Desefetivado = SqlFunction.getIndex<int>(() => this.Desefetivado, dr, alias);
            this.Desefetivado_Data = SqlFunction.getIndex<int>(() => this.Desefetivado_Data, dr, alias);
            this.Desefetivado_Por = SqlFunction.getIndex<int>(() => this.Desefetivado_Por, dr, alias);
            this.Desefetivado_Por__Ide = SqlFunction.getIndex<int>(() => this.Desefetivado_Por__Ide, dr, alias);
            // NFe_Identificador, NFCe_Identificador and MDFeIdentificador use different underscore
            // styles. The lambda must name each property exactly as declared, or the line will not
            // compile.
            this.NFe_Identificador = SqlFunction.getIndex<int>(() => this.NFe_Identificador, dr, alias);
            this.NFCe_Identificador = SqlFunction.getIndex<int>(() => this.NFCe_Identificador, dr, alias);
            this.MDFeIdentificador = SqlFunction.getIndex<int>(() => this.MDFeIdentificador, dr, alias);
            this.CidadeFimMDFe = SqlFunction.getIndex<int>(() => this.CidadeFimMDFe, dr, alias);
            this.Caixa__Codigo = SqlFunction.getIndex<int>(() => this.Caixa__Codigo, dr, alias);
            // The Transp_ block has no conditions, like the rest of the method. All of its members
            // are assigned even when earlier transport members come back with whatever getIndex
            // returns for a lookup it cannot match.
            this.Valor_Frete = SqlFunction.getIndex<int>(() => this.Valor_Frete, dr, alias);
            this.Transportadora_ID = SqlFunction.getIndex<int>(() => this.Transportadora_ID, dr, alias);
            this.Transp_Por = SqlFunction.getIndex<int>(() => this.Transp_Por, dr, alias);
            this.Transp_Fisica_Juridica = SqlFunction.getIndex<int>(() => this.Transp_Fisica_Juridica, dr, alias);
            this.Transp_CNPJ = SqlFunction.getIndex<int>(() => this.Transp_CNPJ, dr, alias);
            this.Transp_Nome = SqlFunction.getIndex<int>(() => this.Transp_Nome, dr, alias);
            this.Transp_Tipo_IE = SqlFunction.getIndex<int>(() => this.Transp_Tipo_IE, dr, alias);
            this.Transp_IE = SqlFunction.getIndex<int>(() => this.Transp_IE, dr, alias);
            this.Transp_Endereco = SqlFunction.getIndex<int>(() => this.Transp_Endereco, dr, alias);
            this.Transp_Numero = SqlFunction.getIndex<int>(() => this.Transp_Numero, dr, alias);
            this.Transp_Complemento = SqlFunction.getIndex<int>(() => this.Transp_Complemento, dr, alias);
            this.Transp_Bairro = SqlFunction.getIndex<int>(() => this.Transp_Bairro, dr, alias);
            this.Transp_Cidade = SqlFunction.getIndex<int>(() => this.Transp_Cidade, dr, alias);
            this.Transp_UF = SqlFunction.getIndex<int>(() => this.Transp_UF, dr, alias);
            this.Transp_Placa = SqlFunction.getIndex<int>(() => this.Transp_Placa, dr, alias);
            this.Transp_Placa_UF = SqlFunction.getIndex<int>(() => this.Transp_Placa_UF, dr, alias);
            this.Transp_RNTC = SqlFunction.getIndex<int>(() => this.Transp_RNTC, dr, alias);
            this.Transp_Qtde = SqlFunction.getIndex<int>(() => this.Transp_Qtde, dr, alias);
            this.Transp_Especie = SqlFunction.getIndex<int>(() => this.Transp_Especie, dr, alias);
            this.Transp_Marca = SqlFunction.getIndex<int>(() => this.Transp_Marca, dr, alias);
            this.Transp_Numeracao = SqlFunction.getIndex<int>(() => this.Transp_Numeracao, dr, alias);
            this.Peso_Liquido = SqlFunction.getIndex<int>(() => this.Peso_Liquido, dr, alias);
            this.Peso_Bruto = SqlFunction.getIndex<int>(() => this.Peso_Bruto, dr, alias);
            this.Pagamento_Frete = SqlFunction.getIndex<int>(() => this.Pagamento_Frete, dr, alias);
            this.Valor_ICMS_Desonerado = SqlFunction.getIndex<int>(() => this.Valor_ICMS_Desonerado, dr, alias);
            this.Cupom = SqlFunction.getIndex<int>(() => this.Cupom, dr, alias);
            this.CCF = SqlFunction.getIndex<int>(() => this.CCF, dr, alias);
            this.COO = SqlFunction.getIndex<int>(() => this.COO, dr, alias);
            this.CF_Imp_Modelo = SqlFunction.getIndex<int>(() => this.CF_Imp_Modelo, dr, alias);
            this.CF_Imp_Serial = SqlFunction.getIndex<int>(() => this.CF_Imp_Serial, dr, alias);
            this.Troca_Sequencia = SqlFunction.getIndex<int>(() => this.Troca_Sequencia, dr, alias);
            this.Valor_Seguro = SqlFunction.getIndex<int>(() => this.Valor_Seguro, dr, alias);
            this.Valor_Outro = SqlFunction.getIndex<int>(() => this.Valor_Outro, dr, alias);
            this.Base_IPI = SqlFunction.getIndex<int>(() => this.Base_IPI, dr, alias);
            this.Valor_IPI = SqlFunction.getIndex<int>(() => this.Valor_IPI, dr, alias);
            this.Base_PIS = SqlFunction.getIndex<int>(() => this.Base_PIS, dr, alias);
            this.Base_COFINS = SqlFunction.getIndex<int>(() => this.Base_COFINS, dr, alias);
            // EfetivadoEstoquePor and Efetivado_Estoque_Por__Ide are spelled in different styles.
            // A new line must copy the property's exact name, because a near match would either
            // fail to compile or point at a different member.
            this.EfetivadoEstoque = SqlFunction.getIndex<int>(() => this.EfetivadoEstoque, dr, alias);
            this.EfetivadoEstoqueData = SqlFunction.getIndex<int>(() => this.EfetivadoEstoqueData, dr, alias);
            this.EfetivadoEstoquePor = SqlFunction.getIndex<int>(() => this.EfetivadoEstoquePor, dr, alias);
            this.Efetivado_Estoque_Por__Ide = SqlFunction.getIndex<int>(() => this.Efetivado_Estoque_Por__Ide, dr, alias);
            // The EfetivadoFinanceiro group repeats the estoque pattern with its own four members.
            // None of these calls reads a result set by the estoque lines above.
            this.EfetivadoFinanceiro = SqlFunction.getIndex<int>(() => this.EfetivadoFinanceiro, dr, alias);
            this.EfetivadoFinanceiroData = SqlFunction.getIndex<int>(() => this.EfetivadoFinanceiroData, dr, alias);
            this.EfetivadoFinanceiroPor = SqlFunction.getIndex<int>(() => this.EfetivadoFinanceiroPor, dr, alias);
            this.Efetivado_Financeiro_Por__Ide = SqlFunction.getIndex<int>(() => this.Efetivado_Financeiro_Por__Ide, dr, alias);
            this.Caixa_MovIde = SqlFunction.getIndex<int>(() => this.Caixa_MovIde, dr, alias);
            this.Movimento_Mesa__Ide = SqlFunction.getIndex<int>(() => this.Movimento_Mesa__Ide, dr, alias);
            this.Troca__Ide = SqlFunction.getIndex<int>(() => this.Troca__Ide, dr, alias);
            this.Efetivado_Estoque_Bridge = SqlFunction.getIndex<int>(() => this.Efetivado_Estoque_Bridge, dr, alias);
            this.Desefetivado_Estoque_Bridge = SqlFunction.getIndex<int>(() => this.Desefetivado_Estoque_Bridge, dr, alias);
            // Id is a separate member from Ide at the top of the method. Each has its own lookup,
            // and nothing here makes the two agree.
            this.Id = SqlFunction.getIndex<int>(() => this.Id, dr, alias);
            this.Save_Machine_Name = SqlFunction.getIndex<int>(() => this.Save_Machine_Name, dr, alias);
            this.Save_Versao = SqlFunction.getIndex<int>(() => this.Save_Versao, dr, alias);
            this.Efetivado_Machine_Name = SqlFunction.getIndex<int>(() => this.Efetivado_Machine_Name, dr, alias);
            this.Efetivado_Versao = SqlFunction.getIndex<int>(() => this.Efetivado_Versao, dr, alias);
            this.Desefetivado_Machine_Name = SqlFunction.getIndex<int>(() => this.Desefetivado_Machine_Name, dr, alias);
            this.Desefetivado_Versao = SqlFunction.getIndex<int>(() => this.Desefetivado_Versao, dr, alias);
            this.Transferencia__Ide = SqlFunction.getIndex<int>(() => this.Transferencia__Ide, dr, alias);
            this.Pedido_Filial = SqlFunction.getIndex<int>(() => this.Pedido_Filial, dr, alias);
            this.Pedido_Previsao = SqlFunction.getIndex<int>(() => this.Pedido_Previsao, dr, alias);
            this.Pedido_Numero = SqlFunction.getIndex<int>(() => this.Pedido_Numero, dr, alias);
            this.Total_Promocao = SqlFunction.getIndex<int>(() => this.Total_Promocao, dr, alias);
            // The Save_, Efetivado_ and Desefetivado_ machine members are filled one by one in
            // this order. A failing call here leaves the later machine members unchanged, for the
            // same reason given at Data.
            this.Save_Machine_Mac = SqlFunction.getIndex<int>(() => this.Save_Machine_Mac, dr, alias);
            this.Efetivado_Machine_Mac = SqlFunction.getIndex<int>(() => this.Efetivado_Machine_Mac, dr, alias);
            this.Desefetivado_Machine_Mac = SqlFunction.getIndex<int>(() => this.Desefetivado_Machine_Mac, dr, alias);
            this.Machine_Name_Alteracao = SqlFunction.getIndex<int>(() => this.Machine_Name_Alteracao, dr, alias);
            this.Machine_Mac_Alteracao = SqlFunction.getIndex<int>(() => this.Machine_Mac_Alteracao, dr, alias);
            this.Contagem_Comportamento = SqlFunction.getIndex<int>(() => this.Contagem_Comportamento, dr, alias);
            this.Status = SqlFunction.getIndex<int>(() => this.Status, dr, alias);
            this.Abastecimento__Ide = SqlFunction.getIndex<int>(() => this.Abastecimento__Ide, dr, alias);
            this.Total_Comissao = SqlFunction.getIndex<int>(() => this.Total_Comissao, dr, alias);
            this.Delivery_Status = SqlFunction.getIndex<int>(() => this.Delivery_Status, dr, alias);
            this.Delivery__Ide = SqlFunction.getIndex<int>(() => this.Delivery__Ide, dr, alias);
            // Names starting in lowercase, such as vFCP, xNEmp and tpEnteGov, are used as they
            // stand. C# names are case-sensitive, so the lambda must match the property's casing
            // exactly.
            this.vFCP = SqlFunction.getIndex<int>(() => this.vFCP, dr, alias);
            this.vFCPST = SqlFunction.getIndex<int>(() => this.vFCPST, dr, alias);
            this.vFCPSTRet = SqlFunction.getIndex<int>(() => this.vFCPSTRet, dr, alias);
            this.Liberar_Movimento = SqlFunction.getIndex<int>(() => this.Liberar_Movimento, dr, alias);
            this.Data_Saida = SqlFunction.getIndex<int>(() => this.Data_Saida, dr, alias);
            this.xNEmp = SqlFunction.getIndex<int>(() => this.xNEmp, dr, alias);
            this.xPed = SqlFunction.getIndex<int>(() => this.xPed, dr, alias);
            this.xCont = SqlFunction.getIndex<int>(() => this.xCont, dr, alias);
            this.Movimento_OS__Ide = SqlFunction.getIndex<int>(() => this.Movimento_OS__Ide, dr, alias);
            // MovimentoRelacionadoPai__Ide is assigned like any other member. No line here follows
            // it or loads the record it points to; only the result of this call is stored.
            this.MovimentoRelacionadoPai__Ide = SqlFunction.getIndex<int>(() => this.MovimentoRelacionadoPai__Ide, dr, alias);
            this.UFIniMDFe = SqlFunction.getIndex<int>(() => this.UFIniMDFe, dr, alias);
            this.UFFimMDFe = SqlFunction.getIndex<int>(() => this.UFFimMDFe, dr, alias);
            this.QtdeNFeRelMDFe = SqlFunction.getIndex<int>(() => this.QtdeNFeRelMDFe, dr, alias);
            this.ValorCargaMDFe = SqlFunction.getIndex<int>(() => this.ValorCargaMDFe, dr, alias);
            this.CodUnidMedidaCargaMDFe = SqlFunction.getIndex<int>(() => this.CodUnidMedidaCargaMDFe, dr, alias);
            this.PesoTotalCargaMDFe = SqlFunction.getIndex<int>(() => this.PesoTotalCargaMDFe, dr, alias);
            this.Veiculo__Ide = SqlFunction.getIndex<int>(() => this.Veiculo__Ide, dr, alias);
            this.CFeIdentificador = SqlFunction.getIndex<int>(() => this.CFeIdentificador, dr, alias);
            this.Romaneio__Ide = SqlFunction.getIndex<int>(() => this.Romaneio__Ide, dr, alias);
            this.DataAcerto = SqlFunction.getIndex<int>(() => this.DataAcerto, dr, alias);
            this.TokenBridge = SqlFunction.getIndex<int>(() => this.TokenBridge, dr, alias);
            this.NotaEntradaRecebimento = SqlFunction.getIndex<int>(() => this.NotaEntradaRecebimento, dr, alias);
            this.FormaPagamentoTotalJuros = SqlFunction.getIndex<int>(() => this.FormaPagamentoTotalJuros, dr, alias);
            this.FormaPagamentoTotalDesconto = SqlFunction.getIndex<int>(() => this.FormaPagamentoTotalDesconto, dr, alias);
            this.IdMercos = SqlFunction.getIndex<int>(() => this.IdMercos, dr, alias);
            this.IdIfood = SqlFunction.getIndex<int>(() => this.IdIfood, dr, alias);
            this.ReferenceIfood = SqlFunction.getIndex<int>(() => this.ReferenceIfood, dr, alias);
            this.NroPedidoCcm = SqlFunction.getIndex<int>(() => this.NroPedidoCcm, dr, alias);
            this.PendenteCcmPedido = SqlFunction.getIndex<int>(() => this.PendenteCcmPedido, dr, alias);
            this.SenhaPedido = SqlFunction.getIndex<int>(() => this.SenhaPedido, dr, alias);
            this.CidadePrestacao__Ide = SqlFunction.getIndex<int>(() => this.CidadePrestacao__Ide, dr, alias);
            this.NFSeIdentificador = SqlFunction.getIndex<int>(() => this.NFSeIdentificador, dr, alias);
            this.RetiradaLoja = SqlFunction.getIndex<int>(() => this.RetiradaLoja, dr, alias);
            // ClienteComissionado1__Ide and ClienteComissionado2__Ide are distinct members. A
            // pasted line that changes the target to 2 but keeps 1 in the lambda would still
            // compile, and would give the second member the first one's result without any error.
            this.ClienteComissionado1__Ide = SqlFunction.getIndex<int>(() => this.ClienteComissionado1__Ide, dr, alias);
            this.ClienteComissionado2__Ide = SqlFunction.getIndex<int>(() => this.ClienteComissionado2__Ide, dr, alias);
            this.MotivoCancelamento__Ide = SqlFunction.getIndex<int>(() => this.MotivoCancelamento__Ide, dr, alias);
            this.MotivoCancelamento__Codigo = SqlFunction.getIndex<int>(() => this.MotivoCancelamento__Codigo, dr, alias);
            this.SituacaoMovimento = SqlFunction.getIndex<int>(() => this.SituacaoMovimento, dr, alias);
            // TicketImpressoData is assigned here, and TicketImpresso further down. No line reads
            // another line's result, because each lambda names only its own target member.
            this.TicketImpressoData = SqlFunction.getIndex<int>(() => this.TicketImpressoData, dr, alias);
            this.TicketImpressoPor__Ide = SqlFunction.getIndex<int>(() => this.TicketImpressoPor__Ide, dr, alias);
            this.SincronizadoScanntech = SqlFunction.getIndex<int>(() => this.SincronizadoScanntech, dr, alias);
            this.EntregaEndereco__Ide = SqlFunction.getIndex<int>(() => this.EntregaEndereco__Ide, dr, alias);
            this.CobrancaEndereco__Ide = SqlFunction.getIndex<int>(() => this.CobrancaEndereco__Ide, dr, alias);
            this.PessoaContatoRecebedor__Ide = SqlFunction.getIndex<int>(() => this.PessoaContatoRecebedor__Ide, dr, alias);
            this.TransportadoraCep = SqlFunction.getIndex<int>(() => this.TransportadoraCep, dr, alias);
            this.AutorizadoDownloadXmlNfe = SqlFunction.getIndex<int>(() => this.AutorizadoDownloadXmlNfe, dr, alias);
            this.ValorAproximadoTributosEstadual = SqlFunction.getIndex<int>(() => this.ValorAproximadoTributosEstadual, dr, alias);
            this.ValorAproximadoTributosMunicipal = SqlFunction.getIndex<int>(() => this.ValorAproximadoTributosMunicipal, dr, alias);
            this.MotivoDescontoAcrescimo__Ide = SqlFunction.getIndex<int>(() => this.MotivoDescontoAcrescimo__Ide, dr, alias);
            this.TicketImpresso = SqlFunction.getIndex<int>(() => this.TicketImpresso, dr, alias);
            this.PessoaContato__Ide = SqlFunction.getIndex<int>(() => this.PessoaContato__Ide, dr, alias);
            this.ConferidoPor__Ide = SqlFunction.getIndex<int>(() => this.ConferidoPor__Ide, dr, alias);
            this.DataConferencia = SqlFunction.getIndex<int>(() => this.DataConferencia, dr, alias);
            this.TotalServico = SqlFunction.getIndex<int>(() => this.TotalServico, dr, alias);
            this.TotalComissaoServico = SqlFunction.getIndex<int>(() => this.TotalComissaoServico, dr, alias);
            this.ValorIcmsStDesonerado = SqlFunction.getIndex<int>(() => this.ValorIcmsStDesonerado, dr, alias);
            this.ValorPisSt = SqlFunction.getIndex<int>(() => this.ValorPisSt, dr, alias);
            this.ValorCofinsSt = SqlFunction.getIndex<int>(() => this.ValorCofinsSt, dr, alias);
            this.MovimentoConferenciaPedido__Ide = SqlFunction.getIndex<int>(() => this.MovimentoConferenciaPedido__Ide, dr, alias);
            this.IdNuvemShop = SqlFunction.getIndex<int>(() => this.IdNuvemShop, dr, alias);
            this.IndicadorConsumidorFinal = SqlFunction.getIndex<int>(() => this.IndicadorConsumidorFinal, dr, alias);
            this.IndicadorPresenca = SqlFunction.getIndex<int>(() => this.IndicadorPresenca, dr, alias);
            this.TabelaPreco__Ide = SqlFunction.getIndex<int>(() => this.TabelaPreco__Ide, dr, alias);
            this.SaveWeb = SqlFunction.getIndex<int>(() => this.SaveWeb, dr, alias);
            this.Operador__Ide = SqlFunction.getIndex<int>(() => this.Operador__Ide, dr, alias);
            this.NroPedidoTelriBex = SqlFunction.getIndex<int>(() => this.NroPedidoTelriBex, dr, alias);
            this.PendenteTelriBex = SqlFunction.getIndex<int>(() => this.PendenteTelriBex, dr, alias);
            // Vendedor2__Ide follows the same rule as the numbered comissionado pair. It must not
            // be confused with Vendedor__Ide near the top; each has its own call and keeps its own
            // result.
            this.Vendedor2__Ide = SqlFunction.getIndex<int>(() => this.Vendedor2__Ide, dr, alias);
            // Operacao__Ide and Caixa__Ide are filled long after Operacao__Codigo and
            // Caixa__Codigo. Nothing ties each pair together; each member just holds what its own
            // call returned.
            this.Operacao__Ide = SqlFunction.getIndex<int>(() => this.Operacao__Ide, dr, alias);
            this.Caixa__Ide = SqlFunction.getIndex<int>(() => this.Caixa__Ide, dr, alias);
            this.DavImpressoData = SqlFunction.getIndex<int>(() => this.DavImpressoData, dr, alias);
            this.SincronizadoCresceVendas = SqlFunction.getIndex<int>(() => this.SincronizadoCresceVendas, dr, alias);
            this.TotalDescontoValeComprasCresceVendas = SqlFunction.getIndex<int>(() => this.TotalDescontoValeComprasCresceVendas, dr, alias);
            this.UltimoMovimentoImportado__Ide = SqlFunction.getIndex<int>(() => this.UltimoMovimentoImportado__Ide, dr, alias);
            // The tp-prefixed and lowercase members from here on follow the same single pattern as
            // the rest. They get no special handling even though they sit at the end of the list.
            this.tpEnteGov = SqlFunction.getIndex<int>(() => this.tpEnteGov, dr, alias);
            this.pRedutor = SqlFunction.getIndex<int>(() => this.pRedutor, dr, alias);
            this.tpOperGov = SqlFunction.getIndex<int>(() => this.tpOperGov, dr, alias);
            this.vIs = SqlFunction.getIndex<int>(() => this.vIs, dr, alias);
            this.InformacoesFisco = SqlFunction.getIndex<int>(() => this.InformacoesFisco, dr, alias);
            this.PedidoCondicoesPagamento = SqlFunction.getIndex<int>(() => this.PedidoCondicoesPagamento, dr, alias);
            this.DefensivosAgricolas = SqlFunction.getIndex<int>(() => this.DefensivosAgricolas, dr, alias);
            this.tpGuia = SqlFunction.getIndex<int>(() => this.tpGuia, dr, alias);
            this.UfGuia = SqlFunction.getIndex<int>(() => this.UfGuia, dr, alias);
            this.SerieGuia = SqlFunction.getIndex<int>(() => this.SerieGuia, dr, alias);
            // This is the last call, and the method returns nothing afterwards, so callers read
            // the results from the members themselves. A member declared in another part of this
            // partial class without a line here keeps whatever value it held before buildIndex
            // ran.
            this.NumeroGuia = SqlFunction.getIndex<int>(() => this.NumeroGuia, dr, alias);
        }
    }
}
