using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Reports;

namespace DAL.DataRecords
{
    /// <summary>
    /// The products by tax class report: a product with each operation of its tax class (with the
    /// operation and CFOP), each state of that operation and the product's CEST; the NCM is the
    /// product's code.
    /// </summary>
    public class ProdutoClasseImpostoOperacaoRelatorioDR : DataRecord<ProdutoClasseImpostoOperacaoRelatorio>
    {
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public ClasseImpostoOperacaoDR ClasseImpostoOperacaoDR = new ClasseImpostoOperacaoDR();
        public ClasseImpostoOperacaoUfDR ClasseImpostoOperacaoUfDR = new ClasseImpostoOperacaoUfDR();
        public CestDR CestDR = new CestDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(ProdutoClasseImpostoOperacaoRelatorio obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();
        public override void buildIndex(SqlDataReader dr, string alias = null) => buildIndexForClasseOperacaoAndUfs(dr);
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndexForClasseOperacaoAndUfs(dr);
        public override ProdutoClasseImpostoOperacaoRelatorio fill(SqlDataReader dr) => FillClasseOperacaoAndUfs(dr);
        public override ProdutoClasseImpostoOperacaoRelatorio fillJoin(SqlDataReader dr) => FillClasseOperacaoAndUfs(dr);

        public string selectClasseOperacaoAndUfs() => $"{ProdutoDR.allFields()}, {ClasseImpostoOperacaoDR.selectForJoinDefault()}, {ClasseImpostoOperacaoUfDR.allFields()}, {CestDR.allFields()}";

        /// <summary>
        /// From the product to the operations of its tax class (the operation must exist); the CFOP,
        /// the operation's states (those not deleted) and the CEST may be missing.
        /// </summary>
        public string joinClasseOperacaoAndUfs() => $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, ClasseImpostoOperacaoDR.TABLE_ALIAS, () => ProdutoDR.ClasseImposto__Ide, () => ClasseImpostoOperacaoDR.ClasseImposto__Ide, ProdutoDR.TABLE_ALIAS)}
                        {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, ClasseImpostoOperacaoDR.OperacaoDR.TABLE_ALIAS, () => ClasseImpostoOperacaoDR.Operacao__Codigo, () => ClasseImpostoOperacaoDR.OperacaoDR.Codigo)}
                        {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, ClasseImpostoOperacaoDR.CFOPObjDR.TABLE_ALIAS, () => ClasseImpostoOperacaoDR.Cfop__Codigo, () => ClasseImpostoOperacaoDR.CFOPObjDR.Codigo)}
                        {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, ClasseImpostoOperacaoUfDR.TABLE_ALIAS, () => ClasseImpostoOperacaoDR.Ide, () => ClasseImpostoOperacaoUfDR.ClasseImpostoOperacao__Ide)} AND {SqlFilter.notEqual(() => ClasseImpostoOperacaoUfDR.Status)}
                        {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, CestDR.TABLE_ALIAS, () => ProdutoDR.CEST, () => CestDR.Ide)}";

        public void buildIndexForClasseOperacaoAndUfs(SqlDataReader dr)
        {
            ProdutoDR.buildIndex(dr);
            ClasseImpostoOperacaoDR.buildIndexJoin(dr);
            ClasseImpostoOperacaoUfDR.buildIndex(dr);
            CestDR.buildIndex(dr);
        }

        public ProdutoClasseImpostoOperacaoRelatorio FillClasseOperacaoAndUfs(SqlDataReader dr)
        {
            var obj = new ProdutoClasseImpostoOperacaoRelatorio
            {
                Produto = ProdutoDR.fill(dr),
                ClasseImpostoOperacao = ClasseImpostoOperacaoDR.fillJoin(dr),
                ClasseImpostoOperacaoUf = ClasseImpostoOperacaoUfDR.fill(dr),
                Cest = CestDR.fill(dr)
            };
            obj.Ide = obj.ClasseImpostoOperacao.Ide;
            obj.Ncm = new Ncm { Codigo = obj.Produto.NCM };
            return obj;
        }
    }
}
