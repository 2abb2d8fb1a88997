/*
 * Reads the gourmet view of a subclass. buildIndexForGourmet finds the Nome, Codigo and photo
 * columns, with the photo ordinal held by the nested Subclasse_FotoDR. fillJoinForGourmet then
 * builds a SubclasseGourmetViewModel from them, so the index step must come first.
 */
using DALCore.Databases.SqlRecords;
using Entity.Models.View.ClassificacaoMercadologicaViewModels;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class SubclasseDR : SubclasseCoreDR
    {
        public void buildIndexForGourmet(SqlDataReader dr)
        {
            Nome = SqlFunction.getIndex(() => Nome, dr);
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
            Subclasse_FotoDR.Foto = SqlFunction.getIndex(() => Subclasse_FotoDR.Foto, dr);
        }

        public SubclasseGourmetViewModel fillJoinForGourmet(SqlDataReader dr)
        {
            SubclasseGourmetViewModel model = new SubclasseGourmetViewModel();

            model.Nome = dr.toString(Nome);
            model.Codigo = dr.toInt(Codigo);
            model.Foto = dr.toByteArray(Subclasse_FotoDR.Foto);

            return model;
        }
    }
}
