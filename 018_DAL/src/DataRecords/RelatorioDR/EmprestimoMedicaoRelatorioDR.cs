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
        /// Builds a flat row from the loan movement and the measuring person. Only fillJoin is
        /// usable, because fill and buildIndex throw.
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
        /// The ordinals are stored on the nested records' own int fields, which overwrites whatever
        /// they held before. That means these DR instances are not shared with another reader.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            MovimentoEmprestimoDR.DataAcerto = SqlFunction.getIndex(() => MovimentoEmprestimoDR.DataAcerto, dr, alias);            
            MovimentoEmprestimoDR.Sequencia = SqlFunction.getIndex(() => MovimentoEmprestimoDR.Sequencia, dr, alias);
            MovimentoEmprestimoDR.TotalFinal = SqlFunction.getIndex(() => MovimentoEmprestimoDR.TotalFinal, dr, alias);
            ClienteEmprestimoDR.Codigo = SqlFunction.getIndex(() => ClienteEmprestimoDR.Codigo, dr, alias);
            ClienteEmprestimoDR.Nome = SqlFunction.getIndex(() => ClienteEmprestimoDR.Nome, dr, alias);            
        }

        /// <summary>
        /// The order and set of columns here must match the lookups in buildIndexJoin.
        /// </summary>
        public string selectFields() => @$"{SqlField.get(() => MovimentoEmprestimoDR.DataAcerto)},
                                           {SqlField.get(() => MovimentoEmprestimoDR.Sequencia)},
                                           {SqlField.get(() => MovimentoEmprestimoDR.TotalFinal)},
                                           {SqlField.get(() => ClienteEmprestimoDR.Codigo)},
                                           {SqlField.get(() => ClienteEmprestimoDR.Nome)}
                                          ";
        /// <summary>
        /// A LEFT join, so a loan movement with no measuring person is kept, with empty code and
        /// name.
        /// </summary>
        public string joinFields() => @$"
                                        {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, ClienteEmprestimoDR.TABLE_ALIAS, () => MovimentoEmprestimoDR.PessoaMedicao__Ide, () => ClienteEmprestimoDR.Ide, MovimentoEmprestimoDR.TABLE_ALIAS)}
                                        ";
        
        public Cli_ForDR ClienteEmprestimoDR = new Cli_ForDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public MovimentoEmprestimoDR MovimentoEmprestimoDR = new MovimentoEmprestimoDR();
        public MedicaoItemDR MedicaoItemDR = new MedicaoItemDR();
    }
}
