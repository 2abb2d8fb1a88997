/*
 * Reads two Ide_Pai values from one link row. The buildIndex method resolves the unqualified
 * column into this record and the "filho"-qualified one into the nested helper, and the fill
 * method reads them into IdePai and IdeComparison.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using Entity;
using System.Data.SqlClient;
using Entity.Models.View.ContaBancariaViewModels;
using System;

namespace DAL.DataRecords
{
    public class Financeiro_Caixa_LinkDR : DALCore.DataRecords.Financeiro_Caixa_LinkCoreDR
    {
        /// <summary>
        /// Second helper that holds the "filho" ordinal; it must be assigned before
        /// buildIndexForContaBancariaMovLink runs.
        /// </summary>
        public Financeiro_Caixa_LinkDR FinanceiroCaixaLink2DR;
        public void buildIndexForContaBancariaMovLink(SqlDataReader dr)
        {
            Ide_Pai = SqlFunction.getIndex<Int32>(() => Ide_Pai, dr);
            FinanceiroCaixaLink2DR.Ide_Pai = SqlFunction.getIndex<Int32>(() => FinanceiroCaixaLink2DR.Ide_Pai, dr, "filho");
        }

        public FinanceiroCaixaLinkForContaBancariaMovViewModel fillForContaBancariaMovLink(SqlDataReader dr)
        {
            var model = new FinanceiroCaixaLinkForContaBancariaMovViewModel();
            model.IdePai = dr.toGuid(Ide_Pai);
            model.IdeComparison = dr.toGuid(FinanceiroCaixaLink2DR.Ide_Pai);
            return model;
        }
    }
}
