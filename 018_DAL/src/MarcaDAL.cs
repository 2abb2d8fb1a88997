/*
 * Repository for Marca records, whose behaviour all comes from DbRepository with MarcaDR.
 */
using DALCore.Databases;
using DAL.DataRecords;
using Entity;
using System.Data.SqlClient;
using Util;

namespace DAL
{
    public class MarcaDAL : DbRepository<Marca, MarcaDR>
    {   }
}
