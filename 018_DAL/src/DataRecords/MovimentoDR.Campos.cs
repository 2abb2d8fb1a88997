/*
 * Turns rows from several movement queries in a SqlDataReader into entities and view models. Each
 * query has a pair of methods: a buildIndex method assigns column fields from SqlFunction.getIndex
 * against the reader, and the matching fill method reads the current row through those same
 * fields. The build call must therefore run on that reader before any fill call. The DR objects
 * held in fields are records for joined tables, and the joined fill methods attach their results
 * to the parent entity. Several build methods reassign the same fields (Data, Sequencia, Ide), so
 * one MovimentoDR holds the indexes of only one query shape at a time.
 */
using Entity;
using System;
using Util;
using System.Data.SqlClient;
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using System.Linq.Expressions;
using DALCore.Databases;

namespace DAL.DataRecords {
    public partial class MovimentoDR : MovimentoCoreDR {

        #region Campos
        /// <summary>
        /// Records for the delivery and shipping joins, created together with the movement record
        /// so they exist before any caller indexes or fills them.
        /// </summary>
        public DeliveryDR DeliveryDR = new DeliveryDR();
        public ExpedicaoDR ExpedicaoDR = new ExpedicaoDR();

        /// <summary>
        /// The Sped records are separate instances from Cli_ForDR, OperacaoDR and the document
        /// records used by fillEntradas, so indexing for the SPED query does not overwrite the
        /// indexes those other joins rely on.
        /// </summary>
        public Cli_ForDR CliForSpedDR = new Cli_ForDR();
        public OperacaoDR OperacaoSpedDR = new OperacaoDR();
        /// <summary>
        /// There is one Movimento_NFeDR instance per document property, and each keeps its own
        /// column indexes, which lets fillJoinForSped read five document joins from the same row.
        /// </summary>
        public Movimento_NFeDR NFeSpedDR = new Movimento_NFeDR();
        public Movimento_NFeDR NFCeSpedDR = new Movimento_NFeDR();
        public Movimento_NFeDR MDFeSpedDR = new Movimento_NFeDR();
        public Movimento_NFeDR CFeSpedDR = new Movimento_NFeDR();
        public Movimento_NFeDR NFSeSpedDR = new Movimento_NFeDR();
        public FilialDR FilialSpedDR = new FilialDR();

        public bool NeedsCliFor = false;
        public bool NeedsOperacao = false;
        public bool NeedsCaixa = false;
        public bool NeedsFilial = false;
        public bool NeedsMesa = false;
        public bool NeedsVendedor = false;
        public bool NeedsOperador = false;
        public bool NeedsTicketImpressaoPor = false;
        public bool NeedsContato = false;
        public bool NeedsConferidoPor = false;
        public bool NeedsTecnicoOS = false;
        public bool NeedsVendedor2 = false;
        public bool NeedsComplemento = false;
        MesaDR mesaDr = new MesaDR();
        public string aliasCliComissao1 = "CliComissao1";
        public string aliasCliComissao2 = "CliComissao2";
        #endregion

