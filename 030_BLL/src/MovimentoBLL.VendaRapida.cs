using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Models.View.FuncionarioViewModels;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using static Entity.Movimento;

namespace BLL
{
    /// <summary>Members the PDV's quick-sale screen (Venda_RapidaUI) calls.</summary>
    public partial class MovimentoBLL
    {
        #region Navegação

        /// <summary>The branch's sale of the operation just before this Id (the last one from a new sale).</summary>
        public static Movimento loadMovimentoAnterior(int filial, int id, int operacao) => loadMovimentoVizinho(filial, id, operacao, true);

        /// <summary>The branch's sale of the operation just after this Id (none from a new sale).</summary>
        public static Movimento loadProximoMovimento(int filial, int id, int operacao) => loadMovimentoVizinho(filial, id, operacao, false);

        private static Movimento loadMovimentoVizinho(int filial, int id, int operacao, bool anterior)
        {
            var db = createDalForMovimentoComplete();
            string filtroId = anterior ? SqlFilter.less(() => db.tbl.Id) : SqlFilter.greater(() => db.tbl.Id);
            db.where = $"{SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND {SqlFilter.equal(() => db.tbl.Operacao__Codigo)} AND {SqlFilter.notEqual(() => db.tbl.Status)} AND {filtroId}";
            db.param.AddRange(new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Operacao__Codigo), SqlDbType.Int, operacao),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Id), SqlDbType.Int, id.isZero() ? int.MaxValue : id)
            });
            db.orderby = anterior ? SqlOrderBy.descending<int>(() => db.tbl.Id) : SqlOrderBy.ascending<int>(() => db.tbl.Id);
            var movimento = fill(db.getJoinOrderBy());
            if (movimento.Ide.isEmpty()) throw new ExceptionFP(anterior ? "Não existe movimento anterior." : "Não existe próximo movimento.");
            return movimento;
        }

        /// <summary>A sale of another cash register is opened only with the permission to do so.</summary>
        public static void validPermissaoBuscarMovimentoOutroCaixa(Guid caixaIde, Guid caixaMovimentoIde)
        {
            if (caixaMovimentoIde.isNotEmpty() && caixaMovimentoIde.isNotEquals(caixaIde))
                PermissionValidatorBLL.valPermissao(Tela.PermiteBuscarMovimentoOutrosCaixasPDV);
        }

        #endregion

        #region Gravação

        /// <summary>
        /// The PDV's save of the whole sale, as its item add saves it (negative stock allowed).
        /// Without forceGravar nothing is written when saving is manual or the sale has no item.
        /// </summary>
        public static Movimento saveForPdv(Movimento movimento, bool forceGravar, List<Guid> listMovimentosImportados = null)
        {
            if (!forceGravar && (Login.get.PDV.GravarManual || movimento.ProdutosOnlyEntradaSaida.isEmpty())) return movimento;
            gerarSenhaPedidoPdv(movimento);
            return saveTransaction(movimento, true, false, true, LIBERAR_MOVIMENTO.MANUTENCAO, true, true, listMovimentosImportados: listMovimentosImportados);
        }

        /// <summary>A new sale's number as the PDV's "Gerar senha do pedido" gives it, once.</summary>
        private static void gerarSenhaPedidoPdv(Movimento movimento)
        {
            int tipoSenha = Login.get.PDV.TipoGerarSenhaPedido;
            if (movimento.Ide.isEmpty() && movimento.SenhaPedido.isZero())
                movimento.SenhaPedido = tipoSenha == Gourmet_Config.TIPO_GERAR_SENHA.SEQUENCIAL.toInt() ? Configs.Venda_Rapida_PDV_ConfigBLL.generateNewSenhaPedido()
                    : tipoSenha == Gourmet_Config.TIPO_GERAR_SENHA.ALEATORIA.toInt() ? DateTime.Now.generateRandomNumber() : 0;
        }

        /// <summary>The save after products are imported into the sale, unless saving is manual.</summary>
        public static Movimento saveAutomatico(Movimento movimento, List<Guid> listMovimentosImportados) => saveForPdv(movimento, false, listMovimentosImportados);

        /// <summary>The items take the sale's sellers, commissions are recalculated and a stored sale is saved.</summary>
        public static void trocaVendedorRecalculandoComissaoProdutoAndSaveForPdv(Movimento movimento)
        {
            recalculaComissaoAoTrocarDeVendedor(movimento, true);
            if (movimento.Ide.isNotEmpty()) saveForPdv(movimento, true);
        }

        /// <summary>Zeroes the commission of every item and saves a stored sale, logged under the releasing employee.</summary>
        public static void cancelarComissaoTransaction(Movimento movimento, Funcionario funcionario)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                // A commission summed into the bill leaves the item's final value with it.
                movimento.ProdutosOnlyEntradaSaida.ForEach(i => { if (i.SomaComissao) i.Valor_Final -= i.getTotalComissao(); i.resetComissaoGeral(); });
                movimento.calcTotais();
                if (movimento.Ide.isNotEmpty()) save(movimento, true, false, false, verificarEstoque: false);
                LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.CancelarComissao.logPermitiu("Cancelou comissão do movimento: Filial" + Login.get.Filial.Codigo + " Sequência " + movimento.Sequencia), Tela.CancelarComissao, funcionario, movimento.Ide);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Makes the sale a delivery in preparation with its fee: the configured one (FIXA), the
        /// delivery area's (VARIAVEL), none (DESATIVADO), or the value given for the other kinds.
        /// </summary>
        public static void setMovimentoAsDeliveryTransaction(Movimento movimento, Gourmet_Config.COBRANCA_TAXA_ENTREGA cobranca, decimal taxaEntrega)
        {
            decimal valor = cobranca == Gourmet_Config.COBRANCA_TAXA_ENTREGA.DESATIVADO ? 0
                : cobranca == Gourmet_Config.COBRANCA_TAXA_ENTREGA.FIXA ? Login.get.PDV?.ValorTaxaEntrega ?? Login.get.Gourmet.Valor_Taxa_Entrega
                : cobranca == Gourmet_Config.COBRANCA_TAXA_ENTREGA.VARIAVEL ? AreaEntregaBLL.getValorByEndereco(movimento)
                : taxaEntrega;
            try
            {
                DbHelper.instance.BeginTransaction();
                setTaxaDeliveryAndSaveMovimento(movimento, cobranca, valor);
                updateDeliveryStatus(movimento, Movimento_Delivery_Status.DELIVERY_STATUS.PREPARACAO);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        #endregion

        #region Itens

        /// <summary>
        /// The PDV's add: the item as the sale screens add it, its automatic add-ons, and, for a
        /// table not yet opened, the table's opening with the people given, in one transaction.
        /// the_ValidaEstoque lets the item in without stock; without the_isComissionado it carries
        /// no commission. A price label's value, or the value typed for a product sold by price
        /// (the_ValorEtiqueta), is the quantity at the_PrecoUnit. In exchange mode (ModoTroca) the item is returned on the sale's exchange
        /// (an entry of the PDV's exchange operation, set up on the first item) at the_PrecoUnit, in the same quantity.
        /// </summary>
        public static Movimento_Produto addOutgoingItemComAdicionalAutomaticoAndAberturaMesaTransaction(Movimento movimento, Produto produto, Funcionario vendedor, decimal qtde,
            TabelaPreco tabela, string tipoLancaItem, decimal desconto, bool the_ValidaEstoque = true, bool the_IncluiFinanceiroAutomatico = false, bool the_Obs_Encerramento = false,
            decimal the_PrecoUnit = 0, Movimento_Produto.TIPO the_TipoManual = Movimento_Produto.TIPO.SAIDA, ProdutoComposicao the_Composicao = null, string the_Complemento = "",
            bool the_ComissaoVenda = false, decimal the_ValorEtiqueta = 0, bool the_isComissionado = true, decimal the_Acrescimo = 0, int the_numero_pessoas = 1,
            decimal the_dimensaoAltura = 0, decimal the_dimensaoLargura = 0, decimal the_dimensaoProfundidade = 0, FuncionarioForComissaoViewModel vendedorView = null,
            int the_filialEfetivaEstoqueCodigo = 0)
        {
            // The new sale's number, kept when the add is refused.
            gerarSenhaPedidoPdv(movimento);
            try
            {
                DbHelper.instance.BeginTransaction();
                if (movimento.ModoTroca && (movimento.Troca == null || movimento.Troca__Ide.isEmpty()))
                {
                    movimento.Troca = new Movimento();
                    movimento.Troca.initMovimentoForTroca(Login.get.copyFilial, Login.get.PDV.OperacaoTroca, movimento.Cli_For, vendedor, vendedorView);
                    movimento.Troca__Ide = movimento.Troca.Ide;
                }
                decimal quantidade = the_ValorEtiqueta.isGreaterThanZero() && the_PrecoUnit.isNotZero() ? (the_ValorEtiqueta / the_PrecoUnit).getRound(3) : qtde;
                var linha = movimento.ModoTroca ? addTradeItem(movimento.Troca, produto, vendedor, quantidade, the_PrecoUnit, tabela, the_Composicao, 0, vendedorView) : addItemForSaida(movimento, produto, vendedor,
                    quantidade, tabela, tipoLancaItem, desconto, the_ValidaEstoque, false, the_IncluiFinanceiroAutomatico,
                    the_PrecoUnit, the_TipoManual, the_Composicao, the_Complemento, the_ComissaoVenda, the_ValorEtiqueta, acrescimo: the_Acrescimo,
                    dimensaoLargura: the_dimensaoLargura, dimensaoAltura: the_dimensaoAltura, dimensaoProfundidade: the_dimensaoProfundidade, vendedor2: vendedorView,
                    filialCodigoEstoque: the_filialEfetivaEstoqueCodigo);
                if (!the_isComissionado) linha.resetComissaoGeral();
                Movimento_MesaBLL.autoIncluirAdicionais(movimento, linha, tabela, vendedorView, the_filialEfetivaEstoqueCodigo);
                if (movimento.Movimento_Mesa.Mesa.Ide.isNotEmpty() && movimento.Movimento_Mesa.Ide.isEmpty())
                    Movimento_MesaBLL.abrirMovimentoMesa(movimento.Movimento_Mesa.Mesa, Login.get.Filial, movimento, the_numero_pessoas, verifEstoque: !the_ValidaEstoque);
                DbHelper.instance.Commit();
                return linha;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>Drops the lines appended after the first quantidadeAnterior (a failed add) and recomputes the totals.</summary>
        public static void rollbackMovProdAdicionado(Movimento movimento, int quantidadeAnterior)
        {
            if (movimento.Produtos.Count > quantidadeAnterior)
                movimento.Produtos.RemoveRange(quantidadeAnterior, movimento.Produtos.Count - quantidadeAnterior);
            movimento.calcTotais();
        }

        #endregion

        #region Validações e estados

        /// <summary>The payment screen opens for a sale that is not cancelled, with a cash session open when the operation moves money.</summary>
        public static void isValidOpenRecebimento(Movimento movimento)
        {
            if (movimento.isCancelado()) throw new ExceptionFP("O movimento está cancelado.");
            if (movimento.Operacao.Financeiro && Login.get.CaixaMov.Ide.isEmpty()) throw new ExceptionFP("Não tem caixa aberto!");
        }

        /// <summary>An exchange is taken on a sale still open, with the PDV's exchange operation set.</summary>
        public static void isValidTrocaPDV(Movimento movimento)
        {
            if (movimento.isEfetivado()) throw new ExceptionFP("Movimento já efetivado.");
            if (Login.get.PDV.OperacaoTroca__Codigo.isZero()) throw new ExceptionFP("Informe a operação de troca nas configurações do PDV");
        }

        /// <summary>Items do not go straight onto a table that groups tabs.</summary>
        public static void isValidOperacaoMesaComAssociacao(Movimento movimento)
        {
            if (movimento.Movimento_Mesa.HasComandasAssociadas) throw new ExceptionFP("A mesa selecionada possui comandas associadas.");
        }

        /// <summary>The quick payment needs a payment form and a sale still open.</summary>
        public static void isValidFechamentoRapido(Movimento movimento, FormaPagamento forma)
        {
            if (forma == null || forma.Ide.isEmpty()) throw new ExceptionFP("Forma de pagamento não encontrada.");
            if (movimento.isEfetivado()) throw new ExceptionFP("Movimento já efetivado.");
        }

        /// <summary>Whether the sale's operation moves money and something is still to be received.</summary>
        public static bool isMovimentoComOperacaoFinanceiroAndTotalReceberGreaterThanZero(Movimento movimento) =>
            movimento.Operacao.Financeiro && movimento.getValorRestanteVenda.isGreaterThanZero();

        /// <summary>Whether the stored movement is not posted.</summary>
        public static bool isNotEfetivadoDb(Guid ide) => !isEfetivadoDb(ide);

        /// <summary>Whether the stored movement has its stock posted.</summary>
        public static bool isEfetivadoEstoqueDb(Movimento movimento)
        {
            if (movimento.Ide.isEmpty()) return false;
            var db = new MovimentoDAL();
            db.field = SqlField.tableAndField(() => db.tbl.EfetivadoEstoque);
            db.where = SqlFilter.equal(() => db.tbl.Ide);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, movimento.Ide) };
            return db.execScalarBool();
        }

        /// <summary>A delivery not yet received is posted (verificarEstoque refuses missing stock) before its document is sent.</summary>
        public static void verificaDeliveryNaoRecebido(Movimento movimento, bool verificarEstoque)
        {
            if (movimento.isDelivery() && movimento.isNotEfetivado())
                efetivarSaidaTransaction(movimento, Movimento_Financeiro.TIPO.VENDA, verificarEstoque);
        }

        /// <summary>Leaves exchange mode; an exchange left without items is dropped from the sale (saved when salvar).</summary>
        public static void cancelaModoTroca(Movimento movimento, bool salvar)
        {
            movimento.ModoTroca = false;
            if (movimento.Troca == null || movimento.Troca.ProdutosOnlyEntradaSaida.Any()) return;
            movimento.Troca = null;
            movimento.Troca__Ide = Guid.Empty;
            if (salvar && movimento.Ide.isNotEmpty()) saveOnlyMovimentoWithGenSeq(movimento, false);
        }

        /// <summary>Takes the sale's table (and its tabs) out of conference, back to open.</summary>
        public static void cancelaConferenciaMesa(Movimento movimento, Funcionario funcionario) =>
            Movimento_MesaBLL.setaMesaEmConferenciaTansaction(movimento.Movimento_Mesa, funcionario, false, false);

        #endregion
    }
}
