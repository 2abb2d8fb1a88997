/*
 * Gives ClubCotacao the inherited DbRepository access through ClubCotacaoDR and nothing more.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class ClubCotacaoDAL : DbRepository<ClubCotacao, DataRecords.ClubCotacaoDR>
    {
    }
}