        /// <summary>
        /// Reads only the movement's own columns and leaves the joined data to fillJoinForSped.
        /// Every field listed must already be indexed on this reader, and the converter called on
        /// each field (toGuid, toInt, toDecimal, toBool, toDateTime, toString) sets the CLR type
        /// the view-model property receives.
        /// </summary>
        public Entity.Sped.ViewModel.MovimentoSpedViewModel fillForSped(SqlDataReader dr) {
            // Valor_ICMS is read twice for each row, so the ValorIcms and Valor_ICMS properties of
            // the result carry the same value.
            return new Entity.Sped.ViewModel.MovimentoSpedViewModel() {
                Ide = this.Ide.toGuid(dr),
                Sequencia = this.Sequencia.toInt(dr),
                Tipo = this.Tipo.toString(dr),
                TipoOperacao = this.Tipo_Operacao.toString(dr),
                Operacao__Codigo = this.Operacao__Codigo.toInt(dr),
                NFeIdentificador = this.NFe_Identificador.toGuid(dr),
                NFCeIdentificador = this.NFCe_Identificador.toGuid(dr),
                MDFeIdentificador = this.MDFeIdentificador.toGuid(dr),
                CFeIdentificador = this.CFeIdentificador.toGuid(dr),
                NFSeIdentificador = this.NFSeIdentificador.toGuid(dr),
                NotaEntradaEmissao = this.Nota_Entrada_Emissao.toDateTime(dr),
                NotaEntradaRecebimento = this.NotaEntradaRecebimento.toDateTime(dr),
                Data = this.Data.toDateTime(dr),
                NotaEntrada = this.Nota_Entrada.toInt(dr),
                NotaEntradaChaveAcesso = this.Nota_Entrada_Chave_Acesso.toString(dr),
                NotaEntradaModelo = this.Nota_Entrada_Modelo.toInt(dr),
                Observacao = this.Observacao.toString(dr),
                ValorAproxTrib = this.Valor_Aprox_Trib.toDecimal(dr),
                ValorAproximadoTributosEstadual = this.ValorAproximadoTributosEstadual.toDecimal(dr),
                ValorAproximadoTributosMunicipal = this.ValorAproximadoTributosMunicipal.toDecimal(dr),
                vFCP = this.vFCP.toDecimal(dr),
                vFCPST = this.vFCPST.toDecimal(dr),
                vFCPSTRet = this.vFCPSTRet.toDecimal(dr),
                ValorIPI = this.Valor_IPI.toDecimal(dr),
                FreteTipo = this.Frete_Tipo.toInt(dr),
                ValorSeguro = this.Valor_Seguro.toDecimal(dr),
                ValorFrete = this.Valor_Frete.toDecimal(dr),
                ValorOutro = this.Valor_Outro.toDecimal(dr),
                Efetivado = this.Efetivado.toBool(dr),
                Desefetivado = this.Desefetivado.toBool(dr),
                NotaEntradaSerie = this.Nota_Entrada_Serie.toInt(dr),
                TotalFinal = this.Total_Final.toDecimal(dr),
                ValorPIS = this.Valor_PIS.toDecimal(dr),
                TotalDesconto = this.Total_Desconto.toDecimal(dr),
                TotalProdutos = this.Total_Produtos.toDecimal(dr),
                ValorIcms = this.Valor_ICMS.toDecimal(dr),
                EfetivadoData = this.Efetivado_Data.toDateTime(dr),
                Base_COFINS = this.Base_COFINS.toDecimal(dr),
                Valor_ICMS = this.Valor_ICMS.toDecimal(dr),
                Base_ICMS = this.Base_ICMS.toDecimal(dr),
                Base_ICMS_ST = this.Base_ICMS_ST.toDecimal(dr),
                Valor_ICMS_ST = this.Valor_ICMS_ST.toDecimal(dr),
                Valor_COFINS = this.Valor_COFINS.toDecimal(dr),
                DeliveryStatus = this.Delivery_Status.toInt(dr),
                IndicadorPresenca = this.IndicadorPresenca.toInt(dr),
                IndicadorConsumidorFinal = this.IndicadorConsumidorFinal.toInt(dr),
                InformacoesFisco = this.InformacoesFisco.toString(dr),
            };
        }

        /// <summary>
        /// Starts from fillForSped and then attaches each joined record, filled from the same row,
        /// so every Sped record must have been indexed against this reader beforehand.
        /// </summary>
        public Entity.Sped.ViewModel.MovimentoSpedViewModel fillJoinForSped(SqlDataReader dr) {
            var entity = this.fillForSped(dr);

            entity.Operacao = this.OperacaoSpedDR.fillForSped(dr);
            entity.Filial = this.FilialSpedDR.fillForSped(dr);
            entity.CliFor = this.CliForSpedDR.fillForSped(dr);
            // Cidades and Pais are written onto the object just returned for CliFor, so these two
            // assignments must come after the CliFor assignment and would throw
            // NullReferenceException if that fill returned null.
            entity.CliFor.Cidades = this.CliForSpedDR.CidadesSpedDR.fillForSped(dr);
            entity.CliFor.Pais = this.CliForSpedDR.PaisSpedDR.fillForSped(dr);
            entity.NFe = this.NFeSpedDR.fillForSped(dr);
            entity.NFCe = this.NFCeSpedDR.fillForSped(dr);
            entity.MDFe = this.MDFeSpedDR.fillForSped(dr);
            entity.CFe = this.CFeSpedDR.fillForSped(dr);
            entity.NFSe = this.NFSeSpedDR.fillForSped(dr);

            return entity;
        }

