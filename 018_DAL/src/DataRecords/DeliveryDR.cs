using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using static Util.Extensions.SqlDataReaderExtension;
using Entity;

namespace DAL.DataRecords {
    /// <summary>
    ///  Data record da entidade de domÌnio: Delivery&lt;br /&gt;
    ///  Implementa o tratamento de persistÍncia da entidade Delivery no banco de dados, instruindo o DataHelper em suas
    ///  operaÁıes de SELECT, INSERT, UPDATE e DELETE.
    ///  <p /> 
    ///  InformaÁıes do banco de dados da entidade Delivery.&lt;br /&gt;
    ///  Tabela: &lt;b&gt;Delivery&lt;/b&gt;&lt;br /&gt;
    ///  Chave primaria:  &lt;b&gt;Ide&lt;/b&gt;&lt;br /&gt; 
    /// </summary>
    public class DeliveryDR : DeliveryCoreDR {
        /// <summary>
        /// Field list must match joinEntregador: the Entregador and Veiculo columns are only
        /// present when both joins are added.
        /// </summary>
        public string selectJoinEntregador() {
            string sSQL = allFields();
            sSQL += ", " + EntregadorDR.allFields() + ", " + EntregadorDR.VeiculoDR.allFields();
            return sSQL;
        }
        public string joinEntregador() {
            // The first join is qualified with this record's alias, linking Delivery to Entregador
            // through Entregador__Ide.
            string sJOIN = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, EntregadorDR.TABLE_ALIAS, () => Entregador__Ide, () => EntregadorDR.Ide, TABLE_ALIAS);
            // Veiculo hangs off Entregador, not Delivery, so this join must come after the
            // Entregador join; the empty alias leaves its left column unqualified by this table.
            sJOIN += "\r\n                                             " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, EntregadorDR.VeiculoDR.TABLE_ALIAS, () => EntregadorDR.Veiculo__Ide, () => EntregadorDR.VeiculoDR.Ide, "");
            return sJOIN;
        }
    }
}
