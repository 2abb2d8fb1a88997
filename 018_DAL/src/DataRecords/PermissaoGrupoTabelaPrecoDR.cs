/*
 * Declares PermissaoGrupoTabelaPrecoDR with no members of its own, so all column mapping comes
 * from PermissaoGrupoTabelaPrecoCoreDR.
 */
using System.Data.SqlClient;

using Entity.Models;
using Entity.Models.View;
using DALCore;
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using DAL.DataRecords;
using Util;

namespace DAL.DataRecords
{
    public class PermissaoGrupoTabelaPrecoDR : PermissaoGrupoTabelaPrecoCoreDR
    { }
}
