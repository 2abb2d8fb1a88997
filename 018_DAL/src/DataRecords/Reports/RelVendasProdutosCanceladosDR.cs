/*
 * Reads each row of the cancelled-items report into a RelVendasProdutosCancelados. buildIndex
 * records the column ordinals: the product's go into ProdutoDR's own index fields, and the rest go
 * into this record's int fields. fill then reads one row through both sets, so buildIndex and fill
 * must run on the same instance, with buildIndex first.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using Util.Extensions;

namespace DAL.DataRecords.Reports
{
    /// <summary>
    /// The cancelled items report: the sale, the item's product (codes and name), quantity, value
    /// and cancel date, the sale's seller, who cancelled it and the reason, as the BLL selects them
    /// (the two employees under the aliases below).
    /// </summary>
    public class RelVendasProdutosCanceladosDR : DataRecord<RelVendasProdutosCancelados>
    {
        /// <summary>
        /// Column ordinals from buildIndex. The product's ordinals are kept in ProdutoDR, not here.
        /// </summary>
        public int Sequencia;
        public int Data;
        public int Cancelado_Data;
        public int Qtde;
        public int Valor;
        public int Vendedor__Nome;
        public int Cancelado_Funcionario__Nome;
        public int Motivo__Nome;

        /// <summary>
        /// Both employee joins are read as FuncionarioDR's Nome, so the query has to alias them
        /// with these exact names for the seller's name and the canceller's name to be told apart.
        /// </summary>
        public const string aliasVendedor = "Vendedor";
        public const string aliasCancelado = "Cancelado";

        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public FuncionarioDR VendedorDR = new FuncionarioDR();
        public FuncionarioDR CanceladoDR = new FuncionarioDR();
        public MotivoCancelamentoDR MotivoDR = new MotivoCancelamentoDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelVendasProdutosCancelados obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The product ordinals stay inside ProdutoDR and are read back by
            // fillIdeCodigoOrdenacaoAndNome. This call passes no alias.
            ProdutoDR.buildIndexIdeCodigoOrdenacaoAndNome(dr);
            Sequencia = SqlFunction.getIndex(() => MovimentoDR.Sequencia, dr, alias);
            Data = SqlFunction.getIndex(() => MovimentoDR.Data, dr, alias);
            Cancelado_Data = SqlFunction.getIndex(() => Movimento_ProdutoDR.Cancelado_Data, dr, alias);
            Qtde = SqlFunction.getIndex(() => Movimento_ProdutoDR.Qtde, dr, alias);
            // The item's Valor_Total column is what the entity receives as Valor.
            Valor = SqlFunction.getIndex(() => Movimento_ProdutoDR.Valor_Total, dr, alias);
            // These two ignore the caller's alias and use the fixed constants, so the two Nome
            // columns from the same employee record resolve to different ordinals.
            Vendedor__Nome = SqlFunction.getIndex(() => VendedorDR.Nome, dr, aliasVendedor);
            Cancelado_Funcionario__Nome = SqlFunction.getIndex(() => CanceladoDR.Nome, dr, aliasCancelado);
            Motivo__Nome = SqlFunction.getIndex(() => MotivoDR.Nome, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelVendasProdutosCancelados fill(SqlDataReader dr)
        {
            var obj = new RelVendasProdutosCancelados();
            obj.Produto = ProdutoDR.fillIdeCodigoOrdenacaoAndNome(dr);
            obj.Sequencia = dr.toInt(Sequencia);
            obj.Data = dr.toDateTime(Data);
            // The item's cancel date comes from Movimento_ProdutoDR and is separate from the
            // sale's Data read just above.
            obj.Cancelado_Data = dr.toDateTime(Cancelado_Data);
            obj.Qtde = dr.toDecimal(Qtde);
            obj.Valor = dr.toDecimal(Valor);
            obj.Vendedor__Nome = dr.toString(Vendedor__Nome);
            obj.Cancelado_Funcionario__Nome = dr.toString(Cancelado_Funcionario__Nome);
            obj.Motivo__Nome = dr.toString(Motivo__Nome);
            return obj;
        }

        /// <summary>
        /// Joined reads index and fill the same columns.
        /// </summary>
        public override RelVendasProdutosCancelados fillJoin(SqlDataReader dr) => fill(dr);
    }
}
