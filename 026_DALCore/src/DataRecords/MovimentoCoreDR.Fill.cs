/*
 * Maps one row of a SqlDataReader to a Movimento entity for the data-record layer. fill reads each
 * scalar column of the movement row into a new Movimento. It converts every value with the typed
 * reader extensions (toGuid, toInt, toString, toDateTime, toDecimal, toLong, toBool) and uses the
 * like-named member of this class to pick the column. fillJoin builds on fill by mapping the same
 * row again through related record objects, so the movement comes back with its operation, cash
 * register, branch, customer or supplier, seller and fiscal document objects attached. Neither
 * method calls Read, so the caller must already have moved the reader onto a row, and fillJoin
 * needs a row whose query also returns the joined tables' columns.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public partial class MovimentoCoreDR : DataRecord<Movimento>
    {
        /// <summary>
        /// Creates a new Movimento on every call, so rows never share an instance; the current row
        /// is only read, and the values are returned exactly as converted, with no validation or
        /// defaulting in this method.
        /// </summary>
        public override Movimento fill(SqlDataReader dr)
        {
            Movimento i = new Movimento();
            // Each assignment pairs a property with the column chosen by the member of the same
            // name on this class; a new column reaches the entity only once a line like this reads
            // it.
            i.Ide = dr.toGuid(Ide);
            i.Filial__Codigo = dr.toInt(Filial__Codigo);
            i.Sequencia = dr.toInt(Sequencia);
            i.Tipo = dr.toString(Tipo);
            i.Operacao__Codigo = dr.toInt(Operacao__Codigo);
            i.Tipo_Operacao = dr.toString(Tipo_Operacao);
            i.Data = dr.toDateTime(Data);
            // Most codes are read as int, but the customer or supplier code here uses toLong, as
            // do Transportadora_ID and one later external identifier, so the conversion chosen for
            // each line must match the property's type.
            i.Cli_For__Codigo = dr.toLong(Cli_For__Codigo);
            // Several related records are stored twice, as a numeric code and as a Guid (customer
            // or supplier here, seller next, and operation and cash register near the end); both
            // forms are copied independently and nothing checks that they agree.
            i.Cli_For__Ide = dr.toGuid(Cli_For__Ide);
            i.Vendedor__Codigo = dr.toInt(Vendedor__Codigo);
            i.Vendedor__Ide = dr.toGuid(Vendedor__Ide);
            i.Nota_Entrada = dr.toInt(Nota_Entrada);
            i.Nota_Entrada_Emissao = dr.toDateTime(Nota_Entrada_Emissao);
            i.Nota_Entrada_Serie = dr.toInt(Nota_Entrada_Serie);
            i.Nota_Entrada_Modelo = dr.toInt(Nota_Entrada_Modelo);
            i.Nota_Entrada_Chave_Acesso = dr.toString(Nota_Entrada_Chave_Acesso);
            i.Observacao = dr.toString(Observacao);
            i.Ref_Interna = dr.toString(Ref_Interna);
            i.Tabela_Preco = dr.toString(Tabela_Preco);
            i.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            // All money amounts, tax bases and weights in this method use toDecimal, and none is
            // recomputed here, so Total_Final is taken as stored rather than derived from
            // Total_Produtos and Total_Desconto.
            i.Total_Produtos = dr.toDecimal(Total_Produtos);
            i.Total_Desconto = dr.toDecimal(Total_Desconto);
            i.Total_Final = dr.toDecimal(Total_Final);
            i.Base_ICMS = dr.toDecimal(Base_ICMS);
            i.Valor_ICMS = dr.toDecimal(Valor_ICMS);
            i.Base_ICMS_ST = dr.toDecimal(Base_ICMS_ST);
            i.Valor_ICMS_ST = dr.toDecimal(Valor_ICMS_ST);
            i.Valor_PIS = dr.toDecimal(Valor_PIS);
            i.Valor_COFINS = dr.toDecimal(Valor_COFINS);
            i.Valor_Aprox_Trib = dr.toDecimal(Valor_Aprox_Trib);
            i.Frete_Tipo = dr.toInt(Frete_Tipo);
            // The effectivation group stores a flag, its date, the user's int code and the user's
            // Guid; the reversal group after it mirrors that layout, and both are copied as stored
            // without checking, for example, that Efetivado and Desefetivado are not both true.
            i.Efetivado = dr.toBool(Efetivado);
            i.Efetivado_Data = dr.toDateTime(Efetivado_Data);
            i.Efetivado_Por = dr.toInt(Efetivado_Por);
            i.Efetivado_Por__Ide = dr.toGuid(Efetivado_Por__Ide);
            i.Desefetivado = dr.toBool(Desefetivado);
            i.Desefetivado_Data = dr.toDateTime(Desefetivado_Data);
            i.Desefetivado_Por = dr.toInt(Desefetivado_Por);
            i.Desefetivado_Por__Ide = dr.toGuid(Desefetivado_Por__Ide);
            // The links to fiscal document records are held here only as Guids; fillJoin later
            // loads the NFe, NFCe, MDFe, CFe and NFSe objects from joined columns of the same row
            // instead.
            i.NFe_Identificador = dr.toGuid(NFe_Identificador);
            i.NFCe_Identificador = dr.toGuid(NFCe_Identificador);
            i.MDFeIdentificador = dr.toGuid(MDFeIdentificador);
            i.CidadeFimMDFe = dr.toString(CidadeFimMDFe);
            i.Caixa__Codigo = dr.toInt(Caixa__Codigo);
            i.Valor_Frete = dr.toDecimal(Valor_Frete);
            // The carrier fields from here through Transp_Numeracao are all read as text,
            // including Transp_Qtde, so this method parses none of them as numbers.
            i.Transportadora_ID = dr.toLong(Transportadora_ID);
            i.Transp_Por = dr.toString(Transp_Por);
            i.Transp_Fisica_Juridica = dr.toString(Transp_Fisica_Juridica);
            i.Transp_CNPJ = dr.toString(Transp_CNPJ);
            i.Transp_Nome = dr.toString(Transp_Nome);
            i.Transp_Tipo_IE = dr.toString(Transp_Tipo_IE);
            i.Transp_IE = dr.toString(Transp_IE);
            i.Transp_Endereco = dr.toString(Transp_Endereco);
            i.Transp_Numero = dr.toString(Transp_Numero);
            i.Transp_Complemento = dr.toString(Transp_Complemento);
            i.Transp_Bairro = dr.toString(Transp_Bairro);
            i.Transp_Cidade = dr.toString(Transp_Cidade);
            i.Transp_UF = dr.toString(Transp_UF);
            i.Transp_Placa = dr.toString(Transp_Placa);
            i.Transp_Placa_UF = dr.toString(Transp_Placa_UF);
            i.Transp_RNTC = dr.toString(Transp_RNTC);
            i.Transp_Qtde = dr.toString(Transp_Qtde);
            i.Transp_Especie = dr.toString(Transp_Especie);
            i.Transp_Marca = dr.toString(Transp_Marca);
            i.Transp_Numeracao = dr.toString(Transp_Numeracao);
            i.Peso_Liquido = dr.toDecimal(Peso_Liquido);
            i.Peso_Bruto = dr.toDecimal(Peso_Bruto);
            i.Pagamento_Frete = dr.toInt(Pagamento_Frete);
            i.Valor_ICMS_Desonerado = dr.toDecimal(Valor_ICMS_Desonerado);
            i.Cupom = dr.toBool(Cupom);
            i.CCF = dr.toInt(CCF);
            i.COO = dr.toInt(COO);
            i.CF_Imp_Modelo = dr.toString(CF_Imp_Modelo);
            i.CF_Imp_Serial = dr.toString(CF_Imp_Serial);
            i.Troca_Sequencia = dr.toInt(Troca_Sequencia);
            i.Valor_Seguro = dr.toDecimal(Valor_Seguro);
            i.Valor_Outro = dr.toDecimal(Valor_Outro);
            i.Base_IPI = dr.toDecimal(Base_IPI);
            i.Valor_IPI = dr.toDecimal(Valor_IPI);
            i.Base_PIS = dr.toDecimal(Base_PIS);
            i.Base_COFINS = dr.toDecimal(Base_COFINS);
            // Stock and financial effectivation repeat the flag, date, int user and Guid user
            // pattern; their names mix styles (EfetivadoEstoquePor next to
            // Efetivado_Estoque_Por__Ide), and each line depends on its exact member name.
            i.EfetivadoEstoque = dr.toBool(EfetivadoEstoque);
            i.EfetivadoEstoqueData = dr.toDateTime(EfetivadoEstoqueData);
            i.EfetivadoEstoquePor = dr.toInt(EfetivadoEstoquePor);
            i.Efetivado_Estoque_Por__Ide = dr.toGuid(Efetivado_Estoque_Por__Ide);
            i.EfetivadoFinanceiro = dr.toBool(EfetivadoFinanceiro);
            i.EfetivadoFinanceiroData = dr.toDateTime(EfetivadoFinanceiroData);
            i.EfetivadoFinanceiroPor = dr.toInt(EfetivadoFinanceiroPor);
            i.Efetivado_Financeiro_Por__Ide = dr.toGuid(Efetivado_Financeiro_Por__Ide);
            i.Caixa_MovIde = dr.toGuid(Caixa_MovIde);
            i.Movimento_Mesa__Ide = dr.toGuid(Movimento_Mesa__Ide);
            i.Troca__Ide = dr.toGuid(Troca__Ide);
            i.Efetivado_Estoque_Bridge = dr.toBool(Efetivado_Estoque_Bridge);
            i.Desefetivado_Estoque_Bridge = dr.toBool(Desefetivado_Estoque_Bridge);
            // Id is an integer key read separately from the Guid Ide read first; the two are
            // loaded independently.
            i.Id = dr.toInt(Id);
            // The machine name, version and MAC values for save, effectivation, reversal and
            // alteration are all copied as plain strings.
            i.Save_Machine_Name = dr.toString(Save_Machine_Name);
            i.Save_Versao = dr.toString(Save_Versao);
            i.Efetivado_Machine_Name = dr.toString(Efetivado_Machine_Name);
            i.Efetivado_Versao = dr.toString(Efetivado_Versao);
            i.Desefetivado_Machine_Name = dr.toString(Desefetivado_Machine_Name);
            i.Desefetivado_Versao = dr.toString(Desefetivado_Versao);
            i.Transferencia__Ide = dr.toGuid(Transferencia__Ide);
            i.Pedido_Filial = dr.toInt(Pedido_Filial);
            i.Pedido_Previsao = dr.toDateTime(Pedido_Previsao);
            i.Pedido_Numero = dr.toInt(Pedido_Numero);
            i.Total_Promocao = dr.toDecimal(Total_Promocao);
            i.Save_Machine_Mac = dr.toString(Save_Machine_Mac);
            i.Efetivado_Machine_Mac = dr.toString(Efetivado_Machine_Mac);
            i.Desefetivado_Machine_Mac = dr.toString(Desefetivado_Machine_Mac);
            i.Machine_Name_Alteracao = dr.toString(Machine_Name_Alteracao);
            i.Machine_Mac_Alteracao = dr.toString(Machine_Mac_Alteracao);
            i.Contagem_Comportamento = dr.toString(Contagem_Comportamento);
            // Status, Delivery_Status, Liberar_Movimento and SituacaoMovimento are read as raw
            // ints; this method does not map or check their values.
            i.Status = dr.toInt(Status);
            i.Abastecimento__Ide = dr.toGuid(Abastecimento__Ide);
            i.Total_Comissao = dr.toDecimal(Total_Comissao);
            i.Delivery_Status = dr.toInt(Delivery_Status);
            i.Delivery__Ide = dr.toGuid(Delivery__Ide);
            i.vFCP = dr.toDecimal(vFCP);
            i.vFCPST = dr.toDecimal(vFCPST);
            i.vFCPSTRet = dr.toDecimal(vFCPSTRet);
            i.Liberar_Movimento = dr.toInt(Liberar_Movimento);
            i.Data_Saida = dr.toDateTime(Data_Saida);
            i.xNEmp = dr.toString(xNEmp);
            i.xPed = dr.toString(xPed);
            i.xCont = dr.toString(xCont);
            i.Movimento_OS__Ide = dr.toGuid(Movimento_OS__Ide);
            i.MovimentoRelacionadoPai__Ide = dr.toGuid(MovimentoRelacionadoPai__Ide);
            i.UFIniMDFe = dr.toString(UFIniMDFe);
            i.UFFimMDFe = dr.toString(UFFimMDFe);
            i.QtdeNFeRelMDFe = dr.toInt(QtdeNFeRelMDFe);
            i.ValorCargaMDFe = dr.toDecimal(ValorCargaMDFe);
            i.CodUnidMedidaCargaMDFe = dr.toInt(CodUnidMedidaCargaMDFe);
            i.PesoTotalCargaMDFe = dr.toDecimal(PesoTotalCargaMDFe);
            i.Veiculo__Ide = dr.toGuid(Veiculo__Ide);
            i.CFeIdentificador = dr.toGuid(CFeIdentificador);
            i.Romaneio__Ide = dr.toGuid(Romaneio__Ide);
            i.DataAcerto = dr.toDateTime(DataAcerto);
            i.TokenBridge = dr.toGuid(TokenBridge);
            i.NotaEntradaRecebimento = dr.toDateTime(NotaEntradaRecebimento);
            i.FormaPagamentoTotalJuros = dr.toDecimal(FormaPagamentoTotalJuros);
            i.FormaPagamentoTotalDesconto = dr.toDecimal(FormaPagamentoTotalDesconto);
            // The external-reference fields in this stretch mix int, Guid and text readers, so
            // each column's type has to match the conversion used on its line.
            i.IdMercos = dr.toInt(IdMercos);
            i.IdIfood = dr.toGuid(IdIfood);
            i.ReferenceIfood = dr.toString(ReferenceIfood);
            i.NroPedidoCcm = dr.toInt(NroPedidoCcm);
            i.PendenteCcmPedido = dr.toBool(PendenteCcmPedido);
            i.SenhaPedido = dr.toInt(SenhaPedido);
            i.CidadePrestacao__Ide = dr.toGuid(CidadePrestacao__Ide);
            i.NFSeIdentificador = dr.toGuid(NFSeIdentificador);
            i.RetiradaLoja = dr.toBool(RetiradaLoja);
            i.ClienteComissionado1__Ide = dr.toGuid(ClienteComissionado1__Ide);
            i.ClienteComissionado2__Ide = dr.toGuid(ClienteComissionado2__Ide);
            i.MotivoCancelamento__Ide = dr.toGuid(MotivoCancelamento__Ide);
            i.MotivoCancelamento__Codigo = dr.toInt(MotivoCancelamento__Codigo);
            i.SituacaoMovimento = dr.toInt(SituacaoMovimento);
            i.TicketImpressoData = dr.toDateTime(TicketImpressoData);
            i.TicketImpressoPor__Ide = dr.toGuid(TicketImpressoPor__Ide);
            i.SincronizadoScanntech = dr.toInt(SincronizadoScanntech);
            i.EntregaEndereco__Ide = dr.toGuid(EntregaEndereco__Ide);
            i.CobrancaEndereco__Ide = dr.toGuid(CobrancaEndereco__Ide);
            i.PessoaContatoRecebedor__Ide = dr.toGuid(PessoaContatoRecebedor__Ide);
            i.TransportadoraCep = dr.toString(TransportadoraCep);
            i.AutorizadoDownloadXmlNfe = dr.toString(AutorizadoDownloadXmlNfe);
            i.ValorAproximadoTributosEstadual = dr.toDecimal(ValorAproximadoTributosEstadual);
            i.ValorAproximadoTributosMunicipal = dr.toDecimal(ValorAproximadoTributosMunicipal);
            i.MotivoDescontoAcrescimo__Ide = dr.toGuid(MotivoDescontoAcrescimo__Ide);
            i.TicketImpresso = dr.toBool(TicketImpresso);
            i.PessoaContato__Ide = dr.toGuid(PessoaContato__Ide);
            i.ConferidoPor__Ide = dr.toGuid(ConferidoPor__Ide);
            i.DataConferencia = dr.toDateTime(DataConferencia);
            i.TotalServico = dr.toDecimal(TotalServico);
            i.TotalComissaoServico = dr.toDecimal(TotalComissaoServico);
            i.ValorIcmsStDesonerado = dr.toDecimal(ValorIcmsStDesonerado);
            i.ValorPisSt = dr.toDecimal(ValorPisSt);
            i.ValorCofinsSt = dr.toDecimal(ValorCofinsSt);
            i.MovimentoConferenciaPedido__Ide = dr.toGuid(MovimentoConferenciaPedido__Ide);
            // This identifier uses toLong, unlike the int and Guid identifiers around it.
            i.IdNuvemShop = dr.toLong(IdNuvemShop);
            i.IndicadorConsumidorFinal = dr.toInt(IndicadorConsumidorFinal);
            i.IndicadorPresenca = dr.toInt(IndicadorPresenca);
            i.TabelaPreco__Ide = dr.toGuid(TabelaPreco__Ide);
            i.SaveWeb = dr.toBool(SaveWeb);
            i.Operador__Ide = dr.toGuid(Operador__Ide);
            i.NroPedidoTelriBex = dr.toInt(NroPedidoTelriBex);
            i.PendenteTelriBex = dr.toBool(PendenteTelriBex);
            i.Vendedor2__Ide = dr.toGuid(Vendedor2__Ide);
            i.Operacao__Ide = dr.toGuid(Operacao__Ide);
            i.Caixa__Ide = dr.toGuid(Caixa__Ide);
            i.DavImpressoData = dr.toDateTime(DavImpressoData);
            i.SincronizadoCresceVendas = dr.toInt(SincronizadoCresceVendas);
            i.TotalDescontoValeComprasCresceVendas = dr.toDecimal(TotalDescontoValeComprasCresceVendas);
            i.UltimoMovimentoImportado__Ide = dr.toGuid(UltimoMovimentoImportado__Ide);
            i.tpEnteGov = dr.toInt(tpEnteGov);
            i.pRedutor = dr.toDecimal(pRedutor);
            i.tpOperGov = dr.toInt(tpOperGov);
            i.vIs = dr.toDecimal(vIs);
            i.InformacoesFisco = dr.toString(InformacoesFisco);
            i.PedidoCondicoesPagamento = dr.toString(PedidoCondicoesPagamento);
            i.DefensivosAgricolas = dr.toString(DefensivosAgricolas);
            // tpGuia is read as an int, while UfGuia, SerieGuia and NumeroGuia stay strings even
            // where they hold numbers.
            i.tpGuia = dr.toInt(tpGuia);
            i.UfGuia = dr.toString(UfGuia);
            i.SerieGuia = dr.toString(SerieGuia);
            i.NumeroGuia = dr.toString(NumeroGuia);
            // fill itself sets none of the navigation objects that fillJoin assigns.
            return i;
        }

        /// <summary>
        /// Reads the same current row several times, first as the movement and then as each joined
        /// table, so the SELECT behind the reader must include the columns every nested record
        /// object reads.
        /// </summary>
        public override Movimento fillJoin(SqlDataReader dr)
        {
            // Calling fill first supplies the scalar fields, and the navigation properties are
            // then added to that same object.
            Movimento i = fill(dr);
            i.Operacao = OperacaoDR.fill(dr);
            i.Caixa = CaixaDR.fill(dr);
            // Filial must be assigned before its Cidades is set, because the next line writes into
            // the object created here; the same order holds for Cli_For and its four nested
            // objects, and for Vendedor and CaixaPadrao.
            i.Filial = FilialDR.fill(dr);
            i.Filial.Cidades = FilialDR.CidadesDR.fill(dr);
            i.Cli_For = Cli_ForDR.fill(dr);
            i.Cli_For.Cidades = Cli_ForDR.CidadesDR.fill(dr);
            // Nested mappers such as Tabela_ObrigatoriaDR are reached through the parent's record
            // object rather than directly from this class.
            i.Cli_For.Tabela_Obrigatoria = Cli_ForDR.Tabela_ObrigatoriaDR.fill(dr);
            i.Cli_For.Pais = Cli_ForDR.PaisDR.fill(dr);
            i.Cli_For.Vendedor_Obrigatorio = Cli_ForDR.Vendedor_ObrigatorioDR.fill(dr);
            i.Vendedor = VendedorDR.fill(dr);
            i.Vendedor.CaixaPadrao = VendedorDR.CaixaDR.fill(dr);
            // The fiscal documents are loaded in the same pass; the Guids that fill read
            // (NFe_Identificador and the others) are not consulted here, so these objects come
            // only from the joined columns.
            i.NFe = NFeDR.fill(dr);
            i.NFCe = NFCeDR.fill(dr);
            i.MDFe = MDFeDR.fill(dr);
            i.CFe = CFeDR.fill(dr);
            i.NFSe = NFSeDR.fill(dr);
            // Returns the populated movement; the reader stays on the same row for the caller to
            // advance.
            return i;
        }
    }
}
