/*
 * Declares no members, so all its behaviour comes from Usuarios_AtivosCoreDR.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Models.View;
using Util.Extensions;
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class Usuarios_AtivosDR : Usuarios_AtivosCoreDR
    {
    }
}
