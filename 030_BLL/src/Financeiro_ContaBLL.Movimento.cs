using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;

namespace BLL
{
    public partial class Financeiro_ContaBLL
    {
        /// <summary>
        /// Marks deleted the receivables and payables a movement generated, when its posting is
        /// reversed (settled ones are refused before, by isValidDesefetivar).
        /// </summary>
        public static void delByMovimento(Guid ideMovimento)
        {
            var db = new Financeiro_ContaDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status);
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Movimento__Ide);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, ideMovimento)
            };
            db.updateField();
        }
            private static List<Financeiro_Conta> listByIde(System.Linq.Expressions.Expression<Func<int>> campo, Guid ide)
        {
            var db = new Financeiro_ContaDAL();
            db.where = $"{SqlFilter.equal(campo)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(campo), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt())
            };
            return db.list();
        }

        /// <summary>The accounts (not deleted) a settlement produced: those whose origin is this Ide.</summary>
        public static List<Financeiro_Conta> listFinanceiroContabyIdeOrigem(Guid ideOrigem)
        {
            var tbl = new DAL.DataRecords.Financeiro_ContaDR();
            return ideOrigem.isEmpty() ? new List<Financeiro_Conta>() : listByIde(() => tbl.Ide_Origem, ideOrigem);
        }

        /// <summary>The accounts (not deleted) a settlement settled: those whose destination is this Ide.</summary>
        public static List<Financeiro_Conta> listFinanceiroContabyIdeDestino(Guid ideDestino)
        {
            var tbl = new DAL.DataRecords.Financeiro_ContaDR();
            return ideDestino.isEmpty() ? new List<Financeiro_Conta>() : listByIde(() => tbl.Ide_Destino, ideDestino);
        }
    }
}
