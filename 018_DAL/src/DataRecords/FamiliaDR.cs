/*
 * Maps a Familia row into a FamiliaForGourmetViewModel. buildIndexForGourmet stores the reader's
 * column positions for Nome, Codigo and Familia_FotoDR.Foto in those same fields.
 * fillJoinForGourmet then reads each row through those positions, so the index step must run first
 * on the reader.
 */
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models.View.ClassificacaoMercadologicaViewModels;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class FamiliaDR : DALCore.DataRecords.FamiliaCoreDR
    {
        public void buildIndexForGourmet(SqlDataReader dr)
        {
            Nome = SqlFunction.getIndex(() => Nome, dr);
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
            Familia_FotoDR.Foto = SqlFunction.getIndex(() => Familia_FotoDR.Foto, dr);
        }

        public FamiliaForGourmetViewModel fillJoinForGourmet(SqlDataReader dr)
        {
            FamiliaForGourmetViewModel o = new FamiliaForGourmetViewModel();
            o.Nome = dr.toString(Nome);
            o.Codigo = dr.toInt(Codigo);
            o.Foto = dr.toByteArray(Familia_FotoDR.Foto);
            return o;
        }

        public FamiliaDR() { }
    }
}
