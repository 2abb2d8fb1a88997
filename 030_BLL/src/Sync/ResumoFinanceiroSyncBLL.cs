using ApiGalnoVia.Model;
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Collections;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.Sync
{
    class ResumoFinanceiroSyncBLL
    {
        public static void upDataLastSync(DateTime dataInicioSync)
        {
            Configuracao config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = Tela.TELA.TELA_GALNOVIA.ToString(),
                Config = "DataLastSyncFinanceiro",
                Valor = dataInicioSync.ToShortDateString()
            };

            ConfiguracaoBLL.save(config, true);

        }

        public static List<ResumoFinanceiro> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip)
        {
            ResumoFinanceiroDAL db = new ResumoFinanceiroDAL();

            db.select = $@"
                           {SqlField.get<int>(() => db.tbl.FinanceiroContaCoreDR.Filial__Codigo)},
                           {SqlFunction.getSumIff<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final, $@"{SqlFilter.lessEqual<int>(() => db.tbl.FinanceiroContaCoreDR.Vencimento)} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Situacao, aliasParameter: "TotalAbertoMes")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Pagar_Receber, aliasParameter: "TotalReceberMes")}", null, "TotalReceberAteHoje", SqlField.tableAndField<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final) ?? "")},
                           {SqlFunction.getCountIff<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final, $@"{SqlFilter.lessEqual<int>(() => db.tbl.FinanceiroContaCoreDR.Vencimento)} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Situacao, aliasParameter: "TotalAbertoMes")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Pagar_Receber, aliasParameter: "TotalReceberMes")}", null, "QtdeTotalContasAReceberAteHoje", SqlField.tableAndField<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final) ?? "")},
                           {SqlFunction.getSumIff<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final, $@"{SqlFilter.lessEqual<int>(() => db.tbl.FinanceiroContaCoreDR.Vencimento)} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Situacao, aliasParameter: "TotalAbertoMes")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Pagar_Receber, aliasParameter: "TotalPagarMes")}", null, "TotalPagarAteHoje", SqlField.tableAndField<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final) ?? "")},
                           {SqlFunction.getCountIff<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final, $@"{SqlFilter.lessEqual<int>(() => db.tbl.FinanceiroContaCoreDR.Vencimento)} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Situacao, aliasParameter: "TotalAbertoMes")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Pagar_Receber, aliasParameter: "TotalPagarMes")}", null, "QtdeTotalContasAPagarAteHoje", SqlField.tableAndField<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final) ?? "")},

                           {SqlFunction.getSumIff<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final, $@"{SqlFilter.betweenOnlyDate<int>(() => db.tbl.FinanceiroContaCoreDR.Vencimento, aliasForDataIN: "IN", aliasForDataFN: "FN")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Situacao, aliasParameter: "TotalAbertoMes")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Pagar_Receber, aliasParameter: "TotalReceberMes")}", null, "TotalReceberMes", SqlField.tableAndField<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final) ?? "")},
                           {SqlFunction.getCountIff<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final, $@"{SqlFilter.betweenOnlyDate<int>(() => db.tbl.FinanceiroContaCoreDR.Vencimento, aliasForDataIN: "IN", aliasForDataFN: "FN")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Situacao, aliasParameter: "TotalAbertoMes")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Pagar_Receber, aliasParameter: "TotalReceberMes")}", null, "QtdeReceberMes", SqlField.tableAndField<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final) ?? "")},
                           {SqlFunction.getSumIff<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final, $@"{SqlFilter.betweenOnlyDate<int>(() => db.tbl.FinanceiroContaCoreDR.Quitacao, aliasForDataIN: "IN", aliasForDataFN: "FN")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Situacao, aliasParameter: "TotalQuitadoMes")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Pagar_Receber, aliasParameter: "TotalReceberMes")}", null, "TotalRecebidoMes", (SqlField.tableAndField<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final) ?? ""))},
                           {SqlFunction.getCountIff<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final, $@"{SqlFilter.betweenOnlyDate<int>(() => db.tbl.FinanceiroContaCoreDR.Quitacao, aliasForDataIN: "IN", aliasForDataFN: "FN")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Situacao, aliasParameter: "TotalQuitadoMes")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Pagar_Receber, aliasParameter: "TotalReceberMes")}", null, "QtdeRecebidoMes", SqlField.tableAndField<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final) ?? "")},
                           {SqlFunction.getSumIff<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final, $@"{SqlFilter.betweenOnlyDate<int>(() => db.tbl.FinanceiroContaCoreDR.Vencimento, aliasForDataIN: "IN", aliasForDataFN: "FN")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Situacao, aliasParameter: "TotalAbertoMes")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Pagar_Receber, aliasParameter: "TotalPagarMes")}", null, "TotalPagarMes", SqlField.tableAndField<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final) ?? "")},
                           {SqlFunction.getCountIff<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final, $@"{SqlFilter.betweenOnlyDate<int>(() => db.tbl.FinanceiroContaCoreDR.Vencimento, aliasForDataIN: "IN", aliasForDataFN: "FN")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Situacao, aliasParameter: "TotalAbertoMes")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Pagar_Receber, aliasParameter: "TotalPagarMes")}", null, "QtdePagarMes", SqlField.tableAndField<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final) ?? "")},
                           {SqlFunction.getSumIff<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final, $@"{SqlFilter.betweenOnlyDate<int>(() => db.tbl.FinanceiroContaCoreDR.Quitacao, aliasForDataIN: "IN", aliasForDataFN: "FN")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Situacao, aliasParameter: "TotalQuitadoMes")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Pagar_Receber, aliasParameter: "TotalPagarMes")}", null, "TotalPagoMes", (SqlField.tableAndField<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final) ?? ""))},
                           {SqlFunction.getCountIff<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final, $@"{SqlFilter.betweenOnlyDate<int>(() => db.tbl.FinanceiroContaCoreDR.Quitacao, aliasForDataIN: "IN", aliasForDataFN: "FN")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Situacao, aliasParameter: "TotalQuitadoMes")} AND {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaCoreDR.Pagar_Receber, aliasParameter: "TotalPagarMes")}", null, "QtdePagoMes", SqlField.tableAndField<int>(() => db.tbl.FinanceiroContaCoreDR.Valor_Final) ?? "")}";


            db.join = db.tbl.FinanceiroContaCoreDR.TABLE_ALIAS ?? "";
            db.groupby = SqlField.tableAndField<int>(() => db.tbl.FinanceiroContaCoreDR.Filial__Codigo) ?? "";
            db.where = SqlFilter.notEqual<int>(() => db.tbl.FinanceiroContaCoreDR.Status) ?? "";


            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=> db.tbl.FinanceiroContaCoreDR.Vencimento), System.Data.SqlDbType.DateTime, DateTime.Now.Date),
                SqlDbParameter.create(SqlFilter.get<int>(()=> db.tbl.FinanceiroContaCoreDR.Vencimento, aliasParameter: "IN"), System.Data.SqlDbType.DateTime, DateTime.Now.Date.AddDays(-30)),
                SqlDbParameter.create(SqlFilter.get<int>(()=> db.tbl.FinanceiroContaCoreDR.Vencimento, aliasParameter: "FN"), System.Data.SqlDbType.DateTime, DateTime.Now.Date),

                SqlDbParameter.create(SqlFilter.get<int>(()=> db.tbl.FinanceiroContaCoreDR.Quitacao, aliasParameter: "IN"), System.Data.SqlDbType.DateTime, DateTime.Now.Date.AddDays(-30)),
                SqlDbParameter.create(SqlFilter.get<int>(()=> db.tbl.FinanceiroContaCoreDR.Quitacao, aliasParameter: "FN"), System.Data.SqlDbType.DateTime, DateTime.Now.Date),


                SqlDbParameter.create(SqlFilter.get<int>(()=> db.tbl.FinanceiroContaCoreDR.Situacao, aliasParameter: "TotalAbertoMes"), SqlDbType.VarChar, Entity.Financeiro_Conta.SITUACAO.ABERTA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get<int>(()=> db.tbl.FinanceiroContaCoreDR.Pagar_Receber, aliasParameter: "TotalReceberMes"), SqlDbType.VarChar,Entity.Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription()),

                SqlDbParameter.create(SqlFilter.get<int>(()=> db.tbl.FinanceiroContaCoreDR.Situacao, aliasParameter: "TotalQuitadoMes"), SqlDbType.VarChar, Entity.Financeiro_Conta.SITUACAO.QUITADA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get<int>(()=> db.tbl.FinanceiroContaCoreDR.Pagar_Receber, aliasParameter: "TotalPagarMes"), SqlDbType.VarChar,Entity.Financeiro_Conta.PAGAR_RECEBER.PAGAR.toStringDescription()),

                SqlDbParameter.create(SqlFilter.get<int>(()=> db.tbl.FinanceiroContaCoreDR.Status), SqlDbType.Int,Util.Enumerators.Registro.Status.TODOS.toInt()),
            };

            return db.listJoinGroupBy<ResumoFinanceiro>(db.tbl.buildIndexJoinForFinanceiroConta, db.tbl.fillForFinanceiroConta);
        }

        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange)
        {
            Financeiro_ContaDAL db = new Financeiro_ContaDAL();
            db.where = $@"{SqlFilter.betweenOnlyDate<int>(() => db.tbl.Data_Alteracao, aliasForDataIN: "IN", aliasForDataFN: "FN")} AND
                          {SqlFilter.notEqual<int>(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=> db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.Date, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(()=> db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.Date, dataAlteracaoRange.EndDate),
                SqlDbParameter.create(SqlFilter.get<int>(()=> db.tbl.Status), SqlDbType.Int,Util.Enumerators.Registro.Status.TODOS.toInt()),
            };

            return db.count();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            ResumoFinanceiroDAL db = new ResumoFinanceiroDAL();

            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}
