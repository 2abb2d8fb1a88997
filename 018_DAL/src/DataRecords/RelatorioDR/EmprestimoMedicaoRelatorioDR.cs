/*
 * Builds loan-measurement report rows in three query shapes that share the same child records. The
 * first gives one row per loan movement with its date, sequence, total and measured customer. The
 * second gives one row per still-pending loan line with its movement, customer and product. The
 * third is a per-product sum of the pending quantity. Each shape pairs a select string, a join
 * string, an index method and a fill method. The index method must run on the reader before its
 * matching fill, because the fill reads through the column positions it stores.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords.RelatorioDR
{
    public class EmprestimoMedicaoRelatorioDR : DataRecord<EmprestimoMedicaoRelatorio>
    {
        public int Sequencia;

        public override string TABLE_NAME => throw new NotImplementedException();

        public override string TABLE_ALIAS => throw new NotImplementedException();

        public override string PK => throw new NotImplementedException();

        public override SqlParameter[] getParameters(EmprestimoMedicaoRelatorio obj) => throw new NotImplementedException();

        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();

        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override EmprestimoMedicaoRelatorio fill(SqlDataReader dr) => throw new NotImplementedException();

        /// <summary>
        /// Reads only the five columns that buildIndexJoin indexed, taking date, sequence and value
        /// from the loan movement and code and name from the customer; in this path the child
        /// records hold column positions, not values.
        /// </summary>
        public override EmprestimoMedicaoRelatorio fillJoin(SqlDataReader dr)
        {
            var obj = new EmprestimoMedicaoRelatorio
            {
                Data = dr.toDateTime(MovimentoEmprestimoDR.DataAcerto),
                Sequencia = dr.toInt(MovimentoEmprestimoDR.Sequencia),
                Valor = dr.toDecimal(MovimentoEmprestimoDR.TotalFinal),
                Pessoa__Codigo = dr.toLong(ClienteEmprestimoDR.Codigo),
                Pessoa__Nome = dr.toString(ClienteEmprestimoDR.Nome),
            };                        
                      
            return obj;
        }
                

        public override void buildIndex(SqlDataReader dr, string alias = null) => throw new NotImplementedException();

        /// <summary>
        /// Each child field is overwritten with the reader position of the column it names, and
        /// fillJoin then reads through those same fields. The lambda passed to getIndex and the one
        /// passed to SqlField.get in selectFields name the same member, which keeps the selected
        /// columns and the index lookups in step.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            MovimentoEmprestimoDR.DataAcerto = SqlFunction.getIndex(() => MovimentoEmprestimoDR.DataAcerto, dr, alias);            
            MovimentoEmprestimoDR.Sequencia = SqlFunction.getIndex(() => MovimentoEmprestimoDR.Sequencia, dr, alias);
            MovimentoEmprestimoDR.TotalFinal = SqlFunction.getIndex(() => MovimentoEmprestimoDR.TotalFinal, dr, alias);
            ClienteEmprestimoDR.Codigo = SqlFunction.getIndex(() => ClienteEmprestimoDR.Codigo, dr, alias);
            ClienteEmprestimoDR.Nome = SqlFunction.getIndex(() => ClienteEmprestimoDR.Nome, dr, alias);            
        }

        public string selectFields() => @$"{SqlField.get(() => MovimentoEmprestimoDR.DataAcerto)},
                                           {SqlField.get(() => MovimentoEmprestimoDR.Sequencia)},
                                           {SqlField.get(() => MovimentoEmprestimoDR.TotalFinal)},
                                           {SqlField.get(() => ClienteEmprestimoDR.Codigo)},
                                           {SqlField.get(() => ClienteEmprestimoDR.Nome)}
                                          ";
        /// <summary>
        /// The customer here comes from the loan movement's PessoaMedicao__Ide and is joined LEFT,
        /// so a loan movement without that link still yields a row.
        /// </summary>
        public string joinFields() => @$"
                                        {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, ClienteEmprestimoDR.TABLE_ALIAS, () => MovimentoEmprestimoDR.PessoaMedicao__Ide, () => ClienteEmprestimoDR.Ide, MovimentoEmprestimoDR.TABLE_ALIAS)}
                                        ";
        
        /// <summary>
        /// The open-loan reports (by customer, by product): each loan line still pending, with its
        /// movement, customer and product; the line is the base table.
        /// </summary>
        public string selectEmAberto() => $"{MovimentoProdutoDR.allFields()}, {MovimentoDR.allFields()}, {ClienteEmprestimoDR.allFields()}, {ProdutoDR.allFields()}";

        /// <summary>
        /// The movement join is INNER, so a line with no movement is dropped, while customer and
        /// product are LEFT. The customer join uses the movement's Cli_For__Ide, so it has to come
        /// after the movement join.
        /// </summary>
        public string joinEmAberto() => $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, MovimentoDR.TABLE_ALIAS, () => MovimentoProdutoDR.Movimento__Ide, () => MovimentoDR.Ide, MovimentoProdutoDR.TABLE_ALIAS)}
                                        {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, ClienteEmprestimoDR.TABLE_ALIAS, () => MovimentoDR.Cli_For__Ide, () => ClienteEmprestimoDR.Ide)}
                                        {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, ProdutoDR.TABLE_ALIAS, () => MovimentoProdutoDR.Produto__Ide, () => ProdutoDR.Ide)}";

        /// <summary>
        /// Call once on the reader before fillEmAberto; it uses each child's plain buildIndex,
        /// which matches the allFields lists in selectEmAberto.
        /// </summary>
        public void buildIndexEmAberto(SqlDataReader dr)
        {
            MovimentoProdutoDR.buildIndex(dr);
            MovimentoDR.buildIndex(dr);
            ClienteEmprestimoDR.buildIndex(dr);
            ProdutoDR.buildIndex(dr);
        }

        /// <summary>
        /// Copies date and sequence from the movement and code and name from the customer into flat
        /// fields, then values the pending quantity at the line's final unit price: 3 pending at
        /// 12.50 gives a Valor of 37.50.
        /// </summary>
        public EmprestimoMedicaoRelatorio fillEmAberto(SqlDataReader dr)
        {
            var obj = new EmprestimoMedicaoRelatorio { Movimento = MovimentoDR.fill(dr), MovimentoProduto = MovimentoProdutoDR.fill(dr), ClienteEmprestimo = ClienteEmprestimoDR.fill(dr) };
            obj.MovimentoProduto.Produto = ProdutoDR.fill(dr);
            obj.Data = obj.Movimento.Data;
            obj.Sequencia = obj.Movimento.Sequencia;
            obj.Pessoa__Codigo = obj.ClienteEmprestimo.Codigo;
            obj.Pessoa__Nome = obj.ClienteEmprestimo.Nome;
            obj.CodigoProduto = obj.Produto.Codigo;
            obj.DescricaoProduto = obj.Produto.Nome;
            obj.TotalPendente = obj.MovimentoProduto.EmprestimoTotalPendente;
            obj.Valor = obj.TotalPendente * obj.MovimentoProduto.Valor_Final_Unitario;
            return obj;
        }

        /// <summary>
        /// The open-loan totaliser: per product, its pending quantity summed over the lines of
        /// joinEmAberto (the BLL groups by the product's code and name).
        /// </summary>
        public string selectTotalizador() => $@"{SqlField.get(() => ProdutoDR.Codigo)}, {SqlField.get(() => ProdutoDR.Nome)},
                                           {SqlFunction.getSum(() => TotalPendente, () => MovimentoProdutoDR.EmprestimoTotalPendente)}";

        /// <summary>
        /// TotalPendente gets the position of the summed column, which selectTotalizador names
        /// after this class's own TotalPendente field.
        /// </summary>
        public void buildIndexTotalizador(SqlDataReader dr)
        {
            ProdutoDR.Codigo = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr);
            ProdutoDR.Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr);
            TotalPendente = SqlFunction.getIndex(() => TotalPendente, dr);
        }

        public EmprestimoMedicaoRelatorio fillTotalizador(SqlDataReader dr) => new EmprestimoMedicaoRelatorio
        {
            CodigoProduto = dr.toString(ProdutoDR.Codigo),
            DescricaoProduto = dr.toString(ProdutoDR.Nome),
            TotalPendente = dr.toDecimal(TotalPendente)
        };

        /// <summary>
        /// Holds a column position, not a quantity; buildIndexTotalizador sets it and
        /// fillTotalizador reads through it.
        /// </summary>
        public int TotalPendente;
        public Movimento_ProdutoDR MovimentoProdutoDR = new Movimento_ProdutoDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public Cli_ForDR ClienteEmprestimoDR = new Cli_ForDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public MovimentoEmprestimoDR MovimentoEmprestimoDR = new MovimentoEmprestimoDR();
        public MedicaoItemDR MedicaoItemDR = new MedicaoItemDR();
    }
}