        /// <summary>
        /// Indexes the movement header with the base buildIndex and then each joined record. The
        /// three document records are indexed under aliasNFe, aliasNFCe and aliasCFe, so
        /// fillEntradas can read three sets of document columns from one row.
        /// </summary>
        public void buildIndexJoinEntradas(SqlDataReader dr) {
            this.buildIndex(dr);
            this.Cli_ForDR.buildIndex(dr);
            this.OperacaoDR.buildIndex(dr);
            this.VendedorDR.buildIndex(dr);
            this.NFeDR.buildIndex(dr, aliasNFe);
            this.NFCeDR.buildIndex(dr, aliasNFCe);
            this.CFeDR.buildIndex(dr, aliasCFe);
        }

        /// <summary>
        /// Pairs with buildIndexJoinEntradas on the same reader: it builds the header with fill and
        /// attaches the operation, client, seller and three document records to it.
        /// </summary>
        public Entity.Movimento fillEntradas(SqlDataReader dr) {
            var entity = this.fill(dr);
            entity.Operacao = this.OperacaoDR.fill(dr);
            entity.Cli_For = this.Cli_ForDR.fill(dr);
            entity.Vendedor = this.VendedorDR.fill(dr);
            entity.NFe = this.NFeDR.fill(dr);
            entity.NFCe = this.NFCeDR.fill(dr);
            entity.CFe = this.CFeDR.fill(dr);
            return entity;
        }

        /// <summary>
        /// Indexes only the three totals that fillForTotalizadoresBuscaVenda reads. No header
        /// column is bound here.
        /// </summary>
        public void buildIndexJoinForTotalizadoresBuscaVenda(SqlDataReader dr) {
            ValorTotalMovimentos = SqlFunction.getIndex(() => ValorTotalMovimentos, dr);
            ValorTotalMovimentosComNotaEnviada = SqlFunction.getIndex(() => ValorTotalMovimentosComNotaEnviada, dr);
            ValorTotalMovimentosComNotaCancelada = SqlFunction.getIndex(() => ValorTotalMovimentosComNotaCancelada, dr);
        }
        /// <summary>
        /// Two view-model names drop the word Total: ValorTotalMovimentosComNotaEnviada feeds
        /// ValorMovimentosComNotaEnviada, and ValorTotalMovimentosComNotaCancelada feeds
        /// ValorMovimentosComNotaCancelada.
        /// </summary>
        public Entity.Models.View.MovimentoViewModels.TotalizadoresMovimentoForBuscaVendaViewModel fillForTotalizadoresBuscaVenda(SqlDataReader dr) {
            return new Entity.Models.View.MovimentoViewModels.TotalizadoresMovimentoForBuscaVendaViewModel {
                ValorTotalMovimentos = ValorTotalMovimentos.toDecimal(dr),
                ValorMovimentosComNotaEnviada = ValorTotalMovimentosComNotaEnviada.toDecimal(dr),
                ValorMovimentosComNotaCancelada = ValorTotalMovimentosComNotaCancelada.toDecimal(dr)
            };
        }
        /// <summary>
        /// Three of these columns are bound on the nested Movimento_ProdutoDR, so the final value,
        /// cost and quantity are read through the product record, while the branch, product total
        /// and sequence stay on the movement record.
        /// </summary>
        public void buildIndexJoinForResumoVendas(SqlDataReader dr) {
            this.Filial__Codigo = SqlFunction.getIndex(() => this.Filial__Codigo, dr);
            this.Total_Produtos = SqlFunction.getIndex(() => this.Total_Produtos, dr);
            this.Movimento_ProdutoDR.Valor_Final = SqlFunction.getIndex(() => this.Movimento_ProdutoDR.Valor_Final, dr);
            this.Movimento_ProdutoDR.Total_Custo = SqlFunction.getIndex(() => this.Movimento_ProdutoDR.Total_Custo, dr);
            this.Sequencia = SqlFunction.getIndex(() => this.Sequencia, dr);
            this.Movimento_ProdutoDR.Qtde = SqlFunction.getIndex(() => this.Movimento_ProdutoDR.Qtde, dr);
        }
        /// <summary>
        /// Each call builds a new ResumoVendas with a fresh Guid and the local DateTime.Now, so
        /// filling the same row twice gives two objects with different Ide values. TotalVendasDia
        /// takes the Sequencia column as an int, and the item and cost totals come from the product
        /// record.
        /// </summary>
        public Entity.ResumoVendas fillForResumoVendas(SqlDataReader dr) {
            return new Entity.ResumoVendas() {
                Ide = Guid.NewGuid(),
                DataAlteracao = DateTime.Now,
                Data = this.Data.toDateTime(dr),
                Filial = this.Filial__Codigo.toInt(dr),
                TotalFinalVendas = this.Movimento_ProdutoDR.Valor_Final.toDecimal(dr),
                TotalItensDia = this.Movimento_ProdutoDR.Qtde.toDecimal(dr),
                TotalVendasDia = this.Sequencia.toInt(dr),
                TotalCustoVendas = this.Movimento_ProdutoDR.Total_Custo.toDecimal(dr),
            };
        }

