/*
 * Inherits all CFOP column mapping from CfopCoreDR and adds no members.
 */
using Entity;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;
using Entity.Sped.ViewModel;

namespace DAL.DataRecords
{
    public class CfopDR : CfopCoreDR
    {
        
    }
}
