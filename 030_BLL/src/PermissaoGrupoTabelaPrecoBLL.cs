/*
 * Handles the business rules for rows that link a permission group to price tables, which are
 * stored through PermissaoGrupoTabelaPrecoDAL. save stamps and fills the row before handing it to
 * the DAL. del is a soft delete that reuses save. delByPermissaoGrupo does the same soft delete
 * for a whole group in one field update. The two list methods read the links for several groups,
 * or the links for one group joined with their price-table data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALCore.Databases.SqlRecords;
using DAL;
using System.Data;
using System.Data.SqlClient;
using Entity;

namespace BLL
{
    public class PermissaoGrupoTabelaPrecoBLL
    {

        public static void save(PermissaoGrupoTabelaPreco obj)
        {
            // Only outside the sync bridge does a save refresh DataAlteracao and reset SaveWeb;
            // rows written by the bridge keep the values they arrived with.
            if (Login.get.isNotSyncBridge()) {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            // An existing Ide is kept, and an empty one gets a new Guid, so the DAL always
            // receives a key.
            obj.Ide = Util.Extensions.GuidExtension.genGuidIfEmpty(obj.Ide);

            var db = new PermissaoGrupoTabelaPrecoDAL();
            db.save(obj);
        }

        public static void del(PermissaoGrupoTabelaPreco obj) {

            // The row is not removed; it is saved with Status Excluido, so the stamping in save
            // applies as well.
            obj.Status = (int)Util.Enumerators.Registro.Status.Excluido;

            save(obj);

        }

        public static void delByPermissaoGrupo(Permissao_Grupo obj) {
            
            var db = new PermissaoGrupoTabelaPrecoDAL();

            // The update sets Status, DataAlteracao and SaveWeb, each bound by name to the
            // parameter of the same field below; unlike save, it stamps whether or not this is the
            // sync bridge.
            db.field =
                SqlFilter.equalOnlyField(() => db.tbl.Status) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.SaveWeb) ;

            // The filter is only the group key, so every link of the group is rewritten, including
            // links already marked Excluido.
            db.where =
                SqlFilter.equalOnlyField(() => db.tbl.Grupo__Ide)
                ;

            db.param = new List<SqlParameter>() {

                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Excluido),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Grupo__Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };

            db.updateField();
        }

        public static List<PermissaoGrupoTabelaPreco> listByGrupo(List<Permissao_Grupo> lo) {

            var db = new PermissaoGrupoTabelaPrecoDAL();

            // Builds an IN list from the Ide of each given group; links are not filtered by Status
            // here.
            db.where =
                SqlFilter.inForString(() => db.tbl.Grupo__Ide, lo.Select(i => i.Ide.ToString()).ToList())
                ;
            
            return db.list();
        }

        public static List<PermissaoGrupoTabelaPreco> listByGrupoJoin(Permissao_Grupo obj)
        {

            var db = new PermissaoGrupoTabelaPrecoDAL();

            db.select = db.tbl.allFields() + @", 
                           " + db.tbl.TabelaPrecoDR.allFields();

            // A LEFT JOIN on TabelaPreco__Ide = TabelaPrecoDR.Ide brings the price-table columns
            // selected above into each row.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.TabelaPrecoDR.TABLE_ALIAS, () => db.tbl.TabelaPreco__Ide, () => db.tbl.TabelaPrecoDR.Ide, db.tbl.TABLE_ALIAS);

            // Only the joined price table's Status is checked against Excluido; the link's own
            // Status is not filtered.
            db.where =
                SqlFilter.equal(() => db.tbl.Grupo__Ide) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.TabelaPrecoDR.Status)
            ;

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Grupo__Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.TabelaPrecoDR.Status), SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Excluido)
            };

            return db.listJoin();
        }

    }
}
