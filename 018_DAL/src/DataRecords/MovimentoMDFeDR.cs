/*
 * Reads MDF-e movement rows joined with their related movement and their loading and unloading
 * cities. buildIndexJoinMovimento indexes all four record sets on one reader, and
 * fillJoinMovimento assembles the nested MovimentoMDFe from them, so it must follow the build
 * call.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class MovimentoMDFeDR : DALCore.DataRecords.MovimentoMDFeCoreDR
    {

        #region Movimento Relacionado
        public MovimentoDR MovimentoRelacionadoDR = new MovimentoDR();
        public void buildIndexJoinMovimento(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            this.MovimentoRelacionadoDR.buildIndexJoinForSearchWithNFe(dr);
            // Each city record is indexed under an alias made by SqlField.onlyField from its own
            // member name, so the two city column sets are looked up separately.
            this.CidadeCarregamentoDR.buildIndex(dr, SqlField.onlyField(() => CidadeCarregamentoDR));
            this.CidadeDescarregamentoDR.buildIndex(dr, SqlField.onlyField(() => CidadeDescarregamentoDR));
        }
        public MovimentoMDFe fillJoinMovimento(SqlDataReader dr)
        {
            MovimentoMDFe objeto = this.fill(dr);

            objeto.MovimentoRelacionado = this.MovimentoRelacionadoDR.fillJoinForSearchWithNFe(dr);
            objeto.CidadeCarregamento = this.CidadeCarregamentoDR.fill(dr);
            objeto.CidadeDescarregamento = this.CidadeDescarregamentoDR.fill(dr);

            return objeto;
        }
        #endregion Movimento Relacionado
    }
}
