using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using static Util.Extensions.SqlDataReaderExtension;
using Entity;

namespace DAL.DataRecords {
    /// <summary>
    ///  Data record da entidade de domÌnio: Email_Log&lt;br /&gt;
    ///  Implementa o tratamento de persistÍncia da entidade Email_Log no banco de dados, instruindo o DataHelper em suas
    ///  operaÁıes de SELECT, INSERT, UPDATE e DELETE.
    ///  <p /> 
    ///  InformaÁıes do banco de dados da entidade Email_Log.&lt;br /&gt;
    ///  Tabela: &lt;b&gt;Email_Log&lt;/b&gt;&lt;br /&gt;
    ///  Chave primaria:  &lt;b&gt;Ide&lt;/b&gt;&lt;br /&gt; 
    /// </summary>
    public class Email_LogDR : Email_LogCoreDR {
    }
}
