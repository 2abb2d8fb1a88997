/*
 * Inherits all column mapping from JardimCoreDR, adding just a public parameterless constructor.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models.View;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class JardimDR : DALCore.DataRecords.JardimCoreDR
    {
        public JardimDR() { }
    }
}
