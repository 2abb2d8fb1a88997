using BLL.Configs;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>MovimentoBLL members the sale screen (SaidaUI) and its dialogs call.</summary>
    public partial class MovimentoBLL
    {
        /// <summary>A simplified exchange is taken from a sale: not from a return nor from a cancelled movement.</summary>
        public static void isValidTroca(Movimento movimento)
        {
            if (movimento.isCancelado())
                throw new ExceptionFP("Movimento cancelado não pode receber troca");
            if (movimento.isDevolucaoCliente() || movimento.isDevolucaoFornecedor())
                throw new ExceptionFP("Uma devolução não pode receber troca");
        }

        /// <summary>A return to the supplier is saved only with the document it returns referenced.</summary>
        public static void isValidSaidaDevolucaoWithDocReferenciado(Movimento movimento)
        {
            if (movimento.isDevolucaoFornecedor() && !movimento.isPrintDocumentoReferenciado())
                throw new ExceptionFP("Informe o documento referenciado da devolução");
        }

        /// <summary>Refuses a movement that was never saved.</summary>
        public static void isSaveMovimento(Movimento movimento)
        {
            if (movimento.Ide.isEmpty())
                throw new ExceptionFP("Grave o movimento antes");
        }

        /// <summary>
        /// The movement passes to another price table: each sale item gets the table's price (a
        /// combination its parts', with its charged add-ons: Movimento_ProdutoBLL.getPrecoCobrado) and its totals; recalcularProdutosMovimento then recomputes the items' taxes;
        /// verificarEstoque checks the stock; auto saves a stored movement at once.
        /// </summary>
        public static void alteraTabelaRecalcula(Movimento movimento, TabelaPreco tabela, bool verificarEstoque, bool auto, bool recalcularProdutosMovimento = false)
        {
            if (movimento.isEfetivado()) throw new ExceptionFP("Não é possível alterar a tabela de um movimento efetivado.");
            var (antes, linhas) = (movimento.TabelaPreco, guardaLinhas(movimento, i => i.isEntradaOuSaida()));
            movimento.TabelaPreco = tabela;
            foreach (var item in movimento.ProdutosOnlyEntradaSaida.Where(i => i.isSaida() && i.Relacionado__Ide.isEmpty()))
            {
                Movimento_ProdutoBLL.carregaObjsProdutos(item.Produto);
                item.Tabela_Preco = tabela;
                item.Valor_Unit = Movimento_ProdutoBLL.getPrecoCobrado(item, tabela);
                new Movimento_ProdutoBLL().calcularTotais(movimento, item, true);
            }
            try
            {
                if (recalcularProdutosMovimento) recalculoDeImposto(movimento);
                movimento.calcTotais();
                if (verificarEstoque) checkEstoque(movimento);
                if (auto && movimento.Ide.isNotEmpty()) save(movimento, verificarEstoque: false);
            }
            catch
            {
                movimento.TabelaPreco = antes;
                linhas();
                movimento.calcTotais();
                throw;
            }
        }

        /// <summary>
        /// Keeps the movement's lines and a Clone of each that copiar picks; the action returned
        /// (run when a step is refused) puts those same lines, which the windows hold, back on the
        /// movement with their values as they were.
        /// </summary>
        internal static Action guardaLinhas(Movimento movimento, Func<Movimento_Produto, bool> copiar)
        {
            var linhas = movimento.Produtos.ToList();
            var copias = linhas.Where(copiar).Select(i => (linha: i, copia: (Movimento_Produto)i.Clone())).ToList();
            return () => { copias.ForEach(i => restaura(i.linha, i.copia)); movimento.Produtos = linhas; };
        }

        /// <summary>Puts back on linha the values of copia, a Clone of it taken before.</summary>
        internal static void restaura(Movimento_Produto linha, Movimento_Produto copia)
        {
            foreach (var campo in typeof(Movimento_Produto).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) campo.SetValue(linha, campo.GetValue(copia));
        }

        /// <summary>
        /// An open movement loaded again gets, when recalcula, each sale item at its table's
        /// current price (a combination its parts') with its charged add-ons (a flyer price whose dates have passed is no longer given); true when
        /// any item changed.
        /// </summary>
        public static bool recalcularProdutosMovimento(Movimento movimento, bool recalcula)
        {
            if (!recalcula || movimento.isEfetivado()) return false;
            bool alterado = false;
            foreach (var item in movimento.ProdutosOnlyEntradaSaida.Where(i => i.isSaida() && i.Relacionado__Ide.isEmpty()))
            {
                Movimento_ProdutoBLL.carregaObjsProdutos(item.Produto);
                decimal preco = item.Produto.getPrecoTabela(item.Tabela_Preco ?? movimento.TabelaPreco), cobrado = Movimento_ProdutoBLL.getPrecoCobrado(item, item.Tabela_Preco ?? movimento.TabelaPreco);
                if (preco.isZero() || cobrado == item.Valor_Unit) continue;
                item.Valor_Unit = cobrado;
                new Movimento_ProdutoBLL().calcularTotais(movimento, item, true);
                alterado = true;
            }
            return alterado;
        }

        /// <summary>
        /// A sale item below the product's price in the default cost table needs a user without
        /// the "não permite vender abaixo do custo" flag, unless the sale was released.
        /// </summary>
        public static void isValidPrecoVenda(Movimento movimento)
        {
            if (movimento.Liberou_Saida) return;
            foreach (var item in movimento.ProdutosOnlyEntradaSaida.Where(i => i.isSaida() && i.Qtde.isNotZero()))
            {
                Movimento_ProdutoBLL.carregaObjsProdutos(item.Produto);
                if (item.Valor_Final / item.Qtde < item.Produto.getPrecoTabela(Login.get.TabelaPrecoCustoPadrao__Ide, true))
                    PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVenderAbaixoDoCusto);
            }
        }

        /// <summary>
        /// A user flagged to raise prices only can't give a price below the product's in the table.
        /// The product of a line read back is loaded first (its prices, which the discount window's
        /// below-cost check then reads too).
        /// </summary>
        public static void validReajustePrecoProdutoSomenteParaCima(decimal precoUnit, Produto produto, TabelaPreco tabela)
        {
            Movimento_ProdutoBLL.carregaObjsProdutos(produto);
            if (precoUnit < produto.getPrecoTabela(tabela))
                PermissionValidatorBLL.valPermissaoNegativa(Tela.ReajustePrecoProdutoSomenteParaCima);
        }

        /// <summary>A fiscal document is sent for a saved movement with items (an MDF-e carries none).</summary>
        public static void isValidSendDfe(Movimento movimento)
        {
            if (movimento.Ide.isEmpty())
                throw new ExceptionFP("Grave o movimento antes de enviar o documento fiscal");
            if (movimento.isNotMdfe() && !movimento.ProdutosOnlyEntradaSaida.Any())
                throw new ExceptionFP("O movimento não possui itens");
        }

        /// <summary>The carrier's volumes: the quantity of the products (services left out), which must be whole.</summary>
        public static decimal calculateAndValidQtdeItensMovimento(Movimento movimento)
        {
            decimal qtde = movimento.getQuantidadeProdutos;
            if (qtde.isLessThanEqualToZero()) throw new ExceptionFP("O movimento não possui produtos");
            if (qtde.hasDecimal()) throw new ExceptionFP("A quantidade dos itens é fracionada, informe a quantidade de volumes");
            return qtde;
        }

        /// <summary>The carrier's species: the unit of the movement's first item (empty without items).</summary>
        public static string getPrimeiraUnidadeVendaDoMovimentoProduto(Movimento movimento) =>
            movimento.ProdutosOnlyEntradaSaida.FirstOrDefault()?.Produto.Unidade?.Codigo ?? string.Empty;

        /// <summary>
        /// Change given in cash (not as customer credit, nor with trocoEmCredito) can't exceed the
        /// cash taken: the movement's cash and change-giving Pix entries, plus valorDinheiro paid
        /// now with formaPagamento (cash when none is given).
        /// </summary>
        public static void isValidTrocoMaiorQueDinheiro(Movimento movimento, Movimento_Financeiro.TIPO tipoTroco, decimal troco, decimal valorDinheiro = 0,
            FormaPagamento formaPagamento = null, bool trocoEmCredito = false)
        {
            if (trocoEmCredito || tipoTroco == Movimento_Financeiro.TIPO.GERAR_CREDITO || troco.isLessThanEqualToZero()) return;
            decimal dinheiro = movimento.FinanceiroOnlyAtivos.Where(i => i.Valor.isGreaterThanZero() && (i.Forma_Pagamento.isDinheiro() || i.Forma_Pagamento.isPixTroco())).Sum(i => i.Valor);
            if (formaPagamento == null || formaPagamento.isDinheiro() || formaPagamento.isPixTroco()) dinheiro += valorDinheiro;
            if (troco > dinheiro)
                throw new ExceptionFP(ConstantManager.Exceptions.FinanceiroContaExceptionConstant.TrocoMaiorQueDinheiro);
        }

        /// <summary>
        /// Closes a sale: refuses an inactive operation unless ignoraRestricaoInabilitarOperacao,
        /// then posts it as efetivarSaidaTransaction does, its change lines of the kind chosen.
        /// True once posted.
        /// </summary>
        public static bool fechamentoVenda(Movimento movimento, Movimento_Financeiro.TIPO tipoTroco = Movimento_Financeiro.TIPO.DINHEIRO, bool verificaEstoque = true,
            bool validarAdministradora = true, bool ignoraRestricaoInabilitarOperacao = false)
        {
            if (!ignoraRestricaoInabilitarOperacao && movimento.Operacao.Inativo)
                throw new ExceptionFP("A operação do movimento está inativa");
            setTipoTroco(movimento, tipoTroco);
            efetivarSaidaTransaction(movimento, tipoTroco, verificaEstoque, validarAdministradora);
            return true;
        }

        /// <summary>Writes the sale's CresceVendas sync state.</summary>
        public static void updateSincronizadoCresceVendas(Movimento movimento)
        {
            updateCampos(movimento.Ide, db =>
            {
                db.field = SqlFilter.equalOnlyField(() => db.tbl.SincronizadoCresceVendas);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SincronizadoCresceVendas), SqlDbType.Int, movimento.SincronizadoCresceVendas));
            });
        }

        /// <summary>
        /// The items of an NF-e XML on the exit (matched to products by the entry screen's code
        /// kind), and the note's access key as its referenced document.
        /// </summary>
        public static void XMLToMovSaida(ref Movimento movimento, string xml, Movimento_Produto.TIPO tipoMovimentoProduto)
        {
            XmlDocument doc = new XmlDocument { PreserveWhitespace = false };
            doc.LoadXml(xml);
            movimento.Produtos = Movimento_ProdutoBLL.XMLToMov_Prod(doc, Entrada_ConfigBLL.get().Codigo_Padrao, movimento, tipoMovimentoProduto);
            string chave = doc.GetElementsByTagName("chNFe")[0]?.InnerText ?? (doc.GetElementsByTagName("infNFe")[0] as XmlElement)?.GetAttribute("Id").Replace("NFe", "");
            if (chave.isNotEmpty())
                addDocumentoReferenciado(movimento, MovimentoDocumentoReferenciadoBLL.createDocumentoReferenciado(chave));
            movimento.calcTotais();
        }
    }
}
