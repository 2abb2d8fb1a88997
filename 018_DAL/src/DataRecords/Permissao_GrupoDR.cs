/*
 * Adds no members to Permissao_GrupoCoreDR and inherits all of its behaviour.
 */
namespace DAL.DataRecords
{
    using DALCore.Databases.SqlRecords;
    using DALCore.Databases;

    using System.Data.SqlClient;
    using Entity;
    using DALCore.DataRecords;

    public class Permissao_GrupoDR : Permissao_GrupoCoreDR
    {
    }
}
