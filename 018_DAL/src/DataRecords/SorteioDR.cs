/*
 * A sorteio data record that adds a MovimentoSorteioDR property to SorteioCoreDR.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.GalnoVia;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class SorteioDR : DALCore.DataRecords.SorteioCoreDR
    {
        /// <summary>
        /// Not set in this class, so it stays null until something assigns it.
        /// </summary>
        public MovimentoSorteioDR MovimentoSorteioDR { get; set; }
    }
}
