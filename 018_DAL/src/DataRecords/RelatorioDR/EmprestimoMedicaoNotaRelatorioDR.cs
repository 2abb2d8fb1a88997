/*
 * Reads one report row per measurement item of a loan into an EmprestimoMedicaoNotaRelatorio,
 * attaching the item's movement, customer, movement-product line, product with its grade, loan
 * movement and branch. A caller puts selectFields and joinFields into one query, runs
 * buildIndexJoin once on the reader so every child record stores its column positions, and then
 * calls fillJoin for each row. The child records are held as fields, so the same instances are
 * used to build the query text, to index the reader and to fill each row.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Reports;
using System;
using System.Data.SqlClient;

namespace DAL.DataRecords.RelatorioDR
{
    public class EmprestimoMedicaoNotaRelatorioDR : DataRecord<EmprestimoMedicaoNotaRelatorio>
    {
        public int Sequencia;

        public override string TABLE_NAME => throw new NotImplementedException();

        public override string TABLE_ALIAS => throw new NotImplementedException();

        public override string PK => throw new NotImplementedException();

        public override SqlParameter[] getParameters(EmprestimoMedicaoNotaRelatorio obj) => throw new NotImplementedException();

        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();

        public override string allFields(string alias = null) => throw new NotImplementedException();

        /// <summary>
        /// Nothing is read for the report object itself; it starts empty, and fillJoin attaches the
        /// child objects to it.
        /// </summary>
        public override EmprestimoMedicaoNotaRelatorio fill(SqlDataReader dr) => new EmprestimoMedicaoNotaRelatorio();

        public override EmprestimoMedicaoNotaRelatorio fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            
            //join            
            obj.ClienteEmprestimo = ClienteEmprestimoDR.fill(dr);

            //Movimento
            obj.Movimento = this.MovimentoDR.fill(dr);
            
            //Movimento Produto
            obj.MovimentoProduto = MovimentoProdutoDR.fill(dr);
            // The product is read with fillJoinGrade, which matches buildIndexJoinGrade and
            // selectJoinGrade, so the product must be indexed and selected through those grade
            // variants rather than plain buildIndex and allFields.
            obj.MovimentoProduto.Produto = this.ProdutoDR.fillJoinGrade(dr);

            //Movimento Emprestimo
            obj.MovimentoEmprestimo = this.MovimentoEmprestimoDR.fill(dr);

            //Medicao Item
            obj.MedicaoItem = this.MedicaoItemDR.fill(dr);

            //Filial            
            obj.Filial = this.FilialDR.fill(dr);

            return obj;
        }
        
        /// <summary>
        /// This record selects no columns of its own, so there is nothing to index here.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null) { }

        /// <summary>
        /// Must run before the first fillJoin on the reader: each child keeps its column positions
        /// in its own fields, and a child not indexed here would read from default or stale
        /// positions.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            this.MedicaoItemDR.buildIndex(dr, null);

            //Cliente
            ClienteEmprestimoDR.buildIndex(dr, null);
                        
            //Movimento
            this.MovimentoDR.buildIndex(dr, null);

            //Movimento Produto
            MovimentoProdutoDR.buildIndex(dr, null);
            this.ProdutoDR.buildIndexJoinGrade(dr, null);

            //Movimento Emprestimo
            this.MovimentoEmprestimoDR.buildIndex(dr, null);

            //Medicao Item
            this.MedicaoItemDR.buildIndex(dr, null);
            
            //Filial           
            this.FilialDR.buildIndex(dr, null);
        }

        /// <summary>
        /// Takes the full column list of each child record, but the product contributes
        /// selectJoinGrade so that its grade columns are available to fillJoinGrade.
        /// </summary>
        public string selectFields()
        {
            return @$"
                                          {this.MedicaoItemDR.allFields()},
                                          {this.MovimentoDR.allFields()},
                                          {ClienteEmprestimoDR.allFields()},
                                          {MovimentoProdutoDR.allFields()},
                                          {this.ProdutoDR.selectJoinGrade()},
                                          {MovimentoEmprestimoDR.allFields()},
                                          {FilialDR.allFields()}
                                          ";
        }

        /// <summary>
        /// Measurement items are the base of the query. The single INNER join keeps only items
        /// whose MovimentoProduto__Ide matches a movement-product line. Every other join is LEFT,
        /// so a missing movement, loan movement, customer, product, grade or branch still leaves
        /// the row in place. Joins that compare against MovimentoDR or ProdutoGradeDR columns come
        /// after those tables are joined, because SQL can only refer to aliases that already appear
        /// in the FROM clause.
        /// </summary>
        public string joinFields()
        {
            return @$"
                                        {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, MovimentoProdutoDR.TABLE_ALIAS, () => MovimentoProdutoDR.Ide, () => MedicaoItemDR.MovimentoProduto__Ide, MedicaoItemDR.TABLE_ALIAS)}
                                        {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, MovimentoDR.TABLE_ALIAS, () => MovimentoProdutoDR.Movimento__Ide, () => MovimentoDR.Ide)}
                                        {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, MovimentoEmprestimoDR.TABLE_ALIAS, () => MovimentoEmprestimoDR.Ide, () => MedicaoItemDR.MovimentoEmprestimo__Ide)}
                                        {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, ClienteEmprestimoDR.TABLE_ALIAS, () => MovimentoDR.Cli_For__Ide, () => ClienteEmprestimoDR.Ide)}
                                        {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, ProdutoDR.TABLE_ALIAS, () => MovimentoProdutoDR.Produto__Ide, () => ProdutoDR.Ide)}
                                        {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, ProdutoDR.ProdutoGradeDR.TABLE_ALIAS, () => MovimentoProdutoDR.ProdutoGrade__Ide, () => ProdutoDR.ProdutoGradeDR.Ide)}
                                        {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, ProdutoDR.ProdutoGradeDR.CorDR.TABLE_ALIAS, () => ProdutoDR.ProdutoGradeDR.Cor__Ide, () => ProdutoDR.ProdutoGradeDR.CorDR.Ide)}
                                        {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, ProdutoDR.ProdutoGradeDR.TamanhoDR.TABLE_ALIAS, () => ProdutoDR.ProdutoGradeDR.Tamanho__Ide, () => ProdutoDR.ProdutoGradeDR.TamanhoDR.Ide)}
                                        {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, FilialDR.TABLE_ALIAS, () => MovimentoDR.Filial__Codigo, () => FilialDR.Codigo)}
                                        ";
        }
        
        /// <summary>
        /// The customer of the loan, reached through the movement's Cli_For__Ide rather than
        /// through a key on the measurement item.
        /// </summary>
        public Cli_ForDR ClienteEmprestimoDR = new Cli_ForDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR MovimentoProdutoDR = new Movimento_ProdutoDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public MovimentoEmprestimoDR MovimentoEmprestimoDR = new MovimentoEmprestimoDR();
        public FilialDR FilialDR = new FilialDR();
        public MedicaoItemDR MedicaoItemDR = new MedicaoItemDR();
    }
}
