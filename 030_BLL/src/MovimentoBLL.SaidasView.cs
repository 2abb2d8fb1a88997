using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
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
        /// search panel asks, the way listMovimentosEntrada lists the entries and the OS reports
        /// filter the service orders.
        /// </summary>
        public static List<Movimento> listAll(SaidasViewSuperBuscaParameter parameter)
        {
            var db = new MovimentoDAL();
            bool ordemServico = parameter.TipoVisualizacaoMovimento.Equals(Movimento.TIPO_TRATAMENTO_MOVIMENTO.OrdemServico);

            db.select = db.tbl.allFieldsForJoinSearch();
            // A complement is searched in each sale's first item, as the entries' search does.
            if (parameter.Complemento.isNotEmpty()) (db.tbl.NeedsComplemento, db.tbl.Movimento_ProdutoDR) = (true, new DAL.DataRecords.Movimento_ProdutoDR());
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
            // Situação: Ativos (NONE) the sales not cancelled, Cancelados (CANCELADO) as any situation.
            if (parameter.SituacaoMovimento.Equals(Movimento.SITUACAO_MOVIMENTO.NONE))
            {
                db.where += " AND " + SqlFilter.notEqual(() => db.tbl.SituacaoMovimento);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SituacaoMovimento), SqlDbType.Int, Movimento.SITUACAO_MOVIMENTO.CANCELADO.toInt()));
            }
            else filterSituacao(db, parameter.SituacaoMovimento.toInt());
            // The payment forms and the note situation as the sales search applies them, the NF-e's too (joined here).
            includeFilters(db, new BuscaVendaParameter { FormaPagamentoIde = parameter.ListFormaPagamentoIde, StatusNf = parameter.SituacaoNota }, nfe: true);
            if (parameter.Cidades.Cidade.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.like(() => db.tbl.Cli_ForDR.Cidade);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_ForDR.Cidade), SqlDbType.VarChar, parameter.Cidades.Cidade + "%"));
            }
            filterComplemento(db, parameter.Complemento);
            // The service order's: a service item of the technician (as the OS reports filter it),
            // its situations, number, type, opening user, priority and fields.
            if (parameter.TecnicoOSIde.isNotEmpty())
            {
                var item = new DAL.DataRecords.Movimento_ProdutoDR();
                db.where += " AND " + SqlField.tableAndField(() => db.tbl.Ide) + " IN (SELECT " + SqlField.onlyField(() => item.Movimento__Ide) + " FROM " + item.TABLE_NAME +
                            " WHERE " + SqlField.onlyField(() => item.Vendedor__Ide) + " = @TecnicoOS)";
                db.param.Add(SqlDbParameter.create("@TecnicoOS", SqlDbType.UniqueIdentifier, parameter.TecnicoOSIde));
            }
            if (parameter.SituacaoOSIde.Any()) db.where += " AND " + SqlFilter.inForGuid(() => db.tbl.Movimento_OSDR.OS_Situacao__Ide, parameter.SituacaoOSIde);
            var os = db.tbl.Movimento_OSDR;
            void igual(bool informado, Expression<Func<int>> campo, SqlDbType tipo, object valor)
            {
                if (!informado) return;
                db.where += " AND " + SqlFilter.equal(campo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(campo), tipo, valor));
            }
            igual(parameter.NumOS.isNotZero(), () => os.Codigo_OS, SqlDbType.Int, parameter.NumOS);
            igual(parameter.TipoOSIde.isNotEmpty(), () => os.OS_Tipo__Ide, SqlDbType.UniqueIdentifier, parameter.TipoOSIde);
            igual(parameter.UsuarioAberturaOSIde.isNotEmpty(), () => os.Cadastro_Funcionario__Ide, SqlDbType.UniqueIdentifier, parameter.UsuarioAberturaOSIde);
            igual(parameter.Prioridade > 0, () => os.Prioridade, SqlDbType.Int, parameter.Prioridade);
            igual(parameter.Campo1.isNotEmpty(), () => os.Campo1, SqlDbType.VarChar, parameter.Campo1);
            igual(parameter.Campo2.isNotEmpty(), () => os.Campo2, SqlDbType.VarChar, parameter.Campo2);
            igual(parameter.Campo3.isNotEmpty(), () => os.Campo3, SqlDbType.VarChar, parameter.Campo3);
            igual(parameter.Campo4.isNotEmpty(), () => os.Campo4, SqlDbType.VarChar, parameter.Campo4);
            igual(parameter.Campo5.isNotEmpty(), () => os.Campo5, SqlDbType.VarChar, parameter.Campo5);
            igual(parameter.Campo6.isNotEmpty(), () => os.Campo6, SqlDbType.VarChar, parameter.Campo6);
            igual(parameter.Campo7.isNotEmpty(), () => os.Campo7, SqlDbType.VarChar, parameter.Campo7);
            igual(parameter.Campo8.isNotEmpty(), () => os.Campo8, SqlDbType.VarChar, parameter.Campo8);
            igual(parameter.Campo9.isNotEmpty(), () => os.Campo9, SqlDbType.VarChar, parameter.Campo9);
            igual(parameter.Campo10.isNotEmpty(), () => os.Campo10, SqlDbType.VarChar, parameter.Campo10);

            db.orderby = parameter.OrderBy.isNotEmpty() ? parameter.OrderBy : SqlOrderBy.descending(() => db.tbl.Sequencia);
            db.skip = parameter.Skip;
            db.take = parameter.Take;
            return db.listJoinOrderByPagination(db.tbl.buildIndexJoinSearch, db.tbl.fillJoinSearch);
        }
    }
}
