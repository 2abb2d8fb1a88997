using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameter;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    public partial class MovimentoBLL
    {
        /// <summary>
        /// One page of the sales view (or the service-order view): the branch's sales of the
        /// period with their customer, service order and fiscal documents, filtered as the
        /// search panel asks, the way listMovimentosEntrada lists the entries.
        /// </summary>
        public static List<Movimento> listAll(SaidasViewSuperBuscaParameter parameter)
        {
            var db = new MovimentoDAL();
            bool ordemServico = parameter.TipoVisualizacaoMovimento.Equals(Movimento.TIPO_TRATAMENTO_MOVIMENTO.OrdemServico);

            db.select = db.tbl.allFieldsForJoinSearch();
            // The sales view keeps the sales without a service order (left join); the service-order
            // view lists only those that have one.
            db.join = db.tbl.joinForSearch(ordemServico ? Movimento.TIPO_TRATAMENTO_MOVIMENTO.OrdemServico : Movimento.TIPO_TRATAMENTO_MOVIMENTO.TESOURARIA_DETALHADO);

            db.where = SqlFilter.equal(() => db.tbl.Tipo) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, ((char)Movimento.TIPO_MOVIMENTO.SAIDA).ToString()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()),
            };

            filterCliente(db, parameter.ClienteIde);
            filterIde(db, parameter.MovimentoIde);
            filterIdeFuncionario(db, parameter.VendedorIde);
            filterVendedor2(db, parameter.Vendedor2Ide);
            filterDatas(db, parameter.TipoData, parameter.DateRange);
            filterOperacao(db, parameter.OperacaoCodigo);
            filterTipoBuscaMovimento(db, parameter.TipoBuscaMovimento);
            filterNota(db, parameter.RangeNumeroNota, parameter.Serie);
            filterSequencia(db, parameter.Sequencia);
            filterFilial(db, parameter.FilialCodigo);
            filterPedido(db, parameter.Pedido);

            db.orderby = parameter.OrderBy.isNotEmpty() ? parameter.OrderBy : SqlOrderBy.descending(() => db.tbl.Sequencia);
            db.skip = parameter.Skip;
            db.take = parameter.Take;
            return db.listJoinOrderByPagination(db.tbl.buildIndexJoinSearch, db.tbl.fillJoinSearch);
        }
    }
}