        /// <summary>
        /// Indexes the movement header plus the NF-e columns needed to export the document.
        /// </summary>
        public void buildIndexForIntegracao(SqlDataReader dr) {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr);
            this.Data = SqlFunction.getIndex(() => this.Data, dr);
            this.Sequencia = SqlFunction.getIndex(() => this.Sequencia, dr);
            this.Total_Final = SqlFunction.getIndex(() => this.Total_Final, dr);
            this.NFeDR.Data_Emissao = SqlFunction.getIndex(() => this.NFeDR.Data_Emissao, dr);
            this.NFeDR.Data_Autorizacao = SqlFunction.getIndex(() => this.NFeDR.Data_Autorizacao, dr);
            this.NFeDR.Chave_Acesso = SqlFunction.getIndex(() => this.NFeDR.Chave_Acesso, dr);
            this.NFeDR.Protocolo_Autorizacao = SqlFunction.getIndex(() => this.NFeDR.Protocolo_Autorizacao, dr);
            this.NFeDR.Numero_Nota = SqlFunction.getIndex(() => this.NFeDR.Numero_Nota, dr);
            this.NFeDR.Serie = SqlFunction.getIndex(() => this.NFeDR.Serie, dr);
            this.NFeDR.Cancelado = SqlFunction.getIndex(() => this.NFeDR.Cancelado, dr);
            this.NFeDR.Inutilizada = SqlFunction.getIndex(() => this.NFeDR.Inutilizada, dr);
            this.NFeDR.Encerrado = SqlFunction.getIndex(() => this.NFeDR.Encerrado, dr);
            this.NFeDR.Codigo_Status = SqlFunction.getIndex(() => this.NFeDR.Codigo_Status, dr);
            this.NFeDR.Tipo_Emissao = SqlFunction.getIndex(() => this.NFeDR.Tipo_Emissao, dr);
            this.NFeDR.Modelo = SqlFunction.getIndex(() => this.NFeDR.Modelo, dr);
            // The six XML columns are bound as plain fields, and fillForIntegracao returns each
            // one with toString, so the view model carries the stored documents as text.
            this.NFeDR.XML_Documento = SqlFunction.getIndex(() => this.NFeDR.XML_Documento, dr);
            this.NFeDR.XML_Autorizacao = SqlFunction.getIndex(() => this.NFeDR.XML_Autorizacao, dr);
            this.NFeDR.XML_Canc = SqlFunction.getIndex(() => this.NFeDR.XML_Canc, dr);
            this.NFeDR.XML_Retorno_Canc = SqlFunction.getIndex(() => this.NFeDR.XML_Retorno_Canc, dr);
            this.NFeDR.XML_Inutilizada = SqlFunction.getIndex(() => this.NFeDR.XML_Inutilizada, dr);
            this.NFeDR.XML_Retorno_Inutilizada = SqlFunction.getIndex(() => this.NFeDR.XML_Retorno_Inutilizada, dr);
            // NFeDR.Ide is bound separately from this.Ide. fillForIntegracao sends them to Ide and
            // Movimento__Ide respectively, so the view model keeps both the document identifier
            // and the movement identifier.
            this.NFeDR.Ide = SqlFunction.getIndex(() => this.NFeDR.Ide, dr);
            this.NFeDR.Exportada = SqlFunction.getIndex(() => this.NFeDR.Exportada, dr);
            this.NFeDR.Tipo_Ambiente = SqlFunction.getIndex(() => this.NFeDR.Tipo_Ambiente, dr);
            this.NFeDR.DadoIntegracao = SqlFunction.getIndex(() => this.NFeDR.DadoIntegracao, dr);
        }
        /// <summary>
        /// Must run after buildIndexForIntegracao on the same reader, because every field it reads,
        /// on the movement and on NFeDR, is one bound there.
        /// </summary>
        public Entity.Models.View.BotXmlViewModels.MovimentoNfeForIntegracaoViewModel fillForIntegracao(SqlDataReader dr) {
            return new Entity.Models.View.BotXmlViewModels.MovimentoNfeForIntegracaoViewModel {
                Movimento__Ide = this.Ide.toGuid(dr),
                MovimentoData = this.Data.toDateTime(dr),
                MovimentoSequencia = this.Sequencia.toInt(dr),
                MovimentoTotalFinal = this.Total_Final.toDecimal(dr),
                DataEmissao = this.NFeDR.Data_Emissao.toDateTime(dr),
                DataAutorizacao = this.NFeDR.Data_Autorizacao.toDateTime(dr),
                ChaveAcesso = this.NFeDR.Chave_Acesso.toString(dr),
                ProtocoloAutorizacao = this.NFeDR.Protocolo_Autorizacao.toString(dr),
                NumeroNota = this.NFeDR.Numero_Nota.toInt(dr),
                Serie = this.NFeDR.Serie.toInt(dr),
                Cancelado = this.NFeDR.Cancelado.toBool(dr),
                Inutilizada = this.NFeDR.Inutilizada.toBool(dr),
                Encerrado = this.NFeDR.Encerrado.toBool(dr),
                CodigoStatus = this.NFeDR.Codigo_Status.toInt(dr),
                TipoEmissao = this.NFeDR.Tipo_Emissao.toInt(dr),
                Modelo = this.NFeDR.Modelo.toInt(dr),
                XmlDocumento = this.NFeDR.XML_Documento.toString(dr),
                XmlAutorizacao = this.NFeDR.XML_Autorizacao.toString(dr),
                XmlCancelamento = this.NFeDR.XML_Canc.toString(dr),
                XmlRetornoCanc = this.NFeDR.XML_Retorno_Canc.toString(dr),
                XmlInutilizada = this.NFeDR.XML_Inutilizada.toString(dr),
                XmlRetornoInutilizada = this.NFeDR.XML_Retorno_Inutilizada.toString(dr),
                Ide = this.NFeDR.Ide.toGuid(dr),
                TipoAmbiente = this.NFeDR.Tipo_Ambiente.toInt(dr),
                DadoIntegracao = this.NFeDR.DadoIntegracao.toString(dr),
            };
        }
        /// <summary>
        /// Binds just the date and quantity columns on the nested product record for the
        /// minimum-stock monthly-average calculation.
        /// </summary>
        public void buildIndexIaCalculoEstoqueMinimoIdealMediaMensal(SqlDataReader dr) {
            this.Movimento_ProdutoDR.Efetivado_Estoque_Data = SqlFunction.getIndex(() => this.Movimento_ProdutoDR.Efetivado_Estoque_Data, dr);
            this.Movimento_ProdutoDR.Qtde = SqlFunction.getIndex(() => this.Movimento_ProdutoDR.Qtde, dr);
        }
        /// <summary>
        /// Periodo is read from the Efetivado_Estoque_Data column with toInt rather than
        /// toDateTime, so that column is taken as an integer period. Valor is the quantity as a
        /// decimal.
        /// </summary>
        public Entity.Models.View.EstoqueAtualViewModels.CalcularEstoqueMinimoMediaProdutoViewModel fillIaCalculoEstoqueMinimoIdealMediaMensal(SqlDataReader dr) {
            return new Entity.Models.View.EstoqueAtualViewModels.CalcularEstoqueMinimoMediaProdutoViewModel {
                Periodo = this.Movimento_ProdutoDR.Efetivado_Estoque_Data.toInt(dr),
                Valor = this.Movimento_ProdutoDR.Qtde.toDecimal(dr),
            };
        }

