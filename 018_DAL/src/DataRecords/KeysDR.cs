/*
 * Reads only the Filial column. buildIndexFilialWithSerialWeb stores its position in Filial, under
 * an optional alias. fillFilialWithSerialWeb then returns that column of each row as an int.
 */
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class KeysDR : DALCore.DataRecords.KeysCoreDR
    {
        public int fillFilialWithSerialWeb(SqlDataReader dr)
        {
            int filial = dr.toInt(Filial);
            return filial;
        }

        public void buildIndexFilialWithSerialWeb(SqlDataReader dr, string alias = null) => Filial = SqlFunction.getIndex(() => Filial, dr, alias);

        public KeysDR() { }
    }
}
