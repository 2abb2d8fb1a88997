/*
 * Reads Classe rows in two shapes: code plus IdMercos, and name, code and photo for a Gourmet
 * view. Each buildIndex method overwrites the DR's fields with the index getIndex finds for those
 * columns on the reader. The matching fill method then reads the current row through the stored
 * indexes, so the build step must come before any fill.
 */
using Entity;
using Entity.Models.View.ClassificacaoMercadologicaViewModels;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords {
    public class ClasseDR : DALCore.DataRecords.ClasseCoreDR {

        public void buildIndexClasseForMercos(SqlDataReader dr, string alias = null) {
            this.Codigo = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => this.Codigo, dr, alias);
            this.IdMercos = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => this.IdMercos, dr, alias);
        }

        public Entity.Classe fillClasseForMercos(SqlDataReader dr) {
            Entity.Classe obj = new Entity.Classe();
            obj.Codigo = dr.toInt(this.Codigo);            
            obj.IdMercos = dr.toInt(this.IdMercos);            
            return obj;
        }

        /// <summary>
        /// Unlike the Mercos pair, this takes no alias, and it also indexes the Foto column of the
        /// nested FotoDR.
        /// </summary>
        public void buildIndexForGourmet(SqlDataReader dr) {
            this.Nome = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => this.Nome, dr);
            this.Codigo = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => this.Codigo, dr);
            this.FotoDR.Foto = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => this.FotoDR.Foto, dr);
        }

        public ClasseForGourmetViewModel fillJoinForGourmet(SqlDataReader dr) {
            ClasseForGourmetViewModel obj = new ClasseForGourmetViewModel();
            obj.Nome = dr.toString(this.Nome);
            obj.Codigo = dr.toInt(this.Codigo);
            obj.Foto = dr.toByteArray(this.FotoDR.Foto);
            return obj;
        }
    }
}
