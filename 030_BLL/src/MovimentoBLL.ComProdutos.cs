/*
 * Builds a parameterised SQL query over movements joined to their products, runs it through
 * MovimentoDAL, and returns the matching movements. The select, join and where text are set on the
 * same db object in turn, and each condition added to db.where gets a parameter of the same name
 * in db.param. When a sequence number is given, it replaces the date, client, operation and
 * effectivation filters. Movements whose ids are in listJaImportados then have an empty
 * UltimoMovimentoImportado__Ide filled in.
 */
using Entity;
using System.Collections.Generic;
using Util.Extensions;
using System;
using DAL;
using DAL.DataRecords;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using System.Linq.Expressions;
using System.Linq;

namespace BLL
{
    public partial class MovimentoBLL
    {
        public static List<Movimento> listMovimentosComProdutos(DateTime datain, DateTime datafn, string tipo, Movimento.TIPO_BUSCA_MOVIMENTO tipoBuscaMovimento, int filial = 0, Guid cliente = default(Guid), int operacao = 0, bool onlyData = true, int sequencia = 0, bool filtrarMovsComDF = false, List<Guid> listJaImportados = null)
        {
            // The date range check runs before any query is built.
            isValidData(datain, datafn);
            MovimentoDAL db = new MovimentoDAL();
            // The product record is attached before the select, join and where are built, because
            // they refer to its columns through db.tbl.Movimento_ProdutoDR.
            db.tbl.Movimento_ProdutoDR = new Movimento_ProdutoDR();
            db.select = db.tbl.selectForJoinProdutos();
            db.join = db.tbl.joinForJoinProdutos();

            db.where += $" {SqlFilter.equal(() => db.tbl.Tipo)} AND " +
                        $"{SqlFilter.inForString(() => db.tbl.Movimento_ProdutoDR.Tipo, Movimento_Produto.getTipoEntradaSaida())} AND " +
                        $"{SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.@get(()=> db.tbl.Tipo), System.Data.SqlDbType.VarChar, tipo)
                                                , SqlDbParameter.create(SqlFilter.@get(()=> db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Todos.toInt()) };

            if (filial.isNotZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Filial__Codigo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, filial));
            }

            // A positive sequence is the only filter added in this branch; the date, client,
            // operation and tipoBuscaMovimento filters apply only when sequencia is zero or less.
            if (sequencia.isGreaterThanZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Sequencia)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Sequencia), System.Data.SqlDbType.Int, sequencia));
            }
            else
            {
                // With onlyData, the final date is moved to the end of its day, so a range given
                // as whole days also includes movements later on that last day.
                if (onlyData) datafn = datafn.endOfDay();
                db.where += $" AND {SqlFilter.between(() => db.tbl.Data)}";
                // The "IN" and "FN" suffixes give the two bounds of the between condition
                // different parameter names on the same Data column.
                db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Data, "IN"), System.Data.SqlDbType.DateTime, datain));
                db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Data, "FN"), System.Data.SqlDbType.DateTime, datafn));

                if (cliente.isNotEmpty())
                {
                    db.where += $" AND {SqlFilter.equal(() => db.tbl.Cli_For__Ide)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Cli_For__Ide), System.Data.SqlDbType.UniqueIdentifier, cliente));
                }

                if (operacao.isNotZero())
                {
                    db.where += $" AND {SqlFilter.equal(() => db.tbl.Operacao__Codigo)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Operacao__Codigo), System.Data.SqlDbType.Int, operacao));
                }

                if (!tipoBuscaMovimento.Equals(Movimento.TIPO_BUSCA_MOVIMENTO.todos))
                {
                    if (tipoBuscaMovimento.Equals(Movimento.TIPO_BUSCA_MOVIMENTO.efetivado))
                    {
                        db.where += $" AND {SqlFilter.equal(() => db.tbl.Efetivado)} AND {SqlFilter.equal(() => db.tbl.Desefetivado)}";
                        db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Efetivado), System.Data.SqlDbType.Bit, true));
                        db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Desefetivado), System.Data.SqlDbType.Bit, false));
                    }
                    else if (tipoBuscaMovimento.Equals(Movimento.TIPO_BUSCA_MOVIMENTO.naoEfetivado))
                    {
                        db.where += $" AND {SqlFilter.equal(() => db.tbl.Efetivado)}";
                        db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Efetivado), System.Data.SqlDbType.Bit, false));
                    }
                    else if (tipoBuscaMovimento.Equals(Movimento.TIPO_BUSCA_MOVIMENTO.desefetivado))
                    {
                        db.where += $" AND {SqlFilter.equal(() => db.tbl.Desefetivado)}";
                        db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Desefetivado), System.Data.SqlDbType.Bit, true));
                    }

                }
            }

            if (filtrarMovsComDF)
            {
                // The three conditions are joined with OR in brackets, so that the whole group is
                // ANDed with the rest of the where. Each one has its own suffix so that its
                // parameter, bound to 0 below, has a distinct name.
                db.where += $" AND ({SqlFilter.notEqual(() => db.tbl.NFCeDR.Numero_Nota, "NFCe")} OR\r\n" +
                                     $"{SqlFilter.notEqual(() => db.tbl.NFeDR.Numero_Nota, "NFe")} OR\r\n" +
                                     $"{SqlFilter.notEqual(() => db.tbl.NFeDR.Numero_Nota, "CFe")})";
                db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.NFCeDR.Numero_Nota, "NFCe"), System.Data.SqlDbType.Int, 0));
                db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.NFeDR.Numero_Nota, "NFe"), System.Data.SqlDbType.Int, 0));
                db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.NFeDR.Numero_Nota, "CFe"), System.Data.SqlDbType.Int, 0));
            }

            // Rows come back in ascending Ide order.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Ide);
            var c = db.listJoinProdutos();

            // Only movements that have no UltimoMovimentoImportado__Ide and whose own Ide appears
            // in listJaImportados are changed. genGuidIfEmpty fills the empty field on these
            // movements in the list that is returned.
            if (listJaImportados.isNotEmpty())
            {
                foreach (var i in c.Where(i => i.UltimoMovimentoImportado__Ide.isEmpty() && listJaImportados.Contains(i.Ide)))
                    i.UltimoMovimentoImportado__Ide = i.UltimoMovimentoImportado__Ide.genGuidIfEmpty();
            }


            return c;
        }
    }
}
