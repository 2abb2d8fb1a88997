/*
 * Builds the cash-register summary queries for movements by filling the select, join, where and
 * parameter strings on a MovimentoDAL instance and then calling its list method. The first method
 * queries unfinished sale movements whose table opening falls within the cash sessions' time span,
 * and totals sales and commission per consumption mode. The second method queries cancelled
 * movements linked to the given cash-session ids, one row per distinct selected-column
 * combination.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entity;
using System.Data;
using System.Data.SqlClient;
using DAL;
using Util;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using DAL.DataRecords;
using System.Windows.Forms;
namespace BLL
{
    public partial class MovimentoBLL
    {
        /// <summary>
        /// Throws InvalidOperationException when caixaMov is empty, because Max and Min are called
        /// on it.
        /// </summary>
        public static List<Movimento> listResumoMovAbertoByCaixaMov(List<Financeiro_Caixa_Mov> caixaMov)
        {
            try
            {
                MovimentoDAL db = new MovimentoDAL();
                DAL.DataRecords.MesaDR MesaDR = new DAL.DataRecords.MesaDR();

                // The window ends at the latest closing time only when every session is closed.
                // For example, sessions closed at 18:00 and 22:00 give 22:00, but if either is
                // still open the end is DateTime.Now.
                DateTime ultima_Data_Fech_Caixa = caixaMov.All(i => i.isFechado()) ? caixaMov.Max(i => i.Fechamento) : DateTime.Now;


                db.select = SqlField.get(() => MesaDR.Ide) + ", " +
                            SqlField.get(() => db.tbl.Delivery_Status) + ", " +
                            SqlField.get(() => db.tbl.Total_Final) + ", " +
                            SqlField.get(() => db.tbl.Total_Comissao);

                // Both joins are LEFT, so movements with no Movimento_Mesa row or no table still
                // come back.
                db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Movimento_MesaDR.TABLE_ALIAS, () => db.tbl.Movimento_Mesa__Ide, () => db.tbl.Movimento_MesaDR.Ide, db.tbl.TABLE_ALIAS) + "\r\n                             " +
                              SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, MesaDR.TABLE_ALIAS, () => db.tbl.Movimento_MesaDR.Mesa__Ide, () => MesaDR.Ide);

                // Keeps SAIDA movements whose Movimento_Mesa closing date equals the 1900-01-01
                // value, that are neither Efetivado nor Desefetivado, and whose table opening lies
                // between the IN and FN parameters.
                db.@where = "(" + SqlFilter.equal(() => db.tbl.Tipo) + "\r\n                           AND " + SqlFilter.equal(() => db.tbl.Movimento_MesaDR.Data_Fechamento) + " \r\n                           AND " + SqlFilter.equal(() => db.tbl.Efetivado) + " \r\n                           AND " + SqlFilter.equal(() => db.tbl.Desefetivado) + "\r\n                           AND " + SqlFilter.between(() => db.tbl.Movimento_MesaDR.Data_Abertura, null, "IN", "FN") + ")";

                // Each parameter name comes from the same SqlFilter.get call on the same field as
                // the where clause, so both must change together. The "IN" and "FN" suffixes must
                // match the between filter.
                db.param = new List<SqlParameter>() 
                { 
                    SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Tipo),SqlDbType.VarChar,Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()),
                    SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Movimento_MesaDR.Data_Fechamento),SqlDbType.DateTime,new DateTime(1900,01,01)),
                    SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Efetivado),SqlDbType.Bit,"False"),
                    SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Desefetivado),SqlDbType.Bit,"False"),
                    SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Movimento_MesaDR.Data_Abertura,"IN"),SqlDbType.DateTime,caixaMov.Min(i => i.Abertura)),
                    SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Movimento_MesaDR.Data_Abertura,"FN"),SqlDbType.DateTime,ultima_Data_Fech_Caixa),



                };
                List<Movimento> ltUnido = new List<Movimento>();
                // The select, join, where and param strings are all assigned to db before this
                // call.
                var ltUniao = db.listResumoModoConsumoByCaixaMov();
                ltUniao.ForEach(i =>
                {
                    Movimento unido = new Movimento()
                    {
                        Modo_Consumo = i.getModo_Consumo,
                        ValorTotalComissao = i.Total_Comissao,
                        ValorTotalVenda = i.Total_Final
                                                                       
                    };
                    ltUnido.Add(unido);
                   
                });

                // Collapses the rows to one per consumption mode. For example, two rows with
                // Total_Final 50 and 30 and the same mode become one row with ValorTotalVenda 80.
                ltUnido = ltUnido.GroupBy(i => i.Modo_Consumo).Select(i => new Movimento()
                {
                    Modo_Consumo = i.First().Modo_Consumo,
                    ValorTotalComissao = i.Sum(g => g.ValorTotalComissao),
                    ValorTotalVenda = i.Sum(g => g.ValorTotalVenda)
                   
                }).ToList();

               
                return ltUnido;


            }
            catch (Exception)
            {
                // Rethrows with the original stack trace and adds nothing.
                throw;
            }

        }




        /// <summary>
        /// The INNER joins drop any movement that has no Financeiro_Caixa row or no
        /// Desefetivado_Por employee.
        /// </summary>
        public static List<Movimento> listResumoMovCanceladosByCaixaMov(List<Guid> idecaixamov)
        {
            MovimentoDAL db = new MovimentoDAL();

            DAL.DataRecords.Financeiro_CaixaDR Financeiro_CaixaDR = new DAL.DataRecords.Financeiro_CaixaDR();


            db.select = SqlField.get(() => db.tbl.Movimento_MesaDR.MesaDR.Ide) + ", " +
                        SqlField.get(() => db.tbl.Sequencia) + ", " +
                        SqlField.get(() => db.tbl.Movimento_MesaDR.MesaDR.Numero) + ", " +
                        SqlField.get(() => db.tbl.Desefetivado_Data) + ", \r\n                               " +
                        SqlField.get(() => db.tbl.Funcionario_DesefetivacaoDR.Apelido) + ", " +
                        SqlField.get(() => db.tbl.Total_Final);

            // Financeiro_Caixa is the base table and the movement table is joined to it, so a
            // movement appears once for each matching cash row.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.TABLE_ALIAS, () => Financeiro_CaixaDR.Movimento__Ide, () => db.tbl.Ide, Financeiro_CaixaDR.TABLE_ALIAS) + "\r\n                             " +
                          SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.Funcionario_DesefetivacaoDR.TABLE_ALIAS, () => db.tbl.Desefetivado_Por__Ide, () => db.tbl.Funcionario_DesefetivacaoDR.Ide) + "\r\n                             " +
                          SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Movimento_MesaDR.TABLE_ALIAS, () => db.tbl.Movimento_Mesa__Ide, () => db.tbl.Movimento_MesaDR.Ide) + "\r\n                             " +
                          SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Movimento_MesaDR.MesaDR.TABLE_ALIAS, () => db.tbl.Movimento_MesaDR.Mesa__Ide, () => db.tbl.Movimento_MesaDR.MesaDR.Ide);

            // Keeps only movements that were effected and then de-effected, whose cash row is a
            // CANCELAMENTO entry in one of the given sessions.
            db.@where = "(" + SqlFilter.inForGuid(() => Financeiro_CaixaDR.Caixa_MovIde, idecaixamov) + "\r\n                           AND " +
                                SqlFilter.equal(() => db.tbl.Efetivado) + " \r\n                           AND " +
                                SqlFilter.equal(() => db.tbl.Desefetivado) + "\r\n                           AND " +
                                SqlFilter.equal(() => Financeiro_CaixaDR.Tipo_Movimentacao) + ")";

            db.param = new List<SqlParameter>() 
                { 
                    SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Efetivado),SqlDbType.Bit,"True"),
                    SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Desefetivado),SqlDbType.Bit,"True"),
                    SqlDbParameter.create(SqlFilter.get(()=>Financeiro_CaixaDR.Tipo_Movimentacao),SqlDbType.VarChar,Financeiro_Caixa.TIPO_MOVIMENTACAO.CANCELAMENTO.toStringDescription()),
               };



            // Groups by exactly the selected columns, which merges the duplicate rows that several
            // cancellation cash rows for one movement would produce.
            db.groupby = SqlField.tableAndField(() => db.tbl.Movimento_MesaDR.MesaDR.Ide) + ", " +
                               SqlField.tableAndField(() => db.tbl.Sequencia) + ", " +
                               SqlField.tableAndField(() => db.tbl.Movimento_MesaDR.MesaDR.Numero) + ", " +
                               SqlField.tableAndField(() => db.tbl.Desefetivado_Data) + ", \r\n                                " +
                               SqlField.tableAndField(() => db.tbl.Funcionario_DesefetivacaoDR.Apelido) + ", " +
                               SqlField.tableAndField(() => db.tbl.Total_Final);

            return db.listResumoMovCanceladosByCaixaMov();





        }
    }
}
