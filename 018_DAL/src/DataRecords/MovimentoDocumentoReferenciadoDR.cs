/*
 * Supports reading referenced documents for SPED output. selectForSped produces the field list,
 * buildIndexForSped looks up the same six fields in the resulting reader and keeps their indexes
 * in this record's fields, and fillForSped reads each row through those indexes into a view model.
 * All three methods must agree on the field set: a field that is selected but not indexed is never
 * read.
 */
using DALCore.Databases.SqlRecords;
using Entity.Sped.ViewModel;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class MovimentoDocumentoReferenciadoDR : DALCore.DataRecords.MovimentoDocumentoReferenciadoCoreDR
    {
        #region Metodos
        public void buildIndexForSped(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Movimento__Ide = SqlFunction.getIndex(() => Movimento__Ide, dr);
            ChaveAcesso = SqlFunction.getIndex(() => ChaveAcesso, dr);
            CNPJ = SqlFunction.getIndex(() => CNPJ, dr);
            Numero = SqlFunction.getIndex(() => Numero, dr);
            Status = SqlFunction.getIndex(() => Status, dr);
        }
        /// <summary>
        /// CNPJ lands in the view model's Cnpj property, and Numero and Status are read as
        /// integers.
        /// </summary>
        public MovimentoDocumentoReferenciadoSpedViewModel fillForSped(SqlDataReader dr)
        {
            MovimentoDocumentoReferenciadoSpedViewModel objeto = new MovimentoDocumentoReferenciadoSpedViewModel();

            objeto.Ide = dr.toGuid(Ide);
            objeto.Movimento__Ide = dr.toGuid(Movimento__Ide);
            objeto.ChaveAcesso = dr.toString(ChaveAcesso);
            objeto.Cnpj = dr.toString(CNPJ);
            objeto.Numero = dr.toInt(Numero);
            objeto.Status = dr.toInt(Status);

            return objeto;
        }
        /// <summary>
        /// Joins the six SqlField.get results with commas and adds none after the last field.
        /// </summary>
        public string selectForSped()
        {
            string sql =
               $@"{SqlField.get(() =>Ide)}, 
                      {SqlField.get(() => Movimento__Ide)},
                      {SqlField.get(() => ChaveAcesso)},
                      {SqlField.get(() => CNPJ)},
                      {SqlField.get(() => Numero)},
                      {SqlField.get(() => Status)}";
            return sql;
        }
        #endregion
    }
}
