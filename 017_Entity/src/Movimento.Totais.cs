/*
 * Part of the Movimento class: read-only values built from the movement's stored totals, active
 * payments, product lines and fiscal documents. These include visibility strings for delivery
 * tiles, received and change amounts, net totals after discounts and commissions, tax and weight
 * sums, and flat accessors onto the NFCe, NFe, CFe and NFSe objects. Most values are recomputed on
 * every read from ProdutosOnlyEntradaSaida or FinanceiroOnlyAtivos, so nothing is cached.
 * ProdutosForNFe builds the item list for an invoice: when a kit or composition is marked to be
 * split, it clones the lines, puts the parts in place of the parent, copies the parent's tax codes
 * onto them and shares out its money values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.CustomClasses;
using System.Runtime.Serialization;
using Util;
using Util.Extensions;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Entity {

    public partial class Movimento : ICloneable {

        #region Rotinas para campos alterados
        /// <summary>
        /// True only for a delivery movement whose Delivery_Status holds the matching status code;
        /// the two properties below follow the same pattern for cancellation states.
        /// </summary>
        public bool isAguardandoConfirmacao() => isDelivery() && Delivery_Status.Equals((int)Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_CONFIRMACAO);//Novo pedido delivery)
        public bool isAguardandoCancelamento() => isDelivery() && Delivery_Status.Equals((int)Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_CANCELAMENTO);
        public bool isSolicitandoCancelamento() => isDelivery() && Delivery_Status.Equals((int)Movimento_Delivery_Status.DELIVERY_STATUS.SOLICITANDO_CANCELAMENTO);
        /// <summary>
        /// The courier area shows when a registered courier is set, an iFood courier name is
        /// present or the order is picked up in store; otherwise it is "Hidden", unlike the icon
        /// properties below, which use "Collapsed".
        /// </summary>
        public string isEntregadorVisible { get => Delivery.Entregador.Ide.isNotEmpty() || RetiradaLoja || Delivery.EntregadorIfood.isNotEmpty() ? "Visible" : "Hidden"; }
        public string isShopIconVisible { get => RetiradaLoja ? "Visible" : "Collapsed"; }
        public string isCarIconVisible { get => Delivery.Entregador.Ide.isNotEmpty() || Delivery.EntregadorIfood.isNotEmpty() ? "Visible" : "Collapsed"; }
        /// <summary>
        /// Pickup in store shows "NO LOCAL"; otherwise the registered courier's name, falling back
        /// to EntregadorIfood when that name is empty.
        /// </summary>
        public string getEntregadorNomeTileDelivery { get => RetiradaLoja ? "NO LOCAL" : Delivery.Entregador.Nome.isEmpty() ? Delivery.EntregadorIfood : Delivery.Entregador.Nome; }
        public string getObs { get => Observacao; }
        public string getStrValor_TotalGourmet { get => Total_Final.ToString("n2"); }
        public string getStrRecebidoGourmet {
            get {
                // Change and credit entries are not money received; this is the same five-type
                // list as in getTrocoGourmet, and the two must stay in step.
                List<string> tipoNaoPermitidosNaSoma = new List<string>() {
                    Financeiro_Conta.TIPO.TROCO.toStringDescription(),
                    Financeiro_Conta.TIPO.CREDITO_DE_TROCA.toStringDescription(),
                    Financeiro_Conta.TIPO.CREDITO_DE_DEVOLUCAO.toStringDescription(),
                    Financeiro_Conta.TIPO.CREDITO_GERADO_TROCA_MAIOR.toStringDescription(),
                    Financeiro_Conta.TIPO.GERAR_CREDITO.toStringDescription()
                };
                // Sums the remaining active entries, rounds with getRound and formats with two
                // decimals; e.g. a cash entry of 100 plus a TROCO entry of 15 gives "100.00",
                // since the TROCO entry is skipped.
                return FinanceiroOnlyAtivos.Where(i => !tipoNaoPermitidosNaSoma.Contains(i.Tipo)).Sum(i => i.Valor).getRound().ToString("n2");
            }
        }
        public decimal getTrocoGourmet {
            get {
                List<string> tipoNaoPermitidosNaSoma = new List<string>() {
                    Financeiro_Conta.TIPO.TROCO.toStringDescription(),
                    Financeiro_Conta.TIPO.CREDITO_DE_TROCA.toStringDescription(),
                    Financeiro_Conta.TIPO.CREDITO_DE_DEVOLUCAO.toStringDescription(),
                    Financeiro_Conta.TIPO.GERAR_CREDITO.toStringDescription(),
                    Financeiro_Conta.TIPO.CREDITO_GERADO_TROCA_MAIOR.toStringDescription()
                };
                decimal recebido = FinanceiroOnlyAtivos.Where(i => !tipoNaoPermitidosNaSoma.Contains(i.Tipo)).Sum(i => i.Valor).getRound();
                // Change is computed only once something has been received: received 100,
                // Total_Final 85 and no exchange value give 15; with nothing received it is 0
                // rather than minus the total.
                decimal aux = recebido.isGreaterThanZero() ? (recebido - Total_Final - getTroca__Total_Final) : 0;
                // A shortfall stays negative, so getStrTrocoOrFaltaDelivery reads "Falta: " for it.
                return aux;
            }
        }
        public string getStrTrocoGourmet { get => getTrocoGourmet.ToString("n2"); }
        /// <summary>
        /// Zero counts as "Troco: ", so an order with nothing received yet is not labeled as owing.
        /// </summary>
        public string getStrTrocoOrFaltaDelivery { get => getTrocoGourmet.isGreaterThanEqualToZero() ? "Troco: " : "Falta: "; }
        public string isDeliveryIdeVisible { get => Delivery.Ide.isNotEmpty() ? "Visible" : "Hidden"; }
        public string getIdDelivery { get => Delivery.Id.toString(); }
        /// <summary>
        /// Shown only when the delivery has an Ide and its Data is still the default date.
        /// </summary>
        public string isDeliveryVisible { get => Delivery.Ide.isNotEmpty() && Delivery.Data.isDefaultDate() ? "Visible" : "Hidden"; }
        /// <summary>
        /// Formats as "table number - nickname or client name".
        /// </summary>
        public string getNumeroComandaComIdentificacao { get => $"{Movimento_Mesa.Mesa.Numero} - {getApelidoComandaOuNomeCliente}"; }
        #endregion

        #region Rotinas para impressao grafica
        /// <summary>
        /// Chama o clone com a propriedade DataMember == true
        /// </summary>
        [DataMember]
        public decimal getTotalPorPessoaGourmet => getValor_Por_Pessoa;
        #endregion

        /// <summary>
        /// The whole object is deep-copied first, then each listed child is replaced with its own
        /// deepClone of the original's child; a child not listed here gets only what the first
        /// deepClone gives it.
        /// </summary>
        public object Clone() {
            Movimento movCopy = this.deepClone();
            movCopy.Filial = Filial.deepClone();
            movCopy.Cli_For = Cli_For.deepClone();
            movCopy.Produtos = Produtos.deepClone();
            movCopy.Financeiro = Financeiro.deepClone();
            movCopy.Movimento_Mesa = Movimento_Mesa.deepClone();
            movCopy.Movimento_OS = Movimento_OS.deepClone();
            movCopy.NFCe = NFCe.deepClone();
            movCopy.NFe = NFe.deepClone();
            movCopy.CFe = CFe.deepClone();
            movCopy.MDFe = MDFe.deepClone();
            movCopy.NFSe = NFSe.deepClone();
            return movCopy;
        }

        /// <summary>
        /// Stores the freight mode code and value as given; Valor_Frete is what getTotais reports
        /// as "Taxa de entrega".
        /// </summary>
        public void informarFrete(int tipoFrete, decimal vFrete) {
            try {
                Frete_Tipo = tipoFrete;
                Valor_Frete = vFrete;
            } catch (Exception) {
                throw;
            }
        }

        //Para funcionar nos emails gerado pelo semi
        public decimal getTotalAcrescimosSemComissao() => Total_Final - (Total_Comissao + getTotalProdutoMenosComissao);
        /// <summary>
        /// Commission as a percentage of getTotalLiquidoProdutos, to two decimals; a zero
        /// commission returns 0 without calling calcPercByValor.
        /// </summary>
        public decimal getPercentualComissao() => Total_Comissao.isZero() ? 0 : Total_Comissao.calcPercByValor(getTotalLiquidoProdutos(), 2);
        public decimal getTotalFinalWithDescontoAndTroca => Total_Final - getTroca__Total_Final;
        /// <summary>
        /// Total of manual discount, payment-method discount, promotion and CresceVendas voucher
        /// discount; e.g. 5 + 2 + 3 + 0 = 10. It is serialized as a data member.
        /// </summary>
        [DataMember]
        public decimal getTotalDescontoAndPromocao => Total_Desconto + FormaPagamentoTotalDesconto + Total_Promocao + TotalDescontoValeComprasCresceVendas;
        /// <summary>
        /// Subtracts only the commission of lines flagged SomaComissao, not Total_Comissao.
        /// </summary>
        public decimal getTotalProdutoMenosPromocaoAndComissaoQueSomar => Total_Produtos - Total_Promocao - getTotalComissaoSoma;
        public decimal getTotalProdutoMenosDescontoAndComissaoQueSomar => getTotalProdutoMenosDescontoTotal - getTotalComissaoSoma;

        /// <summary>
        /// Products less every discount source; e.g. 100 - 10 = 90. The next property subtracts
        /// getTotal_Comissao, whereas getTotalProdutoMenosDescontoAndComissaoQueSomar subtracts
        /// only the summed commission.
        /// </summary>
        public decimal getTotalProdutoMenosDescontoTotal => Total_Produtos - getTotalDescontoAndPromocao;
        public decimal getTotalProdutoMenosDescontoAndComissaoTotal => getTotalProdutoMenosDescontoTotal - getTotal_Comissao;

        /// <summary>
        /// Each of these three subtracts a single discount source, leaving the others in.
        /// </summary>
        public decimal getTotalProdutoMenosDesconto => Total_Produtos - Total_Desconto;
        public decimal getTotalProdutoMenosDescontoPromocao => Total_Produtos - Total_Promocao;
        public decimal getTotalProdutoMenosDescontoFormaPagamento => Total_Produtos - FormaPagamentoTotalDesconto;
        /// <summary>
        /// Products less all discounts, plus other surcharges, less summed commission; e.g. 100 -
        /// 10 + 5 - 2 = 93.
        /// </summary>
        public decimal getTotalProdutoComDescontoTotalAndAcrescimoTotal => Total_Produtos - getTotalDescontoAndPromocao + Valor_Outro - getTotalComissaoSoma;
        /// <summary>
        /// Difference between the line totals rebuilt from the discounted unit price and the stored
        /// net line totals; positive when the unit-price-based sum is larger.
        /// </summary>
        public decimal getTotalProdutoAjustadoComDiferencaValorUnitDesc {
            get {
                decimal TotalVenda = ProdutosOnlyEntradaSaida.Sum(i => i.getValorTotalMenosDescontoTotal);
                decimal TotalVendaBaseadoNoValorUnitario = ProdutosOnlyEntradaSaida.Sum(i => i.ValorTotalBaseadoNoValorUnitComDesconto);
                return TotalVendaBaseadoNoValorUnitario - TotalVenda;
            }
        }
        public decimal getTotalProdutosAjustadoComValorUnitDesc => ProdutosOnlyEntradaSaida.Sum(i => i.ValorTotalBaseadoNoValorUnitComDesconto);
        public decimal getTotalProdutoMenosComissao => Total_Produtos - getTotalComissaoSoma;
        /// <summary>
        /// Only lines with SomaComissao add their commission here.
        /// </summary>
        public decimal getTotalComissaoSoma => ProdutosOnlyEntradaSaida.Where(i => i.SomaComissao).Sum(i => i.getTotalComissao());

        /// <summary>
        /// FCP total: own FCP as filtered by getValorFcp, plus FCP under ST and FCP under ST
        /// withheld.
        /// </summary>
        public decimal getTotalTodosFcp() => (getValorFcp() + vFCPST + vFCPSTRet);
        /// <summary>
        /// Returns vFCP for a final consumer or when vFCP is positive; otherwise 0, so a zero or
        /// negative vFCP outside final-consumer sales counts as zero.
        /// </summary>
        public decimal getValorFcp() => (isConsumidorFinal() || vFCP.isGreaterThanZero()) ? vFCP : 0;

        /// <summary>
        /// Retorna total ipi somente quando NFe de devolução.
        /// </summary>
        public decimal getTotalIPIDevol { get => Dados_NFe.Modelo == (int)Movimento_NFe.MODELO.NFe && Dados_NFe.Finalidade == (int)Movimento_NFe.FINALIDADE.Devolucao ? Valor_IPI : 0; }

        /// <summary>
        /// Se a NFe e nao tiver valor de devolução, se é NFCe. Retornar 0 valor_ipi ou entao retorna o valor real
        /// </summary>
        public decimal getValor_IPINFe { get => checkExigeImpostoDevol() || Dados_NFe.isNfce() ? 0 : Valor_IPI; }

        /// <summary>
        /// Empty only for exactly 1900-01-01 at midnight; any other value is shown as dd/MM/yyyy.
        /// </summary>
        public string getStr_Pedido_Previsao { get => Pedido_Previsao.Equals(new DateTime(1900, 1, 1)) ? string.Empty : Pedido_Previsao.ToString("dd/MM/yyyy"); }

        /// <summary>
        /// Weights come from the product record times the line quantity, over entry and exit lines
        /// only.
        /// </summary>
        public decimal getTotalPesoBruto => ProdutosOnlyEntradaSaida.Sum(i => i.Produto.Peso_Bruto * i.Qtde);
        public decimal getTotalPesoLiquido => ProdutosOnlyEntradaSaida.Sum(i => i.Produto.Peso_Liquido * i.Qtde);
        public decimal getBasePisSt => ProdutosOnlyEntradaSaida.Sum(i => i.BasePisSt);
        public decimal getBaseCofinsSt => ProdutosOnlyEntradaSaida.Sum(i => i.BaseCofinsSt);

        //Informações do cupom brinde
        //Estes valor estarão no primeiro produto do movimento
        public decimal ValorDescontoMaisPromocao { get; set; }
        public decimal ValorTotalVenda { get; set; }
        public decimal ValorTotalComissao { get; set; }


        /// <summary>
        /// Settable and separate from getModo_Consumo, which never reads it.
        /// </summary>
        public string Modo_Consumo { get; set; }
        /// <summary>
        /// A table assignment wins over delivery; anything that is neither is counter service.
        /// </summary>
        public string getModo_Consumo {
            get {
                if (!Movimento_Mesa.Mesa.Ide.Equals(Guid.Empty))
                    return MovimentoWrapper.MODO_CONSUMO.MESA.toStringDescription();
                if (!isNotDelivery())
                    return MovimentoWrapper.MODO_CONSUMO.DELIVERY.toStringDescription();
                else
                    return MovimentoWrapper.MODO_CONSUMO.BALCAO.toStringDescription();
            }
        }
        /// <summary>
        /// Product, discount, promotion and couvert totals are summed from the lines into locals
        /// that hide the fields of the same names, while surcharges, freight and final value come
        /// from the fields. Qtde counts lines, not units. The eleven rows always come in this
        /// order.
        /// </summary>
        public List<Totais_Movimento> getTotais() {
            int Qtde = ProdutosOnlyEntradaSaida.Count;
            decimal Total_Produtos = ProdutosOnlyEntradaSaida.Sum(i => i.Valor_Total);
            decimal Total_Comissao = getTotal_Comissao;
            decimal Total_Desconto = ProdutosOnlyEntradaSaida.Sum(i => i.Desc_Valor);
            decimal Total_Promocao = ProdutosOnlyEntradaSaida.Sum(i => i.Valor_Promocao);
            decimal Total_Couvert = ProdutosOnlyEntradaSaida.Where(i => i.Produto.Produto_Couvert).Sum(i => i.Valor_Total);
            List<Totais_Movimento> lst = new List<Totais_Movimento>() {
                new Totais_Movimento { Descricao = "Qtde de produtos", Valor = Qtde.ToString() },             
                new Totais_Movimento { Descricao = "Valor total de produtos", Valor = Total_Produtos.ToString("n2") },
                new Totais_Movimento { Descricao = "Valor total de comissões", Valor = Total_Comissao.ToString("n2") },
                new Totais_Movimento { Descricao = "Valor total de couvert", Valor = Total_Couvert.ToString("n2") },
                new Totais_Movimento { Descricao = "Valor total de descontos", Valor = Total_Desconto.ToString("n2") },
                new Totais_Movimento { Descricao = "Valor total desconto promoção", Valor = Total_Promocao.ToString("n2") },
                new Totais_Movimento { Descricao = "Valor total de acréscimos", Valor = Valor_Outro.ToString("n2") },
                new Totais_Movimento { Descricao = "Pessoas na mesa", Valor = Movimento_Mesa.Qtde_Pessoas.ToString("f0") },
                new Totais_Movimento { Descricao = "Taxa de entrega", Valor = Valor_Frete.ToString("n2") },
                new Totais_Movimento { Descricao = "Valor por pessoa", Valor = getTotalPorPessoaGourmet.ToString("n2") },
                new Totais_Movimento { Descricao = "Valor final", Valor = Total_Final.ToString("n2") }
            };
            return lst;
        }

        #region Propriedades nova implementacao (Dao)

        /// <summary>
        /// Reads and writes the name on Cli_For itself, so setting it changes the client object
        /// this movement points to.
        /// </summary>
        public string Cliente__Nome { get => Cli_For.Nome; set => Cli_For.Nome = value; }

        /// <summary>
        /// The empty private setter discards any value, so the property only reports Dados_NFe's
        /// situation.
        /// </summary>
        public string Movimento_NFe__getNFe_Situacao { get => Dados_NFe.getNFe_Situacao; private set { } }
        /// <summary>
        /// Each Xxx__Yyy property reads and writes the member of the same name on the NFCe or NFe
        /// object, letting the document's fields be handled flat on Movimento.
        /// </summary>
        public int NFCe__Tipo_Emissao { get => NFCe.Tipo_Emissao; set => NFCe.Tipo_Emissao = value; }
        public int NFCe__Codigo_Status { get => NFCe.Codigo_Status; set => NFCe.Codigo_Status = value; }
        public int NFe__Codigo_Status { get => NFe.Codigo_Status; set => NFe.Codigo_Status = value; }
        public bool NFCe__Cancelado { get => NFCe.Cancelado; set => NFCe.Cancelado = value; }
        public bool NFe__Cancelado { get => NFe.Cancelado; set => NFe.Cancelado = value; }
        public int NFe__Tipo_Emissao { get => NFe.Tipo_Emissao; set => NFe.Tipo_Emissao = value; }
        public bool NFe__Inutilizado { get => NFe.Inutilizada; set => NFe.Inutilizada = value; }
        public bool NFCe__Inutilizado { get => NFCe.Inutilizada; set => NFCe.Inutilizada = value; }

        /// <summary>
        /// Formats as series-number, e.g. series 1, number 123 gives "1-123"; empty when the number
        /// is zero or less. The NFe and CFe versions work the same.
        /// </summary>
        public string getStr_NFCe { get => NFCe.Numero_Nota.isGreaterThanZero() ? $"{NFCe.Serie}-{NFCe.Numero_Nota}" : string.Empty; }
        public string getStr_NFe { get => NFe.Numero_Nota.isGreaterThanZero() ? $"{NFe.Serie}-{NFe.Numero_Nota}" : string.Empty; }
        /// <summary>
        /// Same series-number text as getStrNfceOrCfe, taken from Dados_NFe.
        /// </summary>
        public string createFakeNumeroLote() => Dados_NFe.Numero_Nota.isGreaterThanZero() ? $"{Dados_NFe.Serie}-{Dados_NFe.Numero_Nota}" : string.Empty;

        public string getStr_CFe { get => CFe.Numero_Nota.isGreaterThanZero() ? $"{CFe.Serie}-{CFe.Numero_Nota}" : string.Empty; }

        /// <summary>
        /// NFSe builds the text with its own getNumeroNotaWithSerie.
        /// </summary>
        public string getStrNfse { get => NFSe.Numero_Nota.isGreaterThanZero() ? NFSe.getNumeroNotaWithSerie : string.Empty; }

       
        public int NFCe__Numero_Nota { get => NFCe.Numero_Nota; set => NFCe.Numero_Nota = value; }
        public int NFCe__Serie { get => NFCe.Serie; set => NFCe.Serie = value; }

        #region QRCode e Mensagem Qrcode
        /// <summary>
        /// As with Movimento_NFe__getNFe_Situacao, the empty setter ignores assignments.
        /// </summary>
        public string NfceOrCfe__NFe_Situacao { get => Dados_NFe.NFe_Situacao; private set { } }

        #endregion

        public string getStrNfceOrCfe {
            get {
                if (Dados_NFe.Numero_Nota > 0)
                    return $"{Dados_NFe.Serie}-{Dados_NFe.Numero_Nota}";
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Export file name: the access key when there is one; without a key, series-number when a
        /// number exists; otherwise getSeqOrIde. The key check must come first, because a numbered
        /// note with a key uses the key.
        /// </summary>
        public string getNomeXmlFileExport() {
            if (Dados_NFe.Chave_Acesso.isEmpty() && Dados_NFe.Numero_Nota.isGreaterThanZero())
                return Dados_NFe.getSerieAndNumeroNota();

            else if (Dados_NFe.Chave_Acesso.isEmpty())
                return getSeqOrIde;
            else
                return Dados_NFe.Chave_Acesso;
        }

        /// <summary>
        /// Read-only: situations are only reported through these, not set.
        /// </summary>
        public string NFCe__NFe_Situacao { get => NFCe.NFe_Situacao; }
        public string NFe__NFe_Situacao { get => NFe.NFe_Situacao; }
        public string CFe__NFe_Situacao { get => CFe.NFe_Situacao; }

        public int NFe__Numero_Nota { get => NFe.Numero_Nota; set => NFe.Numero_Nota = value; }
        public int NFe__Serie { get => NFe.Serie; set => NFe.Serie = value; }

        public int NFCe__Modelo { get => NFCe.Modelo; set => NFCe.Modelo = value; }
        public int NFe__Modelo { get => NFe.Modelo; set => NFe.Modelo = value; }
        public string NFCe__Chave_Acesso { get => NFCe.Chave_Acesso; set => NFCe.Chave_Acesso = value; }
        public string NFe__Chave_Acesso { get => NFe.Chave_Acesso; set => NFe.Chave_Acesso = value; }
        public string NFCe__Protocolo_Autorizacao { get => NFCe.Protocolo_Autorizacao; set => NFCe.Protocolo_Autorizacao = value; }
        public string NFe__Protocolo_Autorizacao { get => NFe.Protocolo_Autorizacao; set => NFe.Protocolo_Autorizacao = value; }
        public string NFSe__Protocolo_Autorizacao { get => NFSe.Protocolo_Autorizacao; set => NFSe.Protocolo_Autorizacao = value; }
        public string NFCe__XML_Documento { get => NFCe.XML_Documento; set => NFCe.XML_Documento = value; }
        public string NFe__XML_Documento { get => NFe.XML_Documento; set => NFe.XML_Documento = value; }
        public string NFCe__XML_Autorizacao { get => NFCe.XML_Autorizacao; set => NFCe.XML_Autorizacao = value; }
        public string NFe__XML_Autorizacao { get => NFe.XML_Autorizacao; set => NFe.XML_Autorizacao = value; }
        public string NFCe__XML_Canc { get => NFCe.XML_Canc; set => NFCe.XML_Canc = value; }
        public string NFe__XML_Canc { get => NFe.XML_Canc; set => NFe.XML_Canc = value; }
        public string NFCe__XML_Retorno_Canc { get => NFCe.XML_Retorno_Canc; set => NFCe.XML_Retorno_Canc = value; }
        public string NFe__XML_Retorno_Canc { get => NFe.XML_Retorno_Canc; set => NFe.XML_Retorno_Canc = value; }
        #endregion

        #region Funcoes para movimento

        /// <summary>
        /// General effectivation is always cleared; stock and financial effectivation are cleared
        /// only when the operation moves stock or finance, so the other flags keep their values.
        /// Each employee reference is replaced with a new empty Funcionario.
        /// </summary>
        public static void resetEfetivacaoMovimento(Movimento mov) {
            mov.Efetivado = false;
            mov.Efetivado_Data = Tool.getDefaultDateTime();
            mov.Funcionario_Efetivacao = new Funcionario();
            if (mov.Operacao.Estoque) {
                mov.EfetivadoEstoque = false;
                mov.EfetivadoEstoqueData = Tool.getDefaultDateTime();
                mov.Funcionario_Efetivacao_Estoque = new Funcionario();
            }
            if (mov.Operacao.Financeiro) {
                mov.EfetivadoFinanceiro = false;
                mov.EfetivadoFinanceiroData = Tool.getDefaultDateTime();
                mov.Funcionario_Efetivacao_Financeiro = new Funcionario();
            }
        }

        /// <summary>
        /// A new list on every read: adding to or removing from it leaves Produtos alone, but the
        /// items are the same objects, so changes to them do reach the movement.
        /// </summary>
        public List<Movimento_Produto> ProdutosOnlyEntradaSaida { get => Produtos.Where(i => i.isEntradaOuSaida()).ToList(); }
        /// <summary>
        /// Same as above but also keeps complementary adjustment lines.
        /// </summary>
        public List<Movimento_Produto> ProdutosOnlyEntradaSaidaAjusteComplementar { get => Produtos.Where(i => i.isEntradaOuSaidaOuAjusteComplementar()).ToList(); }
        public List<Movimento_Produto> ProdutosForNFe {
            get {
                List<Movimento_Produto> retorno;
                // Splitting is considered only when some entry or exit line's composition or kit
                // product is marked to split; otherwise the lines go out as stored, ordered by
                // Linha.
                if (ProdutosOnlyEntradaSaida.Any(i => i.Composicao.DesagruparItens || i.Produto.DesagruparKitVenda)) {
                    // A line whose own product or composition is marked to split is left out, and
                    // kit or composition lines whose principal parent is so marked are kept in its
                    // place. The kept lines are deep-cloned so the quantity and value changes
                    // below do not touch Produtos, then ordered by Data_Lancamento.
                    retorno = DeepCopyByExpressionTrees.deepCloneByExpressionTree(Produtos.Where(i => i.isEntradaOuSaidaOuAjusteComplementar() && (!i.Produto.DesagruparKitVenda && !i.Composicao.DesagruparItens) ?
                        true : ((i.isKit() && getRelacionadoPaiPrincipal(i).Produto.DesagruparKitVenda) || (i.isIndustria() && getRelacionadoPaiPrincipal(i).Composicao.DesagruparItens)))
                        .OrderBy(j => j.Data_Lancamento).ToList(), null);
                    foreach (Movimento_Produto item in retorno) {
                        Movimento_Produto pai = getRelacionadoPaiPrincipal(item);
                        // For a multiply-quantity composition the input quantity is per parent
                        // unit; e.g. Qtde 2 at 3.00 under a parent of Qtde 3 becomes Qtde 6 at
                        // 1.00, so the line total stays 6.00.
                        if (item.isIndustria() && pai.Composicao.DesagruparItens && (pai.Composicao.TipoBaixaComposicao.Equals((int)ProdutoComposicao.TIPO_BAIXA.MULTIPLICA_QUANTIDADE))) {
                            item.Qtde *= pai.Qtde;
                            item.Valor_Unit /= pai.Qtde;
                            item.Valor_Total = item.Valor_Unit * item.Qtde;
                        }
                        // A kit part is stored per unit of the kit: it goes at the kit's quantity.
                        if (item.isKit())
                            item.Qtde *= pai.Qtde;
                        // The split line's taxes go to its inputs or parts under its CFOP, CSTs, rates and desoneration.
                        if (item.isIndustria() || item.isKit()) {
                            item.CFOP = pai.CFOP; item.ICMS_CST = pai.ICMS_CST; item.CSOSN = pai.CSOSN; item.modBC = pai.modBC; item.pRedBC = pai.pRedBC; item.ICMS_Perc = pai.ICMS_Perc;
                            item.PIS_CST = pai.PIS_CST; item.PIS_Perc = pai.PIS_Perc; item.COFINS_CST = pai.COFINS_CST; item.COFINS_Perc = pai.COFINS_Perc;
                            item.IPI_CST = pai.IPI_CST; item.CodEnqIPI = pai.CodEnqIPI; item.Perc_IPI = pai.Perc_IPI; item.modBCST = pai.modBCST; item.pRedBCST = pai.pRedBCST; item.ICMS_BCST_MVA = pai.ICMS_BCST_MVA;
                            item.ICMS_Perc_ST = pai.ICMS_Perc_ST; item.pFCP = pai.pFCP; item.pFCPST = pai.pFCPST; item.CstIbsCbs = pai.CstIbsCbs; item.cClassTribIbsCbs = pai.cClassTribIbsCbs;
                            item.pIbsUf = pai.pIbsUf; item.pIbsMun = pai.pIbsMun; item.pCbs = pai.pCbs; item.pAliqEfetIbsUf = pai.pAliqEfetIbsUf; item.pAliqEfetIbsMun = pai.pAliqEfetIbsMun; item.pAliqEfetCbs = pai.pAliqEfetCbs;
                            item.DiminuirIcmsDesonerado = pai.DiminuirIcmsDesonerado; item.motDesICMS = pai.motDesICMS; item.InformarIcmsStDesonerado = pai.InformarIcmsStDesonerado; item.MotDesIcmsSt = pai.MotDesIcmsSt;
                        }
                    }
                    // A split line's discounts, surcharges, freight, insurance, final value and
                    // taxes, which the header counts, go to its inputs or kit parts in proportion
                    // to their totals (the cents left on the largest), so the items add up to the
                    // header as a plain product's do; a kit's parts, at their own prices, take the
                    // kit line's total last.
                    var valores = new (Func<Movimento_Produto, decimal> valor, Action<Movimento_Produto, decimal> setValor)[] {
                        (i => i.Desc_Valor, (i, v) => i.Desc_Valor = v), (i => i.Valor_Promocao, (i, v) => i.Valor_Promocao = v),
                        (i => i.FormaPagamentoDesconto, (i, v) => i.FormaPagamentoDesconto = v), (i => i.DescontoValeComprasCresceVendas, (i, v) => i.DescontoValeComprasCresceVendas = v),
                        (i => i.Valor_Outro, (i, v) => i.Valor_Outro = v), (i => i.FormaPagamentoJuros, (i, v) => i.FormaPagamentoJuros = v),
                        (i => i.Valor_Frete, (i, v) => i.Valor_Frete = v), (i => i.Valor_Seguro, (i, v) => i.Valor_Seguro = v), (i => i.Valor_Final, (i, v) => i.Valor_Final = v),
                        (i => i.Base_ICMS, (i, v) => i.Base_ICMS = v), (i => i.Valor_ICMS, (i, v) => i.Valor_ICMS = v), (i => i.Base_PIS, (i, v) => i.Base_PIS = v),
                        (i => i.Valor_PIS, (i, v) => i.Valor_PIS = v), (i => i.Base_COFINS, (i, v) => i.Base_COFINS = v), (i => i.Valor_COFINS, (i, v) => i.Valor_COFINS = v),
                        (i => i.Base_IPI, (i, v) => i.Base_IPI = v), (i => i.Valor_IPI, (i, v) => i.Valor_IPI = v), (i => i.Base_ICMS_ST, (i, v) => i.Base_ICMS_ST = v),
                        (i => i.Valor_ICMS_ST, (i, v) => i.Valor_ICMS_ST = v), (i => i.vBCFCP, (i, v) => i.vBCFCP = v), (i => i.vFCP, (i, v) => i.vFCP = v), (i => i.vBCFCPST, (i, v) => i.vBCFCPST = v),
                        (i => i.vFCPST, (i, v) => i.vFCPST = v), (i => i.vBcIbsCbs, (i, v) => i.vBcIbsCbs = v), (i => i.vIbsUf, (i, v) => i.vIbsUf = v), (i => i.vIbsMun, (i, v) => i.vIbsMun = v),
                        (i => i.vCbs, (i, v) => i.vCbs = v), (i => i.vICMSDeson, (i, v) => i.vICMSDeson = v), (i => i.ValorIcmsStDesonerado, (i, v) => i.ValorIcmsStDesonerado = v) };
                    // Kit parts also take a share of the kit line's total, with the unit price
                    // rebuilt from it. Valor_Total is last so every earlier share is weighted by
                    // the parts' own totals.
                    var valoresKit = valores.Append((i => i.Valor_Total, (i, v) => { i.Valor_Total = v; i.Valor_Unit = v / i.Qtde; })).ToArray();
                    // Groups parts by their principal parent; the key is the parent line whose
                    // values are shared out.
                    foreach (var insumos in retorno.Where(i => i.isIndustria() || i.isKit()).GroupBy(getRelacionadoPaiPrincipal)) {
                        // The weights are taken once, before any value in the group is changed.
                        decimal total = insumos.Sum(i => i.Valor_Total);
                        // The largest part, chosen once, absorbs every rounding remainder.
                        var maior = insumos.OrderByDescending(i => i.Valor_Total).First();
                        foreach (var (valor, setValor) in insumos.Key.Produto.DesagruparKitVenda ? valoresKit : valores) {
                            foreach (var item in insumos)
                                setValor(item, total.isZero() ? 0 : decimal.Round(valor(insumos.Key) * item.Valor_Total / total, 2, MidpointRounding.AwayFromZero));
                            // Adds the remainder to the largest part: 10.00 - 9.99 puts 0.01 on
                            // it, giving 3.34. When the group total is zero every part gets 0 and
                            // the largest takes the whole parent value.
                            setValor(maior, valor(maior) + valor(insumos.Key) - insumos.Sum(valor));
                        }
                    }
                } else
                    retorno = ProdutosOnlyEntradaSaidaAjusteComplementar.OrderBy(j => j.Linha).ToList();

                return retorno;
            }
        }
        /// <summary>
        /// Service lines are those whose product Tipo equals the SERVICO description.
        /// </summary>
        public List<Movimento_Produto> ServicosOnlyEntradaSaida { get => ProdutosOnlyEntradaSaida.Where(i => i.Produto.Tipo.Equals(Produto.TIPO.SERVICO.toStringDescription())).ToList(); }
        /// <summary>
        /// Keeps only service lines not flagged AlteradoXml.
        /// </summary>
        public List<Movimento_Produto> ServicosOnlyEntradaSaidaNotAlteradoXml() => ServicosOnlyEntradaSaida.Where(i => !i.AlteradoXml).ToList();
        /// <summary>
        /// Service descriptions joined with "|"; empty when there are no service lines.
        /// </summary>
        public string getDescricaoServicos() => string.Join("|", ServicosOnlyEntradaSaida.Select(i => i.getStrDescricaoServico).ToList());
        #endregion
    }
}
