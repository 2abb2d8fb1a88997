/*
 * Reads and writes Permissao_Grupo_Operacao rows: each method fills a fresh
 * Permissao_Grupo_OperacaoDAL's query strings and parameters, then lists or writes. save assigns a
 * Guid when Ide is empty, then asks valNotExists whether to insert or update; del changes Status
 * and reuses save.
 */
#region

using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Enumerators;
using Util.Extensions;

#endregion

namespace BLL;

public class PermissaoGrupoOperacaoBLL
{
    public static bool valNotExists(Permissao_Grupo_Operacao obj)
    {
        var db = new Permissao_Grupo_OperacaoDAL();
        db.where = $"({SqlFilter.equal(() => db.tbl.Ide)})";
        db.param = new System.Collections.Generic.List<SqlParameter>
        {
            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier,
                obj.Ide)
        };

        return db.notExists();
    }

    public static void save(Permissao_Grupo_Operacao obj)
    {
        // Only saves outside the sync bridge stamp Data_Alteracao with the local time; SaveWeb is
        // not touched here.
        if (!Login.get.IsSyncBridge)
            obj.Data_Alteracao = System.DateTime.Now;

        // The Ide is needed before valNotExists runs, since that lookup filters on it; a new Guid
        // matches no row, so the object is inserted.
        if (obj.Ide.Equals(System.Guid.Empty))
            obj.Ide = System.Guid.NewGuid();

        var db = new Permissao_Grupo_OperacaoDAL();
        if (valNotExists(obj))
            db.insert(obj);
        else
            db.update(obj);
    }

    public static List<Permissao_Grupo_Operacao>
        listByGrupo(System.Collections.Generic.List<Permissao_Grupo> lo)
    {
        var db = new Permissao_Grupo_OperacaoDAL();
        // The groups' Ide strings go straight to inForString, so the parameter list is set empty.
        db.where = $@"({
            SqlFilter.inForString(
                () => db.tbl.Grupo__Ide, lo.Select(i => i.Ide.ToString()).ToList())
        })";
        db.param = new System.Collections.Generic.List<SqlParameter>();

        return db.list();
    }

    public static System.Collections.Generic.List<Permissao_Grupo_Operacao> listByGrupoJoin(Permissao_Grupo obj)
    {
        var db = new Permissao_Grupo_OperacaoDAL();
        db.select = $"{db.tbl.allFields()}, {db.tbl.OperacaoDR.allFields()}";
        // The inner join keeps only rows whose Operacao__Codigo matches an OperacaoDR.Codigo, and
        // listJoin fills the OperacaoDR fields selected above.
        db.join = $"{
            SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.OperacaoDR.TABLE_ALIAS, () => db.tbl.Operacao__Codigo,
                () => db.tbl.OperacaoDR.Codigo, db.tbl.TABLE_ALIAS)
        }";
        // This filters on both this row's Status and the linked operation's Status, so rows marked
        // ALL are left out.
        db.where = $@"{SqlFilter.equal(() => db.tbl.Grupo__Ide)} AND 
                          {SqlFilter.notEqual(() => db.tbl.Status)} AND 
                          {SqlFilter.notEqual(() => db.tbl.OperacaoDR.Status)}";

        // There is one parameter per filter: the group's Ide, plus the ALL status value compared
        // against both Status columns.
        db.param = new System.Collections.Generic.List<SqlParameter>
        {
            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Grupo__Ide),
                System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),
                System.Data.SqlDbType.Int, Registro.Status.ALL.toInt()),
            SqlDbParameter.create(SqlFilter.get(() => db.tbl.OperacaoDR.Status),
                System.Data.SqlDbType.Int, Registro.Status.ALL.toInt())
        };

        return db.listJoin();
    }

    public static void del(Permissao_Grupo_Operacao obj)
    {
        // The row is marked with the ALL status instead of being removed, so listByGrupoJoin stops
        // returning it.
        obj.Status = Registro.Status.ALL.toInt();
        save(obj);
    }

    public static void delAll()
    {
        var db = new Permissao_Grupo_OperacaoDAL();
        db.delAll();
    }

    public static void delByPermissaoGrupo(Permissao_Grupo obj)
    {
        var db = new Permissao_Grupo_OperacaoDAL();
        // Every row with the group's Ide is handed to db.del, unlike del, which keeps the row.
        db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Grupo__Ide)})";
        db.param = new System.Collections.Generic.List<SqlParameter>
        {
            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Grupo__Ide), System.Data.SqlDbType.UniqueIdentifier,
                obj.Ide)
        };

        db.del();
    }
}
