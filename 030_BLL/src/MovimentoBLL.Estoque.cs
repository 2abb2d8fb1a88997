using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DAL;
using Entity;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// What the stock screens (counts, entry and transfer conferences, purchase order conference,
    /// delivery monitor) ask of movements.
    /// </summary>
    public partial class MovimentoBLL
    {
        /// <summary>
        /// The products read from a data collector file, one line per reading: the code (any of
        /// the product's codes) and, after a ';', ',', tab or space, the quantity (1 when the line
        /// has none). Readings of the same product are added up in QtdeColetada; the codes no
        /// product has come back in naoEncontrados.
        /// </summary>
        public static List<Produto> readArquivoColetor(string caminhoArquivo, out List<string> naoEncontrados)
        {
            if (caminhoArquivo.isEmpty() || !File.Exists(caminhoArquivo))
                throw new ExceptionFP("Informe o arquivo do coletor.");

            naoEncontrados = new List<string>();
            var produtos = new List<Produto>();
            foreach (string linha in File.ReadAllLines(caminhoArquivo))
            {
                string[] campos = linha.Trim().Split(new[] { ';', ',', '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (campos.Length == 0) continue;

                string codigo = campos[0].Trim();
                decimal qtde = 1;
                if (campos.Length > 1 && !decimal.TryParse(campos[1].Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out qtde))
                    qtde = 1;

                Produto produto = produtos.FirstOrDefault(i => codigo.Equals(i.Codigo) || codigo.Equals(i.Codigo_EAN));
                if (produto == null)
                {
                    produto = ProdutoBLL.getAllCodigoForMovimento(codigo);
                    if (produto == null || produto.Ide.isEmpty())
                    {
                        naoEncontrados.Add(codigo);
                        continue;
                    }
                    produto = produtos.FirstOrDefault(i => i.Ide.Equals(produto.Ide)) ?? addProdutoColetado(produtos, produto);
                }
                produto.QtdeColetada += qtde;
            }
            return produtos;
        }

        private static Produto addProdutoColetado(List<Produto> produtos, Produto produto)
        {
            produto.QtdeColetada = 0;
            produtos.Add(produto);
            return produto;
        }

        /// <summary>
        /// The delivery monitor edits one order at a time.
        /// </summary>
        public static void validEditPedido(List<Movimento> pedidos)
        {
            if (pedidos == null || !pedidos.Any())
                throw new ExceptionFP("Selecione um pedido.");
            if (pedidos.Count > 1)
                throw new ExceptionFP("Selecione apenas um pedido.");
        }

        /// <summary>
        /// Takes the orders off their courier's batch, each keeping its delivery status, in one
        /// transaction.
        /// </summary>
        public static void desassociarPedidoDoLoteTransaction(List<Movimento> movimentos)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                foreach (var movimento in movimentos)
                    desassociarPedidoDoLote(movimento, (Movimento_Delivery_Status.DELIVERY_STATUS)movimento.Delivery_Status);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// The date an entry's goods were received.
        /// </summary>
        public static void updateDataRecebimento(Guid ideMovimento, DateTime dataRecebimento)
        {
            updateCampos(ideMovimento, db =>
            {
                db.field = SqlFilter.equalOnlyField(() => db.tbl.NotaEntradaRecebimento);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NotaEntradaRecebimento), SqlDbType.DateTime, dataRecebimento));
            });
        }

        /// <summary>
        /// The commissioned customers of a saved movement; an unsaved one keeps them until it is
        /// saved.
        /// </summary>
        public static void updateClienteComissao(Movimento movimento)
        {
            if (movimento.Ide.isEmpty()) return;
            updateCampos(movimento.Ide, db =>
            {
                db.field = $"{SqlFilter.equalOnlyField(() => db.tbl.ClienteComissionado1__Ide)}, {SqlFilter.equalOnlyField(() => db.tbl.ClienteComissionado2__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClienteComissionado1__Ide), SqlDbType.UniqueIdentifier, movimento.ClienteComissionado1__Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClienteComissionado2__Ide), SqlDbType.UniqueIdentifier, movimento.ClienteComissionado2__Ide));
            });
        }

        /// <summary>
        /// Removes the movement from the screens (marked deleted) without reverting its stock or
        /// financial entries, with a sale's ordered items, and logs it on the screen's log.
        /// </summary>
        public static void apagarMovimento(Movimento movimento, Tela tela)
        {
            if (movimento.Ide.isEmpty())
                throw new ExceptionFP("Nenhum movimento selecionado.");
            updateCampos(movimento.Ide, db =>
            {
                db.field = SqlFilter.equalOnlyField(() => db.tbl.Status);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()));
            });
            MovimentoProdutoEncomendaBLL.delByMovimento(movimento);
            LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, tela.logApagou(movimento.Sequencia.ToString()), tela);
        }

        /// <summary>
        /// A page of the branch's stock counts: the one with the given sequence, or else those of
        /// the period (by registration date), newest first unless the grid sorts otherwise.
        /// </summary>
        public static List<Movimento> listContagens(DateTime dataIN, DateTime dataFN, Movimento.TIPO_BUSCA_MOVIMENTO tipoBusca, string orderBy, int skip, int take, int filial, int sequencia)
        {
            var db = new MovimentoDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + " AND " +
                       SqlFilter.equal(() => db.tbl.Tipo) + " AND " +
                       SqlFilter.equal(() => db.tbl.Filial__Codigo);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.CONTAGEM.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial)
            };
            if (sequencia > 0)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Sequencia);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Sequencia), SqlDbType.Int, sequencia));
            }
            else
                filterDatas(db, Util.Enumerators.TipoData.DATA_CADASTRO, new Util.Collections.DateRangeVr(dataIN, dataFN));

            db.orderby = orderBy.isEmpty() ? SqlOrderBy.descending(() => db.tbl.Sequencia) : orderBy;
            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// A purchase order is conferred against a saved entry that is not yet effectivated; an
        /// entry already conferred opens its conference (to be undone) posted or reversed.
        /// </summary>
        public static void isValidPedidoConferencia(Movimento entrada)
        {
            if (entrada == null || entrada.Ide.isEmpty())
                throw new ExceptionFP("Salve a entrada antes de conferir o pedido.");
            if (entrada.isEfetivado() && entrada.MovimentoConferenciaPedido__Ide.isEmpty())
                throw new ExceptionFP("A entrada já está efetivada.");
        }

        /// <summary>
        /// The entry screen's save: the entry and its items in one transaction, and the movements
        /// whose products were imported into it marked as imported. An entry whose operation has
        /// no financial step is posted here (the payment screen refuses it) with the entry settings,
        /// as the payment screen posts the others.
        /// </summary>
        public static Movimento saveEntradaTransaction(Movimento movimento, List<Guid> listMovimentosImportados)
        {
            saveTransaction(movimento, listMovimentosImportados: listMovimentosImportados);
            var config = Configs.Entrada_ConfigBLL.get();
            return movimento.Operacao.Financeiro ? movimento : efetivarEntrada(movimento, config.IgnorarDescontoCusto, config.AdicionarDifalAntecipacaoIcmsCusto, config);
        }

        /// <summary>
        /// A movement opened by its sequence on the entry screen must be an entry.
        /// </summary>
        public static void isValidCarregarMovimentoTipoEntrada(Movimento movimento)
        {
            if (!movimento.isEntrada())
                throw new ExceptionFP($"A sequência {movimento.Sequencia} não é uma entrada.");
        }

        /// <summary>
        /// Products are imported from other movements only into an entry that is not effectivated
        /// and already has its operation and supplier (their taxes depend on both); a movement
        /// released to the Bridge server is edited there only.
        /// </summary>
        public static void validImportProdutos(Movimento movimento)
        {
            if (Login.get.ModoBridge && movimento.Liberar_Movimento.Equals(Convert.ToInt32(Movimento.LIBERAR_MOVIMENTO.L_SERVIDOR)))
                throw new ExceptionFP("Necessário cancelar a liberação no servidor para poder editar o movimento");
            if (movimento.isEfetivado())
                throw new ExceptionFP("Movimento já efetivado");
            if (movimento.Operacao.Codigo <= 0)
                throw new ExceptionFP("Operação não encontrada");
            if (movimento.Cli_For.Codigo.Equals(0))
                throw new ExceptionFP("Fornecedor não encontrado");
        }

        /// <summary>
        /// A courier is requested only for a delivery order that has no request open yet.
        /// </summary>
        public static void validAcionarEntregador(Movimento movimento)
        {
            if (!movimento.isDelivery())
                throw new ExceptionFP("O pedido não é um delivery.");
            if (movimento.isDeliveryIfood())
                throw new ExceptionFP("O entregador já foi solicitado para este pedido.");
        }

        /// <summary>
        /// Only an open courier request is cancelled.
        /// </summary>
        public static void isValidCancelarSolicitacaoEntregador(Movimento movimento)
        {
            if (!movimento.isDeliveryIfood())
                throw new ExceptionFP("O pedido não possui solicitação de entregador.");
        }

        /// <summary>
        /// A new address is confirmed or refused only while the courier's change of address waits.
        /// </summary>
        public static void isValidAlterarEndereco(Movimento movimento)
        {
            if (!movimento.isDeliveryIfood() || !movimento.isAguardandoAlteracaoEndereco())
                throw new ExceptionFP("O pedido não possui alteração de endereço pendente.");
        }

        /// <summary>
        /// The products read from the data collector added to the stock count, each with the
        /// quantity collected, all or none (one transaction).
        /// </summary>
        public static void addInventoryItens(Movimento movimento, List<Produto> produtos, Movimento.TIPO_ATUALIZACAO_ITEM tipoAtualizacao, TabelaPreco tabela)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                foreach (var produto in produtos)
                    addInventoryItem(movimento, produto, produto.QtdeColetada, tipoAtualizacao, tabela);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Zeroes the branch's stock through the count: every product with stock in the branch
        /// that the count does not hold yet is added with quantity zero (one transaction).
        /// </summary>
        public static void zerarEstoque(Movimento movimento)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                carregarLinhasContagem(movimento);
                foreach (var estoque in Estoque_AtualBLL.listByFilial())
                {
                    var produto = estoque.objProduto;
                    if (movimento.Produtos.Any(i => i.Produto.Ide.Equals(produto.Ide) && i.ProdutoGrade__Ide.Equals(produto.SelectedGrade.Ide) && i.Status != Util.Enumerators.Registro.Status.Apagado.toInt()))
                        continue;
                    addInventoryItem(movimento, produto, decimal.Zero, Movimento.TIPO_ATUALIZACAO_ITEM.ATUALIZAR);
                }
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// The product register's quick stock adjustment: a count of the logged-in branch with
        /// the product alone, at the quantity given, posted at once (one transaction).
        /// </summary>
        public static Movimento contagemRapidaTransaction(Produto produto, decimal qtde)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                var contagem = newContagem(Movimento.TIPO_CONTAGEM.ATUALIZAR.toString());
                addInventoryItem(contagem, produto, qtde, Movimento.TIPO_ATUALIZACAO_ITEM.ATUALIZAR, isAddLast: true);
                efetivarContagem(contagem);
                DbHelper.instance.Commit();
                return contagem;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// The entry screens' form: an entry line of the product (addIncomingItem) at the total
        /// quantity given (every caller passes it already counted in boxes), with its box count
        /// (caixasCom) and second seller. Editing (ideMovimentoProdutoParaAtualizar) replaces that
        /// line, keeping its Ide and position; the line being edited goes back when the new one is
        /// refused. A "Compra por preço" line being edited comes with its total in the value field
        /// (EntradaUI.fillItemEdicao), so its unit price is that total over the quantity.
        /// </summary>
        public static Movimento_Produto addItemForEntrada(Movimento movimento, Produto produto, Funcionario vendedor, Entity.Configs.Entrada_Config config, decimal qtde, decimal valor,
            decimal descValor, string complemento, TabelaPreco tabela, decimal caixasCom, bool usarCaixasCom, bool valorComImposto,
            Guid ideMovimentoProdutoParaAtualizar, Entity.Models.View.FuncionarioViewModels.FuncionarioForComissaoViewModel vendedor2, bool salvarProdutoFornecedor = true)
        {
            Movimento_Produto emEdicao = ideMovimentoProdutoParaAtualizar.isNotEmpty()
                ? movimento.Produtos.FirstOrDefault(i => i.Ide.Equals(ideMovimentoProdutoParaAtualizar))
                : null;
            if (emEdicao != null) movimento.Produtos.Remove(emEdicao);
            if (emEdicao != null && produto.Compra_Por_Preco && qtde.isNotZero()) valor /= qtde;

            Movimento_Produto linha;
            try
            {
                linha = addIncomingItem(movimento, produto, vendedor, config, qtde, valor, descValor,
                    complemento, tabela, salvarProdutoFornecedor, movimentoAcertoEmprestimoVendedor: vendedor2);
            }
            catch
            {
                if (emEdicao != null) movimento.Produtos.Add(emEdicao);
                throw;
            }

            linha.Qtde_Caixas_Com = caixasCom.isGreaterThanZero() ? caixasCom : decimal.One;
            if (emEdicao != null)
            {
                linha.Ide = emEdicao.Ide;
                linha.Linha = emEdicao.Linha;
            }
            movimento.calcTotais();
            return linha;
        }
    }
}
