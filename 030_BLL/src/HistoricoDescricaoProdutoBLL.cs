/*
 * Keeps a dated history of a product's description. The open entry is the one whose DataFim still
 * holds the default date. saveHistoricoDescricaoProduto reads that entry through getLastHistorico,
 * closes it, and opens a new one whenever the name changes. Other methods soft-delete every entry
 * of a product, or list entries that started within a period.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DAL;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;
using static Util.Enumerators.Registro;

namespace BLL
{
    public class HistoricoDescricaoProdutoBLL
    {
        public static void save(HistoricoDescricaoProduto obj)
        {
            HistoricoDescricaoProdutoDAL db = new HistoricoDescricaoProdutoDAL();

            // New entries receive a fresh Guid here, and existing ones keep theirs. Each save also
            // resets SaveWeb to false.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            obj.SaveWeb = false;
            if (Login.get.isNotSyncBridge())
                obj.DataAlteracao = DateTime.Now;
            db.save(obj);
        }

        public static HistoricoDescricaoProduto getLastHistorico(Guid produtoIde)
        {
            HistoricoDescricaoProdutoDAL db = new HistoricoDescricaoProdutoDAL();
            // An entry counts as current when it belongs to the product, its DataFim equals the
            // default date and it is not deleted.
            db.where = $@"{SqlFilter.equal<int>(()=>db.tbl.Produto__Ide)} AND
                          {SqlFilter.equal<int>(()=>db.tbl.DataFim)} AND
                          {SqlFilter.notEqual<int>(()=>db.tbl.Status)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, produtoIde),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.DataFim), System.Data.SqlDbType.DateTime, Tool.getDefaultDateTime()),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), System.Data.SqlDbType.Int, Status.Deletado.toInt()),
            };
            return db.get();
        }

        public static void saveHistoricoDescricaoProduto(Produto produto,bool edicaoEmLote=false)
        {
            HistoricoDescricaoProduto historico = getLastHistorico(produto.Ide);
            // The comparison ignores case, so changing "Suco" to "SUCO" adds no history. In batch
            // editing, NomeAlterar is compared instead of Nome.
            if (((!edicaoEmLote && historico.Descricao.ToLower().Equals(produto.Nome.ToLower())) ||
                 (edicaoEmLote && historico.Descricao.ToLower().Equals(produto.NomeAlterar.ToLower()))))
                return;

            // An empty Ide means no current entry was found, so there is nothing to close. Closing
            // the old entry sets its DataFim, which takes it out of getLastHistorico's filter, and
            // then the new one starts.
            if (historico.Ide.isNotEmpty())
            {
                historico.DataFim = DateTime.Now;
                save(historico);
            }
            
            // The new entry starts now with the default DataFim, which makes it the current entry
            // on the next lookup.
            HistoricoDescricaoProduto historicoNew = new HistoricoDescricaoProduto();
            historicoNew.Produto__Ide = produto.Ide;
            historicoNew.Descricao = edicaoEmLote ? produto.NomeAlterar : produto.Nome;
            historicoNew.DataInicio = DateTime.Now;
            save(historicoNew);
        }

        public static void deleteHistorioDescricaoProduto(Guid produtoIde)
        {
            HistoricoDescricaoProdutoDAL db = new HistoricoDescricaoProdutoDAL();
            // The filter is on the product only, so entries that are already deleted are also
            // restamped. They get Deletado, the current time and SaveWeb false.
            db.where = $@"{SqlFilter.equalOnlyField<int>(()=>db.tbl.Produto__Ide)}" ?? "";
            db.param = new List<SqlParameter>() 
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, produtoIde),
            };
            db.field = $@"{SqlFilter.equalOnlyField<int>(()=>db.tbl.Status)},
                          {SqlFilter.equalOnlyField<int>(()=>db.tbl.DataAlteracao)}, 
                          {SqlFilter.equalOnlyField<int>(()=>db.tbl.SaveWeb)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), System.Data.SqlDbType.Int, Status.Deletado.toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, DateTime.Now));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            db.updateField();
        }
        
        public static List<HistoricoDescricaoProduto> listHistoricoPorProdutoPeriodo(Guid produtoIde,DateRangeVr periodo,bool dataFim=false)
        {
            HistoricoDescricaoProdutoDAL db = new HistoricoDescricaoProdutoDAL();
            db.where = $@"{SqlFilter.equal<int>(()=>db.tbl.Produto__Ide)} AND
                          {SqlFilter.betweenOnlyDate<int>(()=>db.tbl.DataInicio, null, "IN", "FN")} AND
                          {SqlFilter.notEqual<int>(()=>db.tbl.Status)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, produtoIde),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.DataInicio,"IN"), System.Data.SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.DataInicio,"FN"), System.Data.SqlDbType.DateTime, periodo.EndDate),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Status), System.Data.SqlDbType.Int, Status.Deletado.toInt()),
            };
            // With dataFim set, the list keeps only closed entries, meaning those whose DataFim
            // differs from the default date. "IN" and "FN" name the start and end bound parameters
            // of the DataInicio range.
            if (dataFim)
            {
                db.where += " AND "+SqlFilter.notEqualOnlyDate<int>(()=>db.tbl.DataFim);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.DataFim), System.Data.SqlDbType.Date, Tool.getDefaultDateTime()));
            }
            return db.list();
        }
    }
}
