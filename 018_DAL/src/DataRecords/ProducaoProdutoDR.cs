/*
 * Reads production item rows for the Sped export. selectForSped builds the column list, and
 * buildIndexForSped caches each column's ordinal in this record's members. fillForSped then turns
 * the current reader row into a ProducaoProdutoSpedViewModel through those ordinals, so indexing
 * must come first on the same instance.
 */
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity.Sped.ViewModel;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class ProducaoProdutoDR : ProducaoProdutoCoreDR
    {
        public void buildIndexForSped(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Producao__Ide = SqlFunction.getIndex(() => Producao__Ide, dr);
            ProducaoProduto__Codigo = SqlFunction.getIndex(() => ProducaoProduto__Codigo, dr);
            Tipo = SqlFunction.getIndex(() => Tipo, dr);
            Qtde = SqlFunction.getIndex(() => Qtde, dr);
            Status = SqlFunction.getIndex(() => Status, dr);

        }

        /// <summary>
        /// Tipo is read as a string and Status as an int. The reader must already be positioned on
        /// a row.
        /// </summary>
        public ProducaoProdutoSpedViewModel fillForSped(SqlDataReader dr)
        {
            var tmp = new ProducaoProdutoSpedViewModel();
            tmp.Ide = dr.toGuid(Ide);
            tmp.Producao__Ide = dr.toGuid(Producao__Ide);
            tmp.ProducaoProduto__Codigo = dr.toString(ProducaoProduto__Codigo);
            tmp.Qtde = dr.toDecimal(Qtde);
            tmp.Tipo = dr.toString(Tipo);
            tmp.Status = dr.toInt(Status);
            return tmp;
        }

        /// <summary>
        /// Lists the same six columns that buildIndexForSped looks up, so a column added to one
        /// must be added to the other.
        /// </summary>
        public string selectForSped()
        {
            return SqlField.get(() => Ide) + ", \r\n                      "
                                        + SqlField.get(() => Producao__Ide) + ",\r\n                      "
                                        +  SqlField.get(() => ProducaoProduto__Codigo) + ",\r\n                      "
                                        +  SqlField.get(() => Qtde) + ",\r\n                      "
                                        +  SqlField.get(() => Tipo) + ",\r\n                      "
                                        +  SqlField.get(() => Status);
        }
    }
}
