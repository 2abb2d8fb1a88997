/*
 * Holds the shape of a product-details row without mapping one itself. Every member inherited from
 * DataRecord throws NotImplementedException, fill and buildIndex included. Its only working parts
 * are the three int ordinals and the FilialDR, Estoque_AtualDR and MovimentoProdutoDR records
 * created with it.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using Entity;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Read-only record of a product's details: its stock per branch (Estoque_Atual joined to
    /// Filial) and the movements behind it. It has no table of its own, so the write members are
    /// not implemented.
    /// </summary>
    public class Produto_DetalhesCoreDR : DataRecord<Produto_Detalhes>
    {
        /// <summary>
        /// Ordinal slots for the branch code, branch name and stock columns. Nothing in this class
        /// sets them, so they stay 0 unless other code assigns them.
        /// </summary>
        public int Codigo__Filial;
        public int Nome__Filial;
        public int Estoque;

        public FilialCoreDR FilialDR = new FilialCoreDR();
        public Estoque_AtualCoreDR Estoque_AtualDR = new Estoque_AtualCoreDR();
        public Movimento_ProdutoCoreDR MovimentoProdutoDR = new Movimento_ProdutoCoreDR();

        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(Produto_Detalhes obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();
        public override Produto_Detalhes fill(SqlDataReader dr) => throw new NotImplementedException();
        public override Produto_Detalhes fillJoin(SqlDataReader dr) => throw new NotImplementedException();
        public override void buildIndex(SqlDataReader dr, string alias = null) => throw new NotImplementedException();
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => throw new NotImplementedException();
    }
}
