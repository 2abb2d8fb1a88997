/*
 * Sums the final value of one movement's product rows, counting only rows whose type is in the
 * entry/exit set, through one parameterised scalar query. It also collects the distinct CST and
 * CSOSN codes from a fiscal XML document and looks them up with their tax class.
 */
using System.Collections.Generic;
using Entity;
using System.Linq;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using DAL;
using Util;

namespace BLL
{
    public partial class Movimento_ProdutoBLL
    {
        #region métodos
         public static decimal getTotalFinal(Entity.Movimento obj)
         {
             var db = new Movimento_ProdutoDAL();
             // If getSum yields null, the selected field becomes an empty string.
             db.field = SqlFunction.getSum(() => db.tbl.Valor_Final, () => db.tbl.Valor_Final) ?? "";
             db.where = @"(" + SqlFilter.equal(() => db.tbl.Movimento__Ide) + @") AND 
                          (" + SqlFilter.inForString(() => db.tbl.Tipo, Entity.Movimento_Produto.getTipoEntradaSaida()) + ")";
             // The parameter name comes from the same column as the equality filter, so the two
             // stay matched.
             db.param = new List<SqlParameter>
             {
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), global::System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
             };
             return db.execScalarDecimal();
         }

        private static List<Cst> getCstOrCsosnFromXml(System.Xml.XmlDocument xm)
        {
            var cst = new List<Cst>();
            var vcsts = new List<string>();
            System.Xml.XmlNodeList nodeListCst = xm.GetElementsByTagName("CST");
            foreach (System.Xml.XmlNode nodeRetorno in nodeListCst)
            {
                vcsts.Add(nodeRetorno.InnerText.ToString());
            }
            System.Xml.XmlNodeList nodeListCsosn = xm.GetElementsByTagName("CSOSN");
            foreach (System.Xml.XmlNode nodeRetorno in nodeListCsosn)
            {
                vcsts.Add(nodeRetorno.InnerText.ToString());
            }
            // Removes duplicates, so codes "00", "00", "101" become "00", "101".
            vcsts = vcsts
                   .GroupBy(i => i)
                   .Select(grp => grp.Key).ToList();
            // The lookup is skipped when the XML has no CST or CSOSN tags, and the result is then
            // an empty list.
            if (vcsts.Any()) cst = CstBLL.listJoinClasseImposto(vcsts);
            return cst;
        }
        #endregion
    }
}
