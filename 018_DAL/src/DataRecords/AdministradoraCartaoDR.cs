/*
 * Maps SqlDataReader rows onto AdministradoraCartao objects and SPED view models. Each read path
 * has two steps: a buildIndex method stores column indexes in the inherited fields, and a fill
 * method reads the current row through those indexes. The matching buildIndex call must therefore
 * run before fill. The full join also reads BandeiraCartaoDR and CliForDR records from the same
 * row.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Sped.ViewModel;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class AdministradoraCartaoDR : DALCore.DataRecords.AdministradoraCartaoCoreDR
    {
        #region RELATORIO       
        /// <summary>
        /// Sets only the Tipo and Pix index fields, which are the only two fillRelatorio reads;
        /// alias is passed on to getIndex.
        /// </summary>
        public void buildIndexRelatorio(SqlDataReader dr, string alias = null)
        {
            Tipo = SqlFunction.getIndex<int>(() => Tipo, dr, alias);
            Pix = SqlFunction.getIndex<int>(() => Pix, dr, alias);
        }

        public AdministradoraCartao fillRelatorio(SqlDataReader dr)
        {
            AdministradoraCartao AdministradoraCartao = new AdministradoraCartao();
            AdministradoraCartao.Tipo = dr.toString(Tipo);
            AdministradoraCartao.Pix = dr.toBool(Pix);
            return AdministradoraCartao;
        }
        #endregion

        #region ADMINISTRADORA FULL
        public AdministradoraCartao fillJoinFull(SqlDataReader dr)
        {
            AdministradoraCartao administradoraCartao = fill(dr);

            administradoraCartao.BandeiraCartao = BandeiraCartaoDR.fill(dr);

            administradoraCartao.Cli_For = CliForDR.fill(dr);

            return administradoraCartao;
        }

        /// <summary>
        /// The alias reaches only this record's own buildIndex; the bandeira and cli/for columns
        /// are indexed without it, matching what fillJoinFull reads.
        /// </summary>
        public void buildIndexJoinFull(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);

            BandeiraCartaoDR.buildIndex(dr);

            CliForDR.buildIndex(dr);
        }
        #endregion ADMINISTRADORA

        #region SPED
        public AdministradoraCartaoSpedViewModel fillForSped(SqlDataReader dr)
        {
            AdministradoraCartaoSpedViewModel AdministradoraCartao = new AdministradoraCartaoSpedViewModel();

            AdministradoraCartao.Codigo = dr.toInt(Codigo);

            AdministradoraCartao.CliFor__Ide = dr.toGuid(Cli_For__Ide);

            return AdministradoraCartao;
        }

        public void buildIndexForSped(SqlDataReader dr)
        {
            Codigo = SqlFunction.getIndex<int>(()=>Codigo, dr);

            Cli_For__Ide = SqlFunction.getIndex<int>(() => Cli_For__Ide, dr);
        }
        #endregion
    }
}
