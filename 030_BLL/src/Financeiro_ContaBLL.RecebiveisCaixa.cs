/*
 * Totals, lists and moves open receivable accounts (Financeiro_Conta rows) between branch and
 * cash-register pairs, identified by filial and caixa. Each method makes its own
 * Financeiro_ContaDAL, fills its field or select, join, where and param members, then calls one
 * execution method, so no state is shared between calls. The queries share one base filter:
 * receivable side (RECEBER), situation ABERTA, status other than EXCLUIDO, and the given tipo. Ids
 * returned by listIdeRecebiveis fit the id-list overload of upCaixaRecebiveis and
 * calcValorLiquidoRecebiveis.
 */
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    public partial class Financeiro_ContaBLL
    {
        /// <summary>
        /// Returns the summed amount of open receivables of one cash register and tipo.
        /// tipoAdministradoraCartao narrows by card administrator type when not empty, and the pix
        /// and voucher flags only take effect for the card receivable tipo.
        /// </summary>
        public static decimal calcRecebiveisByCaixa(int filial, int caixa, string tipo, string tipoAdministradoraCartao = "", bool pegarAdministradoraCartaoPix = false, bool voucher = false)
        {
            var db = new Financeiro_ContaDAL();

            // Plain receivables are totalled on Valor, every other tipo on Valor_Final.
            if (tipo.Equals(Financeiro_Conta.TIPO.RECEBIVEL.toStringDescription()))
                db.field = SqlFunction.getSum(() => db.tbl.Valor, () => db.tbl.Valor) ?? "";
            else
                db.field = SqlFunction.getSum(() => db.tbl.Valor_Final, () => db.tbl.Valor_Final) ?? "";

            // LEFT JOIN to the card administrator keeps receivables that have no administrator,
            // until a where clause tests a joined column; those rows then carry NULL and fail the
            // equality.
            db.join = SqlJoin.join<int>(
                        SqlJoin.TIPO_JOIN.LEFT_JOIN,
                        db.tbl.AdministradoraCartaoDR.TABLE_ALIAS,
                        () => db.tbl.AdministradoraCartaoDR.Ide,
                        () => db.tbl.AdministradoraCartao__Ide,
                        db.tbl.TABLE_ALIAS) ?? "";

            // Each placeholder built by SqlFilter.equal or notEqual is bound by the parameter
            // created from the same column expression below.
            db.where = $@"{SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND
                            {SqlFilter.equal(() => db.tbl.Caixa__Codigo)} AND
                            {SqlFilter.equal(() => db.tbl.Tipo)} AND
                            {SqlFilter.equal(() => db.tbl.Pagar_Receber)} AND
                            {SqlFilter.notEqual(() => db.tbl.Status)} AND
                            {SqlFilter.equal(() => db.tbl.Situacao)}";

            // Status is bound to EXCLUIDO and tested with notEqual, so deleted records are left
            // out; Pagar_Receber and Situacao are fixed and not supplied by the caller.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa__Codigo), SqlDbType.Int, caixa),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, tipo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pagar_Receber), SqlDbType.VarChar, Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Situacao), SqlDbType.VarChar, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription())
            };

            // With the default empty string, no administrator type filter is added.
            if (tipoAdministradoraCartao.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.AdministradoraCartaoDR.Tipo)}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdministradoraCartaoDR.Tipo), SqlDbType.Char, tipoAdministradoraCartao));
            }

            // For card receivables both flags are always applied, so the defaults select only
            // administrators that are neither pix nor voucher; calling with
            // pegarAdministradoraCartaoPix true and voucher false gives the pix total alone.
            if (tipo.Equals(Financeiro_Conta.TIPO.RECEBIVEL_CARTAO.toStringDescription()))
            {
                db.where += $@" AND 
                                {SqlFilter.equal(() => db.tbl.AdministradoraCartaoDR.Pix)} AND
                                {SqlFilter.equal(() => db.tbl.AdministradoraCartaoDR.Voucher)}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdministradoraCartaoDR.Pix), SqlDbType.Bit, pegarAdministradoraCartaoPix));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdministradoraCartaoDR.Voucher), SqlDbType.Bit, voucher));
            }

            // Runs the joined scalar query and returns its decimal sum.
            return db.execScalarDecimalJoin();
        }

        /// <summary>
        /// Lists the Ide of open receivables of one cash register and tipo, using the same base
        /// filter as calcRecebiveisByCaixa but with no administrator type or voucher condition.
        /// </summary>
        public static List<Guid> listIdeRecebiveis(int filial, int caixa, string tipo, bool filtrarAdministradoraPix = false)
        {
            var db = new Financeiro_ContaDAL();

            db.field = SqlField.get(() => db.tbl.Ide) ?? "";
            db.join = SqlJoin.join<int>(
                        SqlJoin.TIPO_JOIN.LEFT_JOIN,
                        db.tbl.AdministradoraCartaoDR.TABLE_ALIAS,
                        () => db.tbl.AdministradoraCartaoDR.Ide,
                        () => db.tbl.AdministradoraCartao__Ide,
                        db.tbl.TABLE_ALIAS) ?? "";

            db.where = $@"{SqlFilter.equal(() => db.tbl.Filial__Codigo)} 
                          AND {SqlFilter.equal(() => db.tbl.Caixa__Codigo)}
                          AND {SqlFilter.equal(() => db.tbl.Pagar_Receber)}
                          AND {SqlFilter.equal(() => db.tbl.Tipo)}
                          AND {SqlFilter.equal(() => db.tbl.Situacao)}
                          AND {SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa__Codigo), SqlDbType.Int, caixa),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pagar_Receber), SqlDbType.VarChar, Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, tipo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Situacao), SqlDbType.VarChar, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt())
            };

            // Only the card tipo gets the pix condition, and false here means pix = 0 rather than
            // no filter; voucher administrators are not separated.
            if (tipo.Equals(Financeiro_Conta.TIPO.RECEBIVEL_CARTAO.toStringDescription()))
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.AdministradoraCartaoDR.Pix)}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdministradoraCartaoDR.Pix), SqlDbType.Bit, filtrarAdministradoraPix));
            }

            // Only the Ide column is selected, so only Ide is read from each returned record.
            return db.listJoinOnlyIdes().Select(i => i.Ide).ToList();
        }

        /// <summary>
        /// Moves open, non-deleted receivables of one tipo from the origin branch and cash register
        /// to the destination pair and stamps Data_Alteracao with the current time, joining to the
        /// card administrator so the pix condition can be tested.
        /// </summary>
        public static void upCaixaRecebiveis(int filialOrigem, int caixaOrigem, int filialDestino, int caixaDestino, string tipo, bool filtrarAdministradoraPix)
        {
            try
            {
                var db = new Financeiro_ContaDAL();

                // The "destino" suffix gives the SET parameters names apart from the WHERE
                // parameters on the same Filial__Codigo and Caixa__Codigo columns, so origin and
                // destination values can coexist in one statement.
                db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.Filial__Codigo, "destino")}, 
                              {SqlFilter.equalOnlyField(() => db.tbl.Caixa__Codigo, "destino")},
                              {SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao)}";

                db.join = SqlJoin.join<int>(
                    SqlJoin.TIPO_JOIN.LEFT_JOIN,
                    db.tbl.AdministradoraCartaoDR.TABLE_ALIAS,
                    () => db.tbl.AdministradoraCartaoDR.Ide,
                    () => db.tbl.AdministradoraCartao__Ide,
                    db.tbl.TABLE_ALIAS) ?? "";

                db.where = $@"({SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND 
                               {SqlFilter.equal(() => db.tbl.Caixa__Codigo)} AND 
                               {SqlFilter.equal(() => db.tbl.Pagar_Receber)} AND 
                               {SqlFilter.equal(() => db.tbl.Tipo)} AND 
                               {SqlFilter.equal(() => db.tbl.Situacao)} AND 
                               {SqlFilter.notEqual(() => db.tbl.Status)})";

                db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filialOrigem),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa__Codigo), SqlDbType.Int, caixaOrigem),

                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo, "destino"), SqlDbType.Int, filialDestino),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa__Codigo, "destino"), SqlDbType.Int, caixaDestino),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, DateTime.Now),

                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pagar_Receber), SqlDbType.VarChar, Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription()),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, tipo),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Situacao), SqlDbType.VarChar, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription()),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt())
                };

                // Unlike listIdeRecebiveis, false adds no pix condition at all, so every
                // administrator, and rows with none, are moved; true restricts the move to pix
                // administrators.
                if (filtrarAdministradoraPix)
                {
                    db.where += $" AND {SqlFilter.equal(() => db.tbl.AdministradoraCartaoDR.Pix)}";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdministradoraCartaoDR.Pix), SqlDbType.Bit, true));
                }

                db.updateFieldFromJoin();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Moves exactly the listed accounts to the destination branch and cash register, with no
        /// situation, status or tipo check and without touching Data_Alteracao.
        /// </summary>
        public static void upCaixaRecebiveis(List<Guid> listIdes, int filialDestino, int caixaDestino)
        {
            var db = new Financeiro_ContaDAL();

            db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.Filial__Codigo)},
                            {SqlFilter.equalOnlyField(() => db.tbl.Caixa__Codigo)}";

            // The WHERE clause is an IN list built from the Guids, so only Filial__Codigo and
            // Caixa__Codigo need parameters.
            db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, listIdes) ?? "";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filialDestino),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa__Codigo), SqlDbType.Int, caixaDestino)
            };

            db.updateField();
        }

        /// <summary>
        /// Returns the sum of ValorLiquido for the given account ids.
        /// </summary>
        public static decimal calcValorLiquidoRecebiveis(List<Guid> guidContas)
        {
            var db = new Financeiro_ContaDAL();

            db.select = SqlFunction.getSum(() => db.tbl.ValorLiquido, () => db.tbl.ValorLiquido) ?? "";
            // Ids are turned into strings for the IN clause, and the empty parameter list means no
            // bound parameters are passed to the calculation.
            db.where = $"({SqlFilter.inForString(() => db.tbl.Ide, guidContas.Select(i => i.ToString()).ToList())})";
            db.param = new List<SqlParameter>();

            return db.calcTotalValorLiquidoRecebiveis();
        }
    }

}
