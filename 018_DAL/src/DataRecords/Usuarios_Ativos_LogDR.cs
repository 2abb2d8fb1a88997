/*
 * Inherits all column mapping from Usuarios_Ativos_LogCoreDR without adding members.
 */
using Entity;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class Usuarios_Ativos_LogDR : Usuarios_Ativos_LogCoreDR
    {
    }
}
