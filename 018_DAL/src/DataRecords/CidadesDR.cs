/*
 * Maps city rows to the Sped view model. selectForSped lists the Ide, Cidade and Cod_Cidade
 * columns. buildIndexForSped overwrites each of those fields with the index getIndex resolves for
 * that column on the reader. fillForSped then reads the current row through those stored indexes,
 * so the index step must run first, with the same alias as the select.
 */
using Entity.Sped.ViewModel;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords {
    public class CidadesDR : DALCore.DataRecords.CidadesCoreDR {

        public string selectForSped(string alias = null) {
            return DALCore.Databases.SqlRecords.SqlField.get(() => this.Ide, alias) + ", \r\n                      " + DALCore.Databases.SqlRecords.SqlField.get(() => this.Cidade, alias) + ",\r\n                      " + DALCore.Databases.SqlRecords.SqlField.get(() => this.Cod_Cidade, alias);
        }

        public void buildIndexForSped(SqlDataReader dr, string alias = null) {
            this.Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Cidade = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => this.Cidade, dr, alias);
            this.Cod_Cidade = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => this.Cod_Cidade, dr, alias);
        }

        public CidadesSpedViewModel fillForSped(SqlDataReader dr) {
            CidadesSpedViewModel obj = new CidadesSpedViewModel();
            obj.Ide = dr.toGuid(this.Ide);
            obj.Cidade = dr.toString(this.Cidade);
            obj.Cod_Cidade = dr.toInt(this.Cod_Cidade);
            return obj;
        }
    }
}
