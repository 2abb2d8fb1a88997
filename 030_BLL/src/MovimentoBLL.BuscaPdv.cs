using System.Collections.Generic;
using System.Collections.ObjectModel;
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs.BuscaVenda;
using Entity.Parameter;
using Util.Collections;
using Util.Extensions;
using static Entity.Movimento;
using static Entity.Movimento_NFe;

namespace BLL
{
    public partial class MovimentoBLL
    {
        public static ObservableCollection<Movimento> listByContingencia(
            int filial,
            DateRangeVr data,
            int sequecia,
            string tipo,
            Financeiro_Caixa_Mov caixa_mov,
            int skip,
            int take,
            string order_by,
            IntRangeVr rangeNumeroNota = null,
            string serie = "")
        {
            var db = new MovimentoDAL();

            db.select = $@"{db.tbl.allFields()}, {db.tbl.NFCeDR.allFields()}, {db.tbl.Cli_ForDR.allFields()}";

            db.join = $@"{SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.NFCeDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.NFCeDR.Movimento__Ide, db.tbl.TABLE_ALIAS)}
                         {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.Cli_ForDR.TABLE_ALIAS, () => db.tbl.Cli_For__Ide, () => db.tbl.Cli_ForDR.Ide, "")}
                         {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.NFCeDR.TABLE_ALIAS, () => db.tbl.NFCe_Identificador, () => db.tbl.NFCeDR.Ide, "", null, "NFCe")}";

            db.where += $@"({SqlFilter.betweenOnlyDate(() => db.tbl.Data, null, "IN", "FN")}) AND
                        ({SqlFilter.equal(() => db.tbl.Filial__Codigo)}) AND
                        ({SqlFilter.equal(() => db.tbl.Tipo)}) AND
                        ({SqlFilter.equal(() => db.tbl.NFCeDR.Modelo)}) AND
                        (({SqlFilter.notInForInt(() => db.tbl.NFCeDR.Codigo_Status, listStatusAutorizada)}
                        AND {SqlFilter.greater(() => db.tbl.NFCeDR.Numero_Nota)}
                        AND {SqlFilter.notEqual(() => db.tbl.NFCeDR.Tipo_Emissao)}
                        AND {SqlFilter.equal(() => db.tbl.NFCeDR.Inutilizada)})
                       OR ({SqlFilter.equal(() => db.tbl.NFCeDR.Tipo_Emissao)}
                        AND {SqlFilter.notInForInt(() => db.tbl.NFCeDR.Codigo_Status, listStatusAutorizada)}
                        AND {SqlFilter.equal(() => db.tbl.NFCeDR.Inutilizada)}))
                        ";

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "IN"), System.Data.SqlDbType.DateTime, data.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "FN"), System.Data.SqlDbType.DateTime, data.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.VarChar, TIPO_MOVIMENTO.SAIDA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Modelo), System.Data.SqlDbType.Int, MODELO.NFCe.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Numero_Nota), System.Data.SqlDbType.Int, 0),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Tipo_Emissao), System.Data.SqlDbType.Int, Movimento_NFe.TIPO_EMISSAO.ContingenciaOffLine.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Inutilizada), System.Data.SqlDbType.Bit, false)
            };

            if (serie.isNotEmpty())
            {
                db.where += $@"AND {SqlFilter.equal(() => db.tbl.NFCeDR.Serie)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Serie), System.Data.SqlDbType.Int, serie.toInt()));
            }


            if (rangeNumeroNota?.StartInt.isGreaterThanZero() == true && rangeNumeroNota?.EndInt.isGreaterThanZero() == true)
            {
                db.where += $" AND {SqlFilter.greaterEqual(() => db.tbl.NFCeDR.Numero_Nota, aliasParameter: "Start")} AND {SqlFilter.lessEqual(() => db.tbl.NFCeDR.Numero_Nota, aliasParameter: "End")}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Numero_Nota, aliasParameter: "Start"), System.Data.SqlDbType.Int, rangeNumeroNota.StartInt));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Numero_Nota, aliasParameter: "End"), System.Data.SqlDbType.Int, rangeNumeroNota.EndInt));
            }
            else if (rangeNumeroNota?.StartInt.isGreaterThanZero() == true)
            {
                db.where += $" AND {SqlFilter.greaterEqual(() => db.tbl.NFCeDR.Numero_Nota, aliasParameter: "Start")}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Numero_Nota, aliasParameter: "Start"), System.Data.SqlDbType.Int, rangeNumeroNota.StartInt));
            }
            else if (rangeNumeroNota?.EndInt.isGreaterThanZero() == true)
            {
                db.where += $" AND {SqlFilter.lessEqual(() => db.tbl.NFCeDR.Numero_Nota, aliasParameter: "End")}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Numero_Nota, aliasParameter: "End"), System.Data.SqlDbType.Int, rangeNumeroNota.EndInt));
            }

            db.orderby = (order_by.isEmpty() ? SqlOrderBy.ascending(() => db.tbl.Data) : order_by) ?? "";
            db.skip = skip;
            db.take = take;

            return db.listJoinContigencia();
        }

        static MovimentoDAL createDalForListByCaixaMov(BuscaVendaParameter parameter)
        {
            validByCaixaMov(parameter);

            var db = new MovimentoDAL();

            db.where = whereForListByCaixaMov(db);
            db.param = parameterForListByCaixaMov(db, parameter);

            includeFilters(db, parameter);

            db.orderby = (parameter.OrderBy.isEmpty() ? SqlOrderBy.ascending(() => db.tbl.Data) : parameter.OrderBy) ?? "";
            db.skip = parameter.Skip;
            db.take = parameter.Take;

            return db;
        }

        public static List<Movimento> listByCaixaMov(BuscaVendaParameter parameter, BuscaVendaConfig configTela)
        {
            var db = createDalForListByCaixaMov(parameter);

            db.select = $@"{db.tbl.allFields()}, 
                           {db.tbl.VendedorDR.allFields()}, 
                           {db.tbl.Cli_ForDR.allFields()}, 
                           {db.tbl.Movimento_MesaDR.allFields()}, 
                           {db.tbl.Movimento_MesaDR.MesaDR.allFields()}, 
                           {db.tbl.NFCeDR.allFields(alias: "NFCe")}, 
                           {db.tbl.CFeDR.allFields(alias: "CFe")}, 
                           {db.tbl.NFSeDR.allFields(alias: "NFSe")}";

            db.join = joinForListByCaixaMov(db);

            List<Movimento> movs = parameter.FormaPagamentoIde.isEmpty()
                ? db.listJoinOrderByPagination(db.tbl.buildIndexForBuscaPdv, db.tbl.fillForBuscaPdv)
                : db.listJoinOrderByPaginationDistinct(db.tbl.buildIndexForBuscaPdv, db.tbl.fillForBuscaPdv);

            FormaPagamentoBLL.getDescricaoFormaPagamentoByMovimento(movs, configTela.AdicionarColunaFormaPagamento);

            getTotalizadoresMovimento(parameter, configTela);

            return movs;
        }

    }
}
