/*
 * Sets the starting state of a product movement line and provides computed values built on it:
 * retained service-tax amounts, shipped and delivered quantities, XML quantities, unit cost and
 * margin, and sale prices. The constructor fills decimals with zero, strings with empty text,
 * Guids with Guid.Empty and dates with 1 January 1900. It creates empty child objects such as
 * Produto, Filial and the lists, and most getters below read Produto, its settings or these lists
 * without a null check. setSaveProperties stamps machine, version and timestamps from Login.get
 * before a save. Clone and NewClone copy a line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;

using Util.CustomClasses;
using Util.Extensions;
using Util.Enumerators;

using Entity.Enumerators;
using Entity.Models.View.FuncionarioViewModels;
using ProdutoEnumerators = Entity.Enumerators.ProdutoEnumerators;

namespace Entity
{
    public partial class Movimento_Produto : System.ComponentModel.INotifyPropertyChanged, ICloneable
    {
        public Movimento_Produto()
        {
            // The defaults here let a fresh line be read, summed and formatted at once. The
            // 1900-01-01 dates stand for "not set".
            Ide = Guid.Empty;
            Movimento__Ide = Guid.Empty;
            // Filial, Produto and the other navigation objects are created empty, not left null,
            // because getters such as Valor_Final_Unitario_Nota read Produto.Preco_Decimal and
            // Produto.Fator straight away.
            this.Filial = new Filial();
            Tipo = string.Empty;
            this.Produto = new Produto();
            Qtde = decimal.Zero;
            Valor_Unit = 0.00M;
            Valor_Total = 0.00M;
            Desc_Valor = 0.00M;
            Valor_Final = 0.00M;
            Base_ICMS = 0.00M;
            Valor_ICMS = 0.00M;
            Base_ICMS_ST = 0.00M;
            Valor_ICMS_ST = 0.00M;
            Valor_PIS = 0.00M;
            Valor_COFINS = 0.00M;
            Valor_Aprox_Trib = 0.00M;
            ICMS_CST = string.Empty;
            PIS_COFINS_ST = string.Empty;
            CFOP = 0;
            CFOP_Original = 0;
            Total_Custo = 0.00M;
            ICMS_Perc = 0.00M;
            Perc_Cred_ICMS = 0.00M;
            Valor_Cred_ICMS = 0.00M;
            ICMS_BCST_MVA = 0.00M;
            ICMS_Perc_ST = 0.00M;
            Valor_Frete = 0.00M;
            Valor_Seguro = 0.00M;
            Valor_Outro = 0.00M;
            Valor_IPI = 0.00M;
            Base_PIS = 0.00M;
            Base_COFINS = 0.00M;
            Base_IPI = 0.00M;
            Perc_IPI = 0.00M;
            ProdutoXML = new Produto();
            listProdutosXML = new List<Produto>();
            Produto__Nome_XML = string.Empty;
            Produto__Codigo_XML = string.Empty;
            // One is a neutral multiplier, so with no box count getQtdeXml returns Qtde_XML
            // unchanged.
            Qtde_Caixas_Com = decimal.One;
            Qtde_XML = decimal.Zero;
            ProdutoQtTribXml = 0.0M;
            Produto__Tipo = string.Empty;
            Produto__Codigo_Grade = string.Empty;
            Produto__Tamanho = 0;
            Produto__Cor = 0;
            Comissao = 0.00M;
            Complemento = string.Empty;
            vBCUFDest = decimal.Zero;
            vBCFCPUFDest = decimal.Zero;
            pFCPUFDest = decimal.Zero;
            pICMSUFDest = decimal.Zero;
            pICMSInter = decimal.Zero;
            pICMSInterPart = decimal.Zero;
            vFCPUFDest = decimal.Zero;
            vICMSUFDest = decimal.Zero;
            vICMSUFRemet = decimal.Zero;
            Relacionado__Ide = Guid.Empty;
            Composicao = new ProdutoComposicao();
            Vendedor = new Funcionario();
            Vendedor__Codigo = 0;
            Tabela_Preco = new TabelaPreco();
            Custo_Atual = decimal.Zero;
            Custo_Novo = decimal.Zero;
            SomaComissao = false;
            // A 1900-01-01 date marks the line as not cancelled, not printed, not posted to stock
            // and not adjusted. The same sentinel is used for each of these dates.
            Cancelado_Data = new DateTime(1900, 1, 1);
            Cancelado_FuncionarioObj = new Funcionario();
            Cancelado_Comentario = string.Empty;
            Save_Machine_Name = string.Empty;
            Save_Versao = string.Empty;
            Impressao_Data = new DateTime(1900, 1, 1);
            Impressao_Por = 0;
            Adicional__Tipo = 0;
            Adicionais = new List<Movimento_Produto>();
            Pedido_Filial = 0;
            // The line starts marked as having its product loaded. The property is NotMapped, so
            // this flag lives only in memory.
            ProdutoCarregado = true;
            Valor_Promocao = decimal.Zero;
            Calcula_Comissao = true;
            Save_Machine_Mac = string.Empty;
            Machine_Mac_Alteracao = string.Empty;
            Machine_Name_Alteracao = string.Empty;
            Liberar_Movimento = 0;
            this.Delivery = new Delivery();
            Delivery__Ide = Guid.Empty;
            vBCFCP = decimal.Zero;
            pFCP = decimal.Zero;
            vFCP = decimal.Zero;
            vBCFCPST = decimal.Zero;
            pFCPST = decimal.Zero;
            vFCPST = decimal.Zero;
            vBCFCPSTRet = decimal.Zero;
            pFCPSTRet = decimal.Zero;
            vFCPSTRet = decimal.Zero;
            CodEnqIPI = 0;
            Contagem_Digitado = 0.00M;
            Base_ICMS_ST_Ret = 0.00M;
            Valor_ICMS_ST_Ret = 0.00M;
            ICMS_Perc_ST_Ret = 0.00M;
            Base_ICMS_ST_Ret_UF_Dest = 0.00M;
            Valor_ICMS_ST_Ret_UF_Dest = 0.00M;
            ICMS_Perc_ST_Ret_UF_Dest = 0.00M;
            DctfNatRecPIS = string.Empty;
            DctfNatRecCofins = string.Empty;
            IPI_CST = string.Empty;
            PIS_CST = string.Empty;
            PIS_Perc = 0.00M;
            COFINS_CST = string.Empty;
            COFINS_Perc = 0.00M;
            // Products default to domestic origin, and the ICMS and ICMS ST base methods default
            // to the MVA mode.
            Origem_Mercadoria = Produto.ORIGEM_MERCADORIA.NACIONAL.toInt();
            CSOSN = string.Empty;
            modBC = (int)Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.ModalidadeBcIcms.Mva;
            modBCST = (int)Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.ModalidadeBcIcmsSt.Mva;
            pRedBC = 0.00M;
            pRedBCST = 0.00M;
            vICMSDeson = 0.00M;
            motDesICMS = (int)Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.MotivoDesoneracao.None;
            vICMSOp = 0.00M;
            pDif = 0.00M;
            vICMSDif = 0.00M;
            ICMS_BC_MVA = 0.00M;
            Efetivado_Estoque = false;
            Efetivado_Estoque_Data = new DateTime(1900, 1, 1);
            Efetivado_Estoque_Por = Guid.Empty;
            Efetivado_Estoque_Machine_Mac = string.Empty;
            Efetivado_Estoque_Machine_Name = string.Empty;
            Efetivado_Estoque_Versao = string.Empty;
            Desefetivado_Estoque = false;
            Desefetivado_Estoque_Data = new DateTime(1900, 1, 1);
            Desefetivado_Estoque_Por = Guid.Empty;
            Desefetivado_Estoque_Machine_Mac = string.Empty;
            Desefetivado_Estoque_Machine_Name = string.Empty;
            Desefetivado_Estoque_Versao = string.Empty;
            Efetivado_Estoque_Bridge = false;
            Desefetivado_Estoque_Bridge = false;
            Data_Lancamento = new DateTime(1900, 1, 1);
            Tipo_Baixa_Composicao = 0;
            Combinacoes = new List<Movimento_Produto>();
            Qtd_Combinacoes_Atual = 0;
            xPed = string.Empty;
            nItemPed = string.Empty;
            IcmsEfetivoBc = decimal.Zero;
            IcmsEfetivoPerc = decimal.Zero;
            IcmsEfetivoPercRedBc = decimal.Zero;
            IcmsEfetivoValor = decimal.Zero;
            ItensKit = new List<Movimento_Produto>();
            DiminuirIcmsDesonerado = true;
            DataAcerto = new DateTime(1900, 1, 1);
            EmprestimoTotalPendente = decimal.Zero;
            QtdeConvertida = decimal.Zero;
            TokenBridge = Guid.Empty;
            AlteradoXml = false;
            AlteradoXmlPor = Guid.Empty;
            MotivoCancelamento__Ide = Guid.Empty;
            NatRecPisCofins = string.Empty;
            FormaPagamentoDesconto = decimal.Zero;
            FormaPagamentoJuros = decimal.Zero;
            IdMercos = 0;
            this.ProdutoPromocao = new ProdutoPromocao();
            // A chained assignment evaluates from right to left, so every name in the chain ends
            // up holding the rightmost value, here 0.00.
            IssOutrasValor =
                IssCppValor =
                IssCsllValor =
                IssIrValor =
                IssInssValor =
                IssCofinsValor =
                IssPisValor =
                IssValor =
                IssOutrasPerc =
                IssCppPerc =
                IssCsllPerc =
                IssIrPerc =
                IssInssPerc =
                IssCofinsPerc =
                IssPisPerc =
                IssPerc =
                ValorComissaoComissionado2 =
                ValorComissaoComissionado1 = CustoMedio = 0.00M;

            IssExigibilidade = IssCodigoDeducao = IssCst = 0;

            IssRetido = false;

            IssDeducao =
                IssProcessoSuspensao = string.Empty;

            this.ProdutoPromocao = new ProdutoPromocao();
            this.ClienteComissionado1 = new Cli_For();
            this.ClienteComissionado2 = new Cli_For();
            this.MovimentoRelacionado__Ide =
                this.ProdutoGrade__Ide = Guid.Empty;
            this.ValorDifal =
                this.ValorAntecipacaoIcms = decimal.Zero;
            this.ValorAproximadoTributosEstadual =
                this.ValorAproximadoTributosMunicipal = 0.00M;
            this.MotivoCancelamento = string.Empty;
            this.MotivoDescontoAcrescimo = string.Empty;
            this.MotivoDescontoAcrescimo__Ide = Guid.Empty;
            this.IcmsStSomaTotal = false;
            this.Adicional__PermiteRemover = false;
            this.QtdeConferencia =
                this.QtdeExpedida =
                this.DimensaoAltura =
                this.DimensaoLargura =
                this.DimensaoProfundidade = decimal.Zero;
            // The record status starts as not applied.
            this.Status = (int)Util.Enumerators.Registro.Status.NaoAplicado;
            InformarIcmsStDesonerado = false;
            ValorIcmsStDesonerado = 0.00M;
            this.MotDesIcmsSt = (int)Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.MotivoDesoneracao.None;
          this.PercFcpDif = this.ValorFcpDif = this.ValorFcpEfet = 0.00M;
            SomaPisSt = SomaCofinsSt = false;

            this.BasePisSt = this.BaseCofinsSt = this.PisPercSt =
                this.CofinsPercSt = this.ValorPisSt = this.ValorCofinsSt = 0.00M;

            this.QtdeConferenciaPedido = this.MargemValorDifPedidoAtual =
                this.MargemQtdeDifPedidoAtual = this.ValorPedidoConferenciaAtual =
                    this.QtdePedidoConferenciaAtual = decimal.Zero;

            this.SaveWeb = false;
            // This timestamp marks when the object was created. setSaveProperties overwrites it on
            // each save outside bridge sync.
            this.DataAlteracao = DateTime.Now;

            this.AdRemIcmsMonofasicoReducao =
                this.CreditoPresumidoValor =
                    this.CreditoPresumidoPerc =
                        this.PercentualDiferimentoMonofasico =
                            this.AdRemIcmsMonofasicoRetido =
                                this.PercentualDestinoAdRemIcmsMonofasicoRetencao =
                                    this.AdRemIcmsMonofasico = 0m;

            this.CodigoBenefRbc = this.CreditoPresumidoCodigoBenef = string.Empty;

            this.AdRemIcmsMonofasicoReducao =
            this.PercentualDiferimentoMonofasico =
                    this.AdRemIcmsMonofasicoRetido = 0m;

            this.Vendedor2 = new FuncionarioForComissaoViewModel();
            this.ComissaoVendedor2 = 0m;

            // Stock is posted by default to the current branch.
            this.FilialEfetivaEstoque = (int)ProdutoEnumerators.FilialEfetivaEstoqueProdutoEnumerator.Atual;

            // The IBS, CBS and IS tax codes all start empty, and the matching rates and amounts
            // below all start at zero.
            this.cIndOpIss = this.nBM = this.cCredPres = this.cClassTribIbsCbs = this.CstIbsCbs = 
                this.cClassTribIs = this.CstIs = this.CodigoBenefUf = string.Empty;

            this.vRedBCBM = this.pRedBCBM = this.vCredPresCbs = this.vCredPresIbs = 
                this.pCredPresCbs = this.pCredPresIbs = this.vBcCredPres = this.vTribCbs = 
                    this.vTribIbsMun = this.vTribIbsUf = this.pAliqCbs = this.pAliqIbsMun = 
                        this.pAliqIbsUf = this.vCbsMonoDif = this.vIbsMonoDif = this.pDifMonoCbs =
                            this.pDifMonoIbs = this.vCbsMonoRet = this.vIbsMonoRet = this.adRemCbsRet =
                                this.adRemIbsRet = this.vCbsMonoReten = this.vIbsMonoReten = this.adRemCbsReten =
                                    this.adRemIbsReten = this.vCbsMono = this.vIbsMono = this.adRemCbs =
                                        this.adRemIbs = this.vCbs = this.pAliqEfetCbs = this.pRedAliqCbs =
                                               this.vDevTribCbs = this.vDifCbs = this.pDifCbs = this.pCbs =
                                                    this.vIbsMun = this.pAliqEfetIbsMun = this.pRedAliqIbsMun =
                                                        this.vDevTribIbsMun = this.vDifIbsMun = this.pDifIbsMun = 
                                                            this.pIbsMun = this.vIbsUf = this.pAliqEfetIbsUf =
                                                                this.pRedAliqIbsUf = this.vDevTribIbsUf = 
                                                                    this.vDifIbsUf = this.pDifIbsUf = this.pIbsUf = 
                                                                        this.vBcIbsCbs = this.vIs = this.vBcIs = 
                                                                            this.pIsEspec = this.pIs = this.QtdePromocaoCresceVendas =
                                                                                this.DescontoValeComprasCresceVendas = this.IrrfValor = 
                                                                                    this.IrrfPerc = this.CsllValor = this.CsllPerc = 0.00M;
            
            this.MovimentoDevolvido__Ide = System.Guid.Empty;

            this.TribIssqn = (int)Entity.Enumerators.DfeEnumerators.TipoIssqnMunicipalEnumerator.None;
            // By default the ISSQN is not retained and there is no municipal taxation type.
            this.TpRetIssqn = (int)Entity.Enumerators.DfeEnumerators.TipoRetencaoIssqnEnumerator.NaoRetido;
            this.TpImunidade = (int)Entity.Enumerators.DfeEnumerators.TipoImunidadeIssqnEnumerator.ImunidadeNaoInformadoNotaOrigem;

        }

        /// <summary>
        /// This is null when the line has no order (encomenda) attached. The members below check
        /// for null before reading it.
        /// </summary>
        public MovimentoProdutoEncomenda MovimentoProdutoEncomenda { get; set; }
        /// <summary>
        /// Returns Guid.Empty when no order is attached, so callers can compare Guids without a
        /// null check.
        /// </summary>
        public Guid getIdeMovProdutoEncomenda()
        {
            return this.MovimentoProdutoEncomenda == null ? Guid.Empty : this.MovimentoProdutoEncomenda.Ide;
        }
        /// <summary>
        /// This is false when the order object is null, and also when it exists but its Ide is
        /// empty. An unsaved order therefore does not count.
        /// </summary>
        public bool hasEncomenda()
        {
            return this.MovimentoProdutoEncomenda?.Ide.isNotEmpty() ?? false;
        }
        /// <summary>
        /// Formats the ordered quantity with the product's quantity mask. Without an order it
        /// returns the literal "0", which skips the mask.
        /// </summary>
        public string getQtdeWithMaskEncomendada
        {
            get
            {
                return this.MovimentoProdutoEncomenda?.Qtde.ToString(this.Produto.getMaskQtde) ?? "0";
            }
        }

        public MovimentoProdutoEntrega MovimentoProdutoEntrega { get; set; }
        /// <summary>
        /// Products whose Fator is zero or negative use the delivery object's own formatted
        /// quantity, or an empty string when there is no delivery. Otherwise the raw delivered
        /// quantity, or zero, is converted through Produto.getQtdeFator and formatted to
        /// Qtde_Decimal places.
        /// </summary>
        public string getQtdeOrQtdeEntregueViaFatorMovimentoProdutoEntrega
        {
            get
            {
                return this.Produto.Fator.isNotGreaterThanZero() ? this.MovimentoProdutoEntrega?.getQtdeEntrege ?? string.Empty : this.Produto.getQtdeFator(this.MovimentoProdutoEntrega?.QtdeEntregue ?? decimal.Zero).toStringFormat(this.Produto.Qtde_Decimal);
            }
        }
        /// <summary>
        /// Works like the delivered-quantity getter but reads the quantity still pending
        /// reservation. A missing delivery gives an empty string or a converted zero, depending on
        /// Fator.
        /// </summary>
        public string getQtdeOrQtdePendenteViaFatorMovimentoProdutoEntrega
        {
            get
            {
                return this.Produto.Fator.isNotGreaterThanZero() ? this.MovimentoProdutoEntrega?.getQtdePendenteReservar ?? string.Empty : this.Produto.getQtdeFator(this.MovimentoProdutoEntrega?.QtdePendenteReservar ?? decimal.Zero).toStringFormat(this.Produto.Qtde_Decimal);
            }
        }
        /// <summary>
        /// Works like the two getters above but reads the final balance quantity of the delivery.
        /// </summary>
        public string getQtdeOrQtdeSaldoFinalViaFatorMovimentoProdutoEntrega
        {
            get
            {
                return this.Produto.Fator.isNotGreaterThanZero() ? this.MovimentoProdutoEntrega?.getQtdeSaldoFinal ?? string.Empty : this.Produto.getQtdeFator(this.MovimentoProdutoEntrega?.QtdeSaldoFinal ?? decimal.Zero).toStringFormat(this.Produto.Qtde_Decimal);
            }
        }

        /// <summary>
        /// Fills save metadata from the current login. Call it just before persisting. The whole
        /// method does nothing while a bridge sync is running, so synced lines keep the values they
        /// arrived with.
        /// </summary>
        public void setSaveProperties()
        {
            if (!Login.get.IsSyncBridge)
            {
                // The save machine name and MAC are written only when empty. The first save's
                // machine sticks. Names are cut to 20 characters.
                if (this.Save_Machine_Name.isEmpty())
                    this.Save_Machine_Name = Login.get.Machine_Name.formatMaxLenght(20);

                if (this.Save_Machine_Mac.isEmpty())
                    this.Save_Machine_Mac = Login.get.Machine_Mac;

                // This check must run before TokenBridge is overwritten further down. The version
                // is recorded only while the line has no bridge token yet.
                if (this.TokenBridge.isEmpty())
                    this.Save_Versao = Login.get.AppVersion;

                // Sets the posting date only if it still holds the default date, so later saves
                // keep the original posting date.
                if (this.Data_Lancamento.isDefaultDate())
                    this.Data_Lancamento = DateTime.Now;

                // Each save clears the web flag and refreshes the change timestamp and bridge
                // token.
                this.SaveWeb = false;
                this.DataAlteracao = DateTime.Now;
                this.TokenBridge = Login.get.TokenBridge;

                // The change machine is updated on every save of an active line. For a line whose
                // Tipo is CANCELADO, it is written only if still empty, so the machine that
                // cancelled the line is kept.
                if (this.Tipo.isNotEquals(Movimento_Produto.TIPO.CANCELADO.toStringDescription()) || this.Machine_Name_Alteracao.isEmpty())
                {
                    this.Machine_Mac_Alteracao = Login.get.Machine_Mac;
                    this.Machine_Name_Alteracao = Login.get.Machine_Name.formatMaxLenght(20);
                }
            }
        }

        public decimal Perc_IPI { get; set; }

        public decimal Lucro_valor { get; set; }

        [DataMember]
        public int Qtd_Combinacoes_Atual { get; set; }

        /// <summary>
        /// Each retained-value getter returns its tax amount only when IssRetido is set, and zero
        /// otherwise. Unset retention therefore never adds to totals.
        /// </summary>
        public decimal getIssRetidoValor() { return this.IssRetido ? this.IssValor : decimal.Zero; }
        public decimal getPisRetidoValor() { return this.IssRetido ? this.IssPisValor : decimal.Zero; }
        public decimal getCofinsRetidoValor() { return this.IssRetido ? this.IssCofinsValor : decimal.Zero; }
        public decimal getInssRetidoValor() { return this.IssRetido ? this.IssInssValor : decimal.Zero; }
        public decimal getIrRetidoValor() { return this.IssRetido ? this.IssIrValor : decimal.Zero; }
        public decimal getCsllRetidoValor() { return this.IssRetido ? this.IssCsllValor : decimal.Zero; }
        public decimal getCppRetidoValor() { return this.IssRetido ? this.IssCppValor : decimal.Zero; }
        public decimal getOutrasRetidoValor() { return this.IssRetido ? this.IssOutrasValor : decimal.Zero; }
        public decimal getRetidoValor() { return this.IssRetido ? this.IssValor : decimal.Zero; }
        /// <summary>
        /// Sums the eight retained components. For example, with IssRetido true, IssValor 5.00,
        /// IssPisValor 0.65 and the rest zero, the total is 5.65. With IssRetido false it is 0.
        /// </summary>
        public decimal getTotalRetidoValor() { return this.getIssRetidoValor() + this.getPisRetidoValor() + this.getCofinsRetidoValor() + this.getInssRetidoValor() + this.getIrRetidoValor() + this.getCsllRetidoValor() + this.getCppRetidoValor() + this.getOutrasRetidoValor(); }

        public List<Movimento_Produto> ItensKit { get; set; }
        /// <summary>
        /// Builds a new list each call, keeping only kit items whose Tipo equals the KIT
        /// description. ItensKit must not be null, which the constructor ensures.
        /// </summary>
        public List<Movimento_Produto> ItensKitNaoCancelados { get { return this.ItensKit.Where(i => i.Tipo.Equals(Movimento_Produto.TIPO.KIT.toStringDescription())).ToList(); } }

        public decimal QtdeExpedida { get; set; }
        /// <summary>
        /// Quantity still to be shipped. For example, Qtde 10 and QtdeExpedida 4 give 6. If more
        /// than Qtde is shipped, the result goes negative.
        /// </summary>
        public decimal SaldoQtdeExpedida { get { return this.Qtde - this.QtdeExpedida; } }
        public string getSaldoQtdeExpedida { get { return this.SaldoQtdeExpedida.toStringFormat(this.Produto.Qtde_Decimal); } }
        public string getQtdeExpedida { get { return this.QtdeExpedida.ToString(this.Produto.getMaskQtde); } }
        /// <summary>
        /// When the product has a positive Fator, the shipped quantity is shown converted through
        /// getQtdeFator. Otherwise it is shown raw, and both paths use Qtde_Decimal places.
        /// </summary>
        public string getQtdeExpedidaOrQtdeExpedidaViaFatorConversao
        {
            get
            {
                return this.Produto.Fator.isGreaterThanZero() ? this.Produto.getQtdeFator(this.QtdeExpedida).toStringFormat(this.Produto.Qtde_Decimal) : this.QtdeExpedida.toStringFormat(this.Produto.Qtde_Decimal);
            }
        }
        /// <summary>
        /// Applies the same Fator rule to the remaining balance (SaldoQtdeExpedida).
        /// </summary>
        public string getSaldoQtdeExpedidaOrSaldoQtdeExpedidaViaFatorConversao
        {
            get
            {
                return this.Produto.Fator.isGreaterThanZero() ? this.Produto.getQtdeFator(this.SaldoQtdeExpedida).toStringFormat(this.Produto.Qtde_Decimal) : this.SaldoQtdeExpedida.toStringFormat(this.Produto.Qtde_Decimal);
            }
        }

        public int Indice_Complemento { get; set; }

        public Cli_For ClienteComissionado1 { get; set; }
        public Cli_For ClienteComissionado2 { get; set; }

        public Produto ProdutoXML { get; set; }
        public List<Produto> listProdutosXML { get; set; }

        /// <summary>
        /// listProdutosXML is created by the constructor. Setting it to null makes this count
        /// throw.
        /// </summary>
        public int QtdeListProdutoXml { get { return this.listProdutosXML.Count; } }

        public string Produto__Nome_XML { get; set; }
        public string Produto__Codigo_XML { get; set; }
        public decimal Qtde_Caixas_Com { get; set; }
        public decimal Qtde_XML { get; set; }
        /// <summary>
        /// Box count times units per box. For example, Qtde_XML 3 with Qtde_Caixas_Com 12 gives 36.
        /// A box count of zero is treated as one, so the result is never forced to zero.
        /// </summary>
        public decimal getQtdeXml { get { return this.Qtde_XML * (this.Qtde_Caixas_Com.Equals(decimal.Zero) ? decimal.One : this.Qtde_Caixas_Com); } }
        public decimal ProdutoQtTribXml { get; set; }

        [NotMapped]
        public bool ProdutoCarregado { get; set; }

        /// <summary>
        /// The attribute targets the event's backing field, so subscribed handlers are not
        /// serialized with the line.
        /// </summary>
        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public decimal Custo_Atual { get; set; }

        public decimal Custo_Novo { get; set; }

        public bool Ignorar_Desconto_Custo { get; set; }

        public bool AdicionarDifalAntecipacaoIcmsCusto { get; set; }

        /// <summary>
        /// Unit value as shown on the invoice. Returns 0 unless Qtde is positive.
        /// </summary>
        public decimal Valor_Final_Unitario_Nota
        {
            get
            {
                if (this.Qtde.isGreaterThanZero())
                {
                    decimal returnValue = default(decimal);

                    // The unit price is first rounded to the product's price decimals, away from
                    // zero. For example, 10.005 at 2 places becomes 10.01.
                    returnValue += decimal.Round(this.Valor_Unit, Convert.ToInt32(this.Produto.Preco_Decimal), MidpointRounding.AwayFromZero);
                    returnValue += this.getValorUnitSt;
                    returnValue += this.getValorUnitIpi;
                    returnValue += this.getValorUnitFrete;
                    // Other expenses, insurance and FCP ST are added as the amounts
                    // calcValorDesconto derives from Valor_Unit and each percentage, at the same
                    // rounding.
                    returnValue += this.Valor_Unit.calcValorDesconto(this.getOutro_Perc, Convert.ToInt32(this.Produto.Preco_Decimal), MidpointRounding.AwayFromZero);
                    returnValue += this.Valor_Unit.calcValorDesconto(this.getSeguro_Perc, Convert.ToInt32(this.Produto.Preco_Decimal), MidpointRounding.AwayFromZero);
                    returnValue += this.Valor_Unit.calcValorDesconto(this.getValorFcpStPerc, Convert.ToInt32(this.Produto.Preco_Decimal), MidpointRounding.AwayFromZero);
                    // vIs is added as stored, without the percentage step used for the three lines
                    // above.
                    returnValue += this.vIs;

                    return returnValue;
                }
                else return 0M;
            }
        }

        /// <summary>
        /// Unit cost used for margins. It starts from the invoice unit value and returns 0 when
        /// Qtde is not positive.
        /// </summary>
        public decimal Valor_Final_Unitario
        {
            get
            {
                if (this.Qtde.isGreaterThanZero())
                {
                    decimal returnValue = this.Valor_Final_Unitario_Nota;

                    // The discount is taken off unless Ignorar_Desconto_Custo is set.
                    if (!this.Ignorar_Desconto_Custo)
                        returnValue -= this.Valor_Unit.calcValorDesconto(this.Desc_Perc, Convert.ToInt32(this.Produto.Preco_Decimal), MidpointRounding.AwayFromZero);

                    // DIFAL and ICMS anticipation are added only when the flag asks for them to
                    // count in cost.
                    if (this.AdicionarDifalAntecipacaoIcmsCusto)
                    {
                        returnValue += this.Valor_Unit.calcValorDesconto(this.getDifalPerc, Convert.ToInt32(this.Produto.Preco_Decimal), MidpointRounding.AwayFromZero);
                        returnValue += this.Valor_Unit.calcValorDesconto(this.getValorAntecipacaoIcmsPerc, Convert.ToInt32(this.Produto.Preco_Decimal), MidpointRounding.AwayFromZero);
                    }

                    return returnValue;
                }
                else return 0M;
            }
        }

        /// <summary>
        /// Margin over the current cost as a percentage of the final unit value. For example, a
        /// final value of 20 and Custo_Atual 15 give Dif_Valor 5, which is 25. A zero final value
        /// returns 0 instead of dividing by zero.
        /// </summary>
        public decimal Dif_Perc
        {
            get
            {
                if (this.Valor_Final_Unitario != 0)
                {
                    return (this.Dif_Valor / this.Valor_Final_Unitario) * 100;
                }
                else return 0;
            }
            private set { }
        }

        public decimal Dif_Valor { get { return this.Valor_Final_Unitario - this.Custo_Atual; } }

        /// <summary>
        /// Same calculation as Dif_Perc but against Custo_Novo, guarded the same way for a zero
        /// final value.
        /// </summary>
        public decimal DifPercMedio => this.Valor_Final_Unitario.isNotZero() ? this.DifValorMedio / this.Valor_Final_Unitario * 100 : 0M;

        public decimal DifValorMedio => this.Valor_Final_Unitario - this.Custo_Novo;

        /// <summary>
        /// Builds a new list each call with only the product prices whose table is a sale table.
        /// </summary>
        public List<ProdutoPreco> Produto__Precos
        {
            get
            {
                return this.Produto.Precos.Where(i => i.TabelaPreco.isTabelaVenda()).ToList();
            }
        }

        /// <summary>
        /// Takes the first sale price, or an empty ProdutoPreco when there is none, so callers
        /// never get null.
        /// </summary>
        public ProdutoPreco ProdutoPrecoUnico
        {
            get
            {
                return this.Produto__Precos.FirstOrDefault() ?? new ProdutoPreco();
            }
        }

        /// <summary>
        /// MemberwiseClone is shallow. The copy shares Produto, Vendedor, the lists and every other
        /// reference with the original, so changing an item in one shows in the other.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Copies the whole line through Converter.Clone. Vendedor, Adicionais and Combinacoes are
        /// then each cloned with their own Converter.Clone call and assigned over what the first
        /// copy held.
        /// </summary>
        public object NewClone()
        {
            var newObj = (Movimento_Produto)Converter.Clone(this);
            newObj.Vendedor = (Funcionario)Converter.Clone(this.Vendedor);
            newObj.Adicionais = (List<Movimento_Produto>)Converter.Clone(this.Adicionais);
            newObj.Combinacoes = (List<Movimento_Produto>)Converter.Clone(this.Combinacoes);
            return newObj;
        }
    }
}