        /// <summary>
        /// Binds the movement id, client CNPJ, final total, financial-effective date and voucher
        /// discount that fillJoinCresceVendasFinal reads.
        /// </summary>
        public void buildIndexJoinCresceVendasFinal(SqlDataReader dr) {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr);
            this.Cli_ForDR.CNPJ = SqlFunction.getIndex(() => this.Cli_ForDR.CNPJ, dr);
            this.Total_Final = SqlFunction.getIndex(() => this.Total_Final, dr);
            this.EfetivadoFinanceiroData = SqlFunction.getIndex(() => this.EfetivadoFinanceiroData, dr);
            this.TotalDescontoValeComprasCresceVendas = SqlFunction.getIndex(() => this.TotalDescontoValeComprasCresceVendas, dr);
        }
        /// <summary>
        /// payment = { ... } is a nested object initializer: it sets properties on the payment
        /// instance the model already holds instead of creating one, so the model must construct
        /// payment itself or this line throws NullReferenceException. coupon is the movement Guid
        /// in its default 36-character hyphenated form, and date passes -3 to toNFeDateTime.
        /// registration is null when isEmpty reports the CNPJ as empty; otherwise it is the CNPJ
        /// after removeCaracteresEspeciais.
        /// </summary>
        public Entity.Models.Input.CresceVendasInputModels.CresceVendasEnvioVendaFinalInputModel fillJoinCresceVendasFinal(SqlDataReader dr) {
            var entity = new Entity.Models.Input.CresceVendasInputModels.CresceVendasEnvioVendaFinalInputModel() {
                payment = {
                    coupon = this.Ide.toGuid(dr).ToString(),
                    total = this.Total_Final.toDecimal(dr),
                    date = this.EfetivadoFinanceiroData.toDateTime(dr).toNFeDateTime(-3),
                },
                registration = this.Cli_ForDR.CNPJ.toString(dr).isEmpty() ? null : this.Cli_ForDR.CNPJ.toString(dr).removeCaracteresEspeciais(),
                descontoFormaPagamento = this.TotalDescontoValeComprasCresceVendas.toDecimal(dr),
            };
            return entity;
        }

        /// <summary>
        /// Binds only the five columns that fillMenuFiscalControleDav reads.
        /// </summary>
        public void buildIndexMenuFiscalControleDav(SqlDataReader dr) {
            this.Data = SqlFunction.getIndex(() => this.Data, dr);
            this.Sequencia = SqlFunction.getIndex(() => this.Sequencia, dr);
            this.Efetivado = SqlFunction.getIndex(() => this.Efetivado, dr);
            this.NFCe_Identificador = SqlFunction.getIndex(() => this.NFCe_Identificador, dr);
            this.NFe_Identificador = SqlFunction.getIndex(() => this.NFe_Identificador, dr);
        }

        /// <summary>
        /// Unlike fillEntradas, this starts from a blank Movimento instead of calling fill, so only
        /// Data, Sequencia, Efetivado and the two identifiers are set. Every other property keeps
        /// the entity's default value.
        /// </summary>
        public Entity.Movimento fillMenuFiscalControleDav(SqlDataReader dr) {
            var entity = new Entity.Movimento();
            entity.Data = this.Data.toDateTime(dr);
            entity.Sequencia = this.Sequencia.toInt(dr);
            entity.Efetivado = this.Efetivado.toBool(dr);
            entity.NFCe_Identificador = this.NFCe_Identificador.toGuid(dr);
            entity.NFe_Identificador = this.NFe_Identificador.toGuid(dr);
            return entity;
        }

    }
}
