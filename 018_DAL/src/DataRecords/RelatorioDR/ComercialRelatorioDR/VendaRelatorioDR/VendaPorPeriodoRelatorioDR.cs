/*
 * Maps rows of a sales-by-period report into VendaPorPeriodoRelatorio objects, each holding a
 * date, a product, a quantity and a total value. buildIndex resolves this record's three column
 * indexes and lets ProdutoDR resolve its own product columns. fill then reads a row with those
 * indexes and has ProdutoDR build the nested product. Joined reads delegate to the same pair.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords.RelatorioDR.ComercialRelatorioDR.VendaRelatorioDR
{
    public class VendaPorPeriodoRelatorioDR : DataRecord<VendaPorPeriodoRelatorio>
    {
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR MovimentoProdutoDR = new Movimento_ProdutoDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();

        public int Data;
        public int Quantidade;
        public int ValorTotal;

        /// <summary>
        /// TABLE_ALIAS holds the full "table AS alias" text, table name plus alias, not the alias
        /// alone.
        /// </summary>
        public override string TABLE_NAME { get; } = "RelVendaPeriodo";

        public override string TABLE_ALIAS { get; } = "RelVendaPeriodo AS RelVendaPeriodoDR";

        public override string PK => throw new NotImplementedException();

        public override SqlParameter[] getParameters(VendaPorPeriodoRelatorio obj)
        {
            throw new NotImplementedException();
        }

        public override string allInsert()
        {
            throw new NotImplementedException();
        }

        public override string allInsertValues()
        {
            throw new NotImplementedException();
        }

        public override string allUpdateValues()
        {
            throw new NotImplementedException();
        }

        public override string allFields(string alias = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Requires buildIndex first, because the product part depends on the indexes ProdutoDR set
        /// there.
        /// </summary>
        public override VendaPorPeriodoRelatorio fill(SqlDataReader dr)
        {
            var entity = new VendaPorPeriodoRelatorio();

            entity.Data = dr.toDateTime(this.Data);
            entity.Produto = this.ProdutoDR.fillIdeCodigoOrdenacaoAndNome(dr);
            entity.Quantidade = dr.toDecimal(Quantidade);
            entity.ValorTotal = dr.toDecimal(ValorTotal);

            return entity;
        }

        public override VendaPorPeriodoRelatorio fillJoin(SqlDataReader dr)
        {
            var entity = fill(dr);

            return entity;
        }

        /// <summary>
        /// The date index is found through MovimentoDR.Data and stored in this.Data. ProdutoDR's
        /// lookup receives no alias, so the alias given here applies only to the date, quantity and
        /// value columns.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Data = SqlFunction.getIndex<int>(() => this.MovimentoDR.Data, dr, alias);
            this.ProdutoDR.buildIndexIdeCodigoOrdenacaoAndNome(dr);
            this.Quantidade = SqlFunction.getIndex<int>(() => Quantidade, dr, alias);
            this.ValorTotal = SqlFunction.getIndex<int>(() => ValorTotal, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);
    }
}
