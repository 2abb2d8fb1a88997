/*
 * Exposes the core product input record in this layer unchanged; its only member is a constructor
 * calling the base one.
 */
using System.Data.SqlClient;
using DALCore;
using DALCore.Databases.SqlRecords;
using DALCore.Databases;
using Entity;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    public class ProdutoInsumoDR : DALCore.DataRecords.ProdutoInsumoCoreDR
    {

        public ProdutoInsumoDR( ) : base( )
        {
        }


    }

}
