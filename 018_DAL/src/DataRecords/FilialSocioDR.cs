/*
 * Reads a branch partner row together with its joined person. buildIndexJoin indexes both column
 * sets. fillJoin fills the partner, then attaches the person read from the same row.
 */
using System.Data.SqlClient;
using DALCore.DataRecords;
using Entity;
using Entity.Models.View;
using static DALCore.Databases.SqlRecords.SqlFunction;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    public class FilialSocioDR : FilialSocioCoreDR
    {
        /// <summary>
        /// The partner's person (Cli_For), joined on Pessoa__Ide; getJoin/listJoin fill Pessoa.
        /// </summary>
        public Cli_ForDR PessoaDR = new Cli_ForDR();

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            // The alias reaches only the partner's own columns, not the person's.
            PessoaDR.buildIndex(dr);
        }

        public override FilialSocio fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            obj.Pessoa = PessoaDR.fill(dr);
            return obj;
        }
    }
}
