/*
 * Turns each row of the summarised commissions report into a RelComissoes.
 * buildIndexComissoesPorProduto resolves the seven column indices with SqlFunction.getIndex and
 * stores them in fields. fillComissoesPorProduto then reads a row with those indices. The four
 * overrides at the end route buildIndex, buildIndexJoin, fill and fillJoin to these two methods,
 * so every path gives the same result, provided an index call has run on the reader before any
 * fill.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords.Reports
{
    /// <summary>
    /// Read-only report record of the summarised commissions report (RelComissoesDAL's
    /// listComissoesPorProduto): the seller's and the product's columns, and the sums the BLL
    /// selects under this record's Qtde, Valor and Comissao. Insert, update and table members are
    /// not implemented.
    /// </summary>
    public class RelComissoesDR : DataRecord<RelComissoes>
    {
        public int Vendedor__Codigo;
        public int Vendedor__Nome;
        public int Produto__Codigo;
        public int Produto__Nome;
        public int Qtde;
        public int Valor;
        public int Comissao;

        /// <summary>
        /// These instances are only named by the lookup lambdas; no data is read into them.
        /// </summary>
        public FuncionarioDR VendedorDR = new FuncionarioDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();

        /// <summary>
        /// Each of these throws NotImplementedException when called.
        /// </summary>
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelComissoes obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        /// <summary>
        /// No lookup passes an alias, so any alias handed to buildIndex or buildIndexJoin has no
        /// effect here.
        /// </summary>
        public void buildIndexComissoesPorProduto(SqlDataReader dr)
        {
            Vendedor__Codigo = SqlFunction.getIndex(() => VendedorDR.Codigo, dr);
            Vendedor__Nome = SqlFunction.getIndex(() => VendedorDR.Nome, dr);
            Produto__Codigo = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr);
            Produto__Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr);
            // Qtde, Valor and Comissao name this record's own fields, since these aggregates
            // belong to no table record.
            Qtde = SqlFunction.getIndex(() => Qtde, dr);
            Valor = SqlFunction.getIndex(() => Valor, dr);
            Comissao = SqlFunction.getIndex(() => Comissao, dr);
        }

        public RelComissoes fillComissoesPorProduto(SqlDataReader dr)
        {
            // Produto__Codigo is read as a string, unlike the integer seller code. Example: if the
            // index step was skipped, all seven fields are 0 and every getter below receives index
            // 0.
            return new RelComissoes
            {
                Vendedor__Codigo = dr.toInt(Vendedor__Codigo),
                Vendedor__Nome = dr.toString(Vendedor__Nome),
                Produto__Codigo = dr.toString(Produto__Codigo),
                Produto__Nome = dr.toString(Produto__Nome),
                Qtde = dr.toDecimal(Qtde),
                Valor = dr.toDecimal(Valor),
                Comissao = dr.toDecimal(Comissao)
            };
        }

        /// <summary>
        /// Both the base and join entry points lead to the single mapping pair above.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null) => buildIndexComissoesPorProduto(dr);
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndexComissoesPorProduto(dr);
        public override RelComissoes fill(SqlDataReader dr) => fillComissoesPorProduto(dr);
        public override RelComissoes fillJoin(SqlDataReader dr) => fillComissoesPorProduto(dr);
    }
}
