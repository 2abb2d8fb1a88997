using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// Stock reads of the purchase order screen and the ticket printing.
    /// </summary>
    public partial class Estoque_AtualBLL
    {
        /// <summary>
        /// The stock of each product in every branch (its grades added together, deleted rows
        /// left out), for the purchase order grid's per-branch stock columns.
        /// </summary>
        public static List<MovimentoPedidoEstoqueAtualWrapper> listEstoqueAtualForPedido(List<Guid> produtos)
        {
            if (produtos.isEmpty()) return new List<MovimentoPedidoEstoqueAtualWrapper>();

            var db = new DAL.Estoque_AtualDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Produto__Ide, produtos) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()) };

            return db.list()
                     .GroupBy(i => new { i.Produto__Ide, i.Filial })
                     .Select(g => new MovimentoPedidoEstoqueAtualWrapper { Produto__Ide = g.Key.Produto__Ide, Filial__Codigo = g.Key.Filial, Qtde = g.Sum(i => i.Qtde) })
                     .ToList();
        }

        /// <summary>
        /// The stock location of each product in the branch (the first non-empty one among its
        /// grades), for the tickets' location field; products with no location have no entry.
        /// </summary>
        public static List<Entity.Models.View.ProdutoViewModel.ProdutoEstoqueAtualLocalizacaoForTicketViewModel> listLocalizacaoProdutoPorFilialForTicket(int filial, List<Guid> produtos)
        {
            if (produtos.isEmpty()) return new List<Entity.Models.View.ProdutoViewModel.ProdutoEstoqueAtualLocalizacaoForTicketViewModel>();

            var db = new DAL.Estoque_AtualDAL();
            db.where = SqlFilter.equal(() => db.tbl.Filial) + " AND " +
                       SqlFilter.inForGuid(() => db.tbl.Produto__Ide, produtos) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), System.Data.SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt())
            };

            return db.list()
                     .Where(i => !string.IsNullOrWhiteSpace(i.Localizacao))
                     .GroupBy(i => i.Produto__Ide)
                     .Select(g => new Entity.Models.View.ProdutoViewModel.ProdutoEstoqueAtualLocalizacaoForTicketViewModel { Produto__Ide = g.Key, Localizacao = g.First().Localizacao })
                     .ToList();
        }
    }
}
