/*
 * Reads rows of a combined product-sales report into VendaProdutoCombinadoRelatorio objects
 * holding product id, code, name and quantity. Column positions are stored by buildIndexJoin,
 * while buildIndex has an empty body. fill and fillJoin both read through those positions, so
 * buildIndexJoin has to run on the reader before either fill method. The product values sit on
 * ProdutoDR, and the quantity sits on the Movimento_ProdutoDR nested in MovimentoDR.
 */
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;
using DALCore.Databases;
using Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio;
using DALCore.Databases.SqlRecords;

namespace DAL.DataRecords.RelatorioDR.ComercialRelatorioDR.VendaPorProdutoDR
{
    public class VendaProdutoCombinadoRelatorioDR : DataRecord<Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio.VendaProdutoCombinadoRelatorio>
    {
        public override string TABLE_NAME => "VendaProdutoCombinadoRelatorio";

        public override string TABLE_ALIAS => "VendaProdutoCombinadoRelatorio AS VendaProdutoCombinadoRelatorioDR";

        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoPaiDR = new Movimento_ProdutoDR();
        public Movimento_ProdutoDR Movimento_ProdutoKitDR = new Movimento_ProdutoDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();

        public override string PK => throw new NotImplementedException();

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
        /// Sets no positions. A caller that uses this instead of buildIndexJoin leaves every index
        /// field unchanged.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {

        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            ProdutoDR.Ide = SqlFunction.getIndex(() => ProdutoDR.Ide, dr, alias);
            // The code column comes from ProdutoDR.getCodigoPrioritario() rather than a fixed
            // lambda. Which column supplies Codigo therefore depends on what that method returns.
            ProdutoDR.Codigo = SqlFunction.getIndex(ProdutoDR.getCodigoPrioritario(), dr, alias);
            ProdutoDR.Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr, alias);

            // The quantity position is stored on the Movimento_ProdutoDR inside MovimentoDR, the
            // same object fill later reads it from.
            MovimentoDR.Movimento_ProdutoDR.Qtde = SqlFunction.getIndex(() => MovimentoDR.Movimento_ProdutoDR.Qtde, dr, alias);
        }

        public override VendaProdutoCombinadoRelatorio fill(SqlDataReader dr)
        {
            VendaProdutoCombinadoRelatorio vendaProdutoCombinadoRelatorio = new VendaProdutoCombinadoRelatorio();

            // The id is read as a Guid and the code as text, through positions stored by
            // buildIndexJoin.
            vendaProdutoCombinadoRelatorio.Ide = dr.toGuid(ProdutoDR.Ide);
            vendaProdutoCombinadoRelatorio.Codigo = dr.toString(ProdutoDR.Codigo);
            vendaProdutoCombinadoRelatorio.Nome = dr.toString(ProdutoDR.Nome);
            // The quantity is read as decimal, so fractional amounts keep their digits.
            vendaProdutoCombinadoRelatorio.Qtde = dr.toDecimal(MovimentoDR.Movimento_ProdutoDR.Qtde);

            return vendaProdutoCombinadoRelatorio;
        }

        /// <summary>
        /// fillJoin returns fill's result unchanged, so joined and plain reads map the same four
        /// columns.
        /// </summary>
        public override VendaProdutoCombinadoRelatorio fillJoin(SqlDataReader dr)
        {
            VendaProdutoCombinadoRelatorio pc = fill(dr);

            return pc;
        }

        public override SqlParameter[] getParameters(VendaProdutoCombinadoRelatorio obj)
        {
            throw new NotImplementedException();
        }
    }
}
