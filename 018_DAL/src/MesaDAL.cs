/*
 * Queries tables and their movements and maps rows into MesaWrapper, Mesa or MesaViewModel
 * objects. Each list method joins the inherited select, join, where, groupby and orderby clauses,
 * passes the param values and runs the query through DataWorker.db. For a non-empty reader it
 * first stores column ordinals on the shared tbl record and then fills one object per row. Each
 * buildIndex/fill pair must run on the same reader in that order, because fill reads only the
 * ordinals that build stored. All queries share tbl, so each build replaces the previous query's
 * ordinals.
 */
using DALCore.Databases;
using Entity;
using Entity.Models.View.MesaComandaViewModel;
using System.Collections.Generic;
using System.Data.SqlClient;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Util.Extensions;

namespace DAL
{
    public class MesaDAL : DbRepository<Mesa, MesaDR>
    {
        /// <summary>
        /// Returns the full grouped and ordered list with no paging. Because of GROUP BY, select
        /// may hold only grouped or aggregated columns.
        /// </summary>
        public List<MesaWrapper> listMesasForGourmet_MesaView()
        {
            List<MesaWrapper> lst = new List<MesaWrapper>();
            try
            {
                string sqlCmd = "SELECT " + select + "\r\n" +
                                "                                FROM " + join + "\r\n" +
                                "                                WHERE " + where + "\r\n" +
                                "                                GROUP BY " + groupby + "\r\n" +
                                "                                ORDER BY " + orderby;
                // param is turned into an array at call time, so every value added before this
                // call binds to the placeholders in where.
                using (SqlDataReader rd = DataWorker.db.executeQuery(sqlCmd, this.param.ToArray()))
                {
                    if (rd.HasRows)
                    {
                        // Runs only when rows exist. An empty result returns an empty list and
                        // leaves tbl's ordinals unchanged.
                        tbl.buildIndexJoinWrapperForGourmet_MesaView(rd);
                        while (rd.Read())
                        {
                            lst.Add(tbl.fillJoinWrapperForGourmet_MesaView(rd));
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            return lst;
        }

        /// <summary>
        /// Same query and mapping as listMesasForGourmet_MesaView, plus a paging clause built from
        /// skip and take and appended after ORDER BY, so each call returns one slice of the ordered
        /// rows. It reuses the Gourmet_MesaView index and fill pair, so select must produce the
        /// same columns.
        /// </summary>
        public List<MesaWrapper> listMesasComandas()
        {
            List<MesaWrapper> lst = new List<MesaWrapper>();
            try
            {
                string sqlCmd = "SELECT " + select + "\r\n" +
                                "                                FROM " + join + "\r\n" +
                                "                                WHERE " + where + "\r\n" +
                                "                                GROUP BY " + groupby + "\r\n" +
                                "                                ORDER BY " + orderby + "\r\n" +
                                "                                " + SqlFunction.getPagination(skip, take);
                using (SqlDataReader rd = DataWorker.db.executeQuery(sqlCmd, this.param.ToArray()))
                {
                    if (rd.HasRows)
                    {
                        tbl.buildIndexJoinWrapperForGourmet_MesaView(rd);
                        while (rd.Read())
                        {
                            lst.Add(tbl.fillJoinWrapperForGourmet_MesaView(rd));
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            return lst;
        }

        /// <summary>
        /// Runs an ungrouped, unordered join mapped to plain Mesa entities through the delivery
        /// index and fill pair. Row order is whatever the server returns.
        /// </summary>
        public List<Mesa> listJoinForDelivery()
        {
            List<Mesa> lst = new List<Mesa>();
            try
            {
                string sqlCmd = "SELECT " + select + "\r\n" +
                                "                                FROM " + join + "\r\n" +
                                "                                WHERE " + where;
                using (SqlDataReader rd = DataWorker.db.executeQuery(sqlCmd, this.param.ToArray()))
                {
                    if (rd.HasRows)
                    {
                        tbl.buildIndexJoinDelivery(rd);
                        while (rd.Read())
                        {
                            lst.Add(tbl.fillJoinDelivery(rd));
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            return lst;
        }

        /// <summary>
        /// Each joined row is mapped into a MesaWrapper through the JoinMovimentoMesa index and
        /// fill pair. There is no grouping or ordering, so duplicates from the join are kept.
        /// </summary>
        public List<MesaWrapper> listJoinMovimentoMesaRetornaOnlyMesa()
        {
            List<MesaWrapper> lst = new List<MesaWrapper>();
            try
            {
                string sqlCmd = "SELECT " + select + "\r\n" +
                                "                                FROM " + join + "\r\n" +
                                "                                WHERE " + where;
                using (SqlDataReader rd = DataWorker.db.executeQuery(sqlCmd, this.param.ToArray()))
                {
                    if (rd.HasRows)
                    {
                        tbl.buildIndexJoinMovimentoMesa(rd);
                        while (rd.Read())
                        {
                            lst.Add(tbl.fillJoinMovimentoMesa(rd));
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            return lst;
        }

        /// <summary>
        /// Stores on tbl, and on its nested Movimento_MesaDR, MovimentoDR and CliForDR records, the
        /// reader ordinal of each column that fillForListMesaComanda reads. Call it once per
        /// reader, before reading rows.
        /// </summary>
        public void buildIndexForListMesaComanda(SqlDataReader dr)
        {
            tbl.Ide = SqlFunction.getIndex<int>(() => tbl.Ide, dr);
            tbl.Movimento_MesaDR.Ide = SqlFunction.getIndex<int>(() => tbl.Movimento_MesaDR.Ide, dr);
            tbl.Numero = SqlFunction.getIndex<int>(() => tbl.Numero, dr);
            tbl.Movimento_MesaDR.StatusMesa = SqlFunction.getIndex<int>(() => tbl.Movimento_MesaDR.StatusMesa, dr);
            tbl.Tipo = SqlFunction.getIndex<int>(() => tbl.Tipo, dr);
            tbl.ReservaData = SqlFunction.getIndex<int>(() => tbl.ReservaData, dr);
            tbl.GarcomNotificacaoData = SqlFunction.getIndex<int>(() => tbl.GarcomNotificacaoData, dr);
            tbl.Movimento_MesaDR.Data_Abertura_Original = SqlFunction.getIndex<int>(() => tbl.Movimento_MesaDR.Data_Abertura_Original, dr);
            tbl.Movimento_MesaDR.Data_Fechamento = SqlFunction.getIndex<int>(() => tbl.Movimento_MesaDR.Data_Fechamento, dr);
            tbl.Movimento_MesaDR.Mesa_Associada__Ide = SqlFunction.getIndex<int>(() => tbl.Movimento_MesaDR.Mesa_Associada__Ide, dr);
            tbl.Movimento_MesaDR.Ide = SqlFunction.getIndex<int>(() => tbl.Movimento_MesaDR.Ide, dr);
            tbl.MovimentoDR.Data_Alteracao = SqlFunction.getIndex<int>(() => tbl.MovimentoDR.Data_Alteracao, dr);
            tbl.MovimentoDR.Total_Final = SqlFunction.getIndex<int>(() => tbl.MovimentoDR.Total_Final, dr);
            tbl.CliForDR.Nome = SqlFunction.getIndex<int>(() => tbl.CliForDR.Nome, dr);
            tbl.ApelidoComanda = SqlFunction.getIndex<int>(() => tbl.ApelidoComanda, dr);
            tbl.AbertaSemProduto = SqlFunction.getIndex<int>(() => tbl.AbertaSemProduto, dr);
        }

        /// <summary>
        /// Builds one MesaViewModel from the current row using the ordinals stored by
        /// buildIndexForListMesaComanda. Ids become Guid, number, status and type become int, dates
        /// become DateTime, the movement total becomes decimal, client name and nickname become
        /// string, and AbertaSemProduto becomes bool.
        /// </summary>
        public MesaViewModel fillForListMesaComanda(SqlDataReader dr)
        {
            var Mesa = new MesaViewModel();
            Mesa.Ide = dr.toGuid(tbl.Ide);
            Mesa.MovimentoMesaIde = dr.toGuid(tbl.Ide);
            Mesa.Numero = dr.toInt(tbl.Numero);
            Mesa.StatusMesa = dr.toInt(tbl.Movimento_MesaDR.StatusMesa);
            Mesa.Tipo = dr.toInt(tbl.Tipo);
            Mesa.ReservaData = dr.toDateTime(tbl.ReservaData);
            Mesa.GarcomNotificacaoData = dr.toDateTime(tbl.GarcomNotificacaoData);
            Mesa.DataAberturaOriginal = dr.toDateTime(tbl.Movimento_MesaDR.Data_Abertura_Original);
            Mesa.DataFechamento = dr.toDateTime(tbl.Movimento_MesaDR.Data_Fechamento);
            Mesa.MovimentoMesaAssociadaIde = dr.toGuid(tbl.Movimento_MesaDR.Mesa_Associada__Ide);
            Mesa.MovimentoMesaIde = dr.toGuid(tbl.Movimento_MesaDR.Ide);
            Mesa.MovimentoDataAlteracao = dr.toDateTime(tbl.MovimentoDR.Data_Alteracao);
            Mesa.TotalFinalMovimento = dr.toDecimal(tbl.MovimentoDR.Total_Final);
            Mesa.ClienteNome = dr.toString(tbl.CliForDR.Nome);
            Mesa.ApelidoComanda = dr.toString(tbl.ApelidoComanda);
            Mesa.AbertaSemProduto = dr.toBool(tbl.AbertaSemProduto);
            return Mesa;
        }

        /// <summary>
        /// A smaller ordinal set for fillForListMesaComandaAssociada, which needs only the table
        /// id, number and movement id columns, so the select for that query may leave the others
        /// out.
        /// </summary>
        public void buildIndexForListMesaComandaAssociada(SqlDataReader dr)
        {
            tbl.Ide = SqlFunction.getIndex<int>(() => tbl.Ide, dr);
            tbl.Numero = SqlFunction.getIndex<int>(() => tbl.Numero, dr);
            tbl.Movimento_MesaDR.Ide = SqlFunction.getIndex<int>(() => tbl.Movimento_MesaDR.Ide, dr);
        }

        /// <summary>
        /// Fills only Ide, Numero and MovimentoMesaIde. Every other MesaViewModel member stays at
        /// its default.
        /// </summary>
        public MesaViewModel fillForListMesaComandaAssociada(SqlDataReader dr)
        {
            var Mesa = new MesaViewModel();
            Mesa.Ide = dr.toGuid(tbl.Ide);
            Mesa.Numero = dr.toInt(tbl.Numero);
            Mesa.MovimentoMesaIde = dr.toGuid(tbl.Movimento_MesaDR.Ide);
            return Mesa;
        }
    }
}
