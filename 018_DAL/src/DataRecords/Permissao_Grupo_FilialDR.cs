/*
 * Extends Permissao_Grupo_FilialCoreDR without adding members, so all behaviour comes from that
 * base.
 */
namespace DAL.DataRecords
{
    using System.Linq.Expressions;
    using DALCore.Databases.SqlRecords;
    using DALCore.Databases;
    using DALCore.DataRecords;
    using Entity;
    using System.Data.SqlClient;
    using Util.Extensions;

    public class Permissao_Grupo_FilialDR : Permissao_Grupo_FilialCoreDR
    {
    }
}
