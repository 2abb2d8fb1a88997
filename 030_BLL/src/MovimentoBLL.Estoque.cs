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
        /// financial entries, and logs it on the screen's log.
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
            LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Excluir, tela.logApagou(movimento.Sequencia.ToString()), tela);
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
        /// A purchase order is conferred against a saved entry that is not yet effectivated.
        /// </summary>
        public static void isValidPedidoConferencia(Movimento entrada)
        {
            if (entrada == null || entrada.Ide.isEmpty())
                throw new ExceptionFP("Salve a entrada antes de conferir o pedido.");
            if (entrada.isEfetivado())
                throw new ExceptionFP("A entrada já está efetivada.");
        }
    }
}
