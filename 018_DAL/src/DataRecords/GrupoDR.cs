/*
 * Maps a Grupo row into a GrupoForGourmetViewModel. buildIndexForGourmet first writes the column
 * positions of Nome, Codigo and Grupo_FotoDR.Foto into those fields. fillJoinForGourmet uses them
 * to read each row, so it gives wrong results if called before the index step.
 */
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models.View.ClassificacaoMercadologicaViewModels;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class GrupoDR : DALCore.DataRecords.GrupoCoreDR
    {
        public void buildIndexForGourmet(SqlDataReader dr)
        {
            Nome = SqlFunction.getIndex(() => Nome, dr);
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
            Grupo_FotoDR.Foto = SqlFunction.getIndex(() => Grupo_FotoDR.Foto, dr);
        }

        public GrupoForGourmetViewModel fillJoinForGourmet(SqlDataReader dr)
        {
            GrupoForGourmetViewModel o = new GrupoForGourmetViewModel();
            o.Nome = dr.toString(Nome);
            o.Codigo = dr.toInt(Codigo);
            o.Foto = dr.toByteArray(Grupo_FotoDR.Foto);
            return o;
        }

        public GrupoDR() { }
    }
}
