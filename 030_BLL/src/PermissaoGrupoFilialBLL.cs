/*
 * Reads and writes Permissao_Grupo_Filial rows: each method creates its own
 * Permissao_Grupo_FilialDAL and sets its where, select, join and param strings before a list or
 * write call. save inserts or updates depending on whether valNotExists finds the object's Ide,
 * and del only changes Status before going through save.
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

public class PermissaoGrupoFilialBLL
{
    /// <summary>
    /// Returns true when no stored row has obj.Ide, which is how save chooses insert over update.
    /// </summary>
    public static bool valNotExists(Permissao_Grupo_Filial obj)
    {
        var db = new Permissao_Grupo_FilialDAL();
        db.where = $"{SqlFilter.equal(() => db.tbl.Ide)}";
        db.param = new System.Collections.Generic.List<SqlParameter>
        {
            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier,
                obj.Ide)
        };

        return db.notExists();
    }

    public static void save(Permissao_Grupo_Filial obj)
    {
        // Outside a sync bridge login, a local save stamps the current time and clears SaveWeb;
        // sync bridge saves keep the values they arrived with.
        if (!Login.get.IsSyncBridge)
        {
            obj.Data_Alteracao = System.DateTime.Now;
            obj.SaveWeb = false;
        }

        // Ide must be set before valNotExists runs, because that check filters on it; a newly
        // generated Guid matches no row, so the object is inserted.
        obj.Ide = obj.Ide.genGuidIfEmpty();

        var db = new Permissao_Grupo_FilialDAL();

        if (valNotExists(obj))
            db.insert(obj);
        else
            db.update(obj);
    }

    public static List<Permissao_Grupo_Filial> listByGrupo(List<Permissao_Grupo> lo)
    {
        var db = new Permissao_Grupo_FilialDAL();

        // Matches any of the given groups, passing their Ide values as strings to the IN filter;
        // no parameters are set.
        db.where = $"{SqlFilter.inForString(() => db.tbl.Grupo__Ide,
            lo.Select(i => i.Ide.ToString()).ToList())}";

        return db.list();
    }

    public static List<Permissao_Grupo_Filial> listByGrupoJoin(Permissao_Grupo selObj)
    {
        var db = new Permissao_Grupo_FilialDAL();
        db.select = $"{db.tbl.allFields()}, {db.tbl.FilialDR.allFields()}";
        // The inner join drops rows whose Filial__Codigo has no matching FilialDR.Codigo, and
        // listJoin fills the FilialDR fields selected above.
        db.join = $"{
            SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.FilialDR.TABLE_ALIAS, () => db.tbl.Filial__Codigo,
                () => db.tbl.FilialDR.Codigo, db.tbl.TABLE_ALIAS)
        }";
        db.where = $@"({SqlFilter.equal(() => db.tbl.Grupo__Ide)}) AND ({
            SqlFilter.notEqual(() => db.tbl.Status)
        })";

        db.param = new System.Collections.Generic.List<SqlParameter>
        {
            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Grupo__Ide),
                System.Data.SqlDbType.UniqueIdentifier, selObj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),
                System.Data.SqlDbType.Int, Registro.Status.ALL.toInt())
        };

        return db.listJoin();
    }

    public static List<Permissao_Grupo_Filial> listForWeb(
        List<ApiGalnoVia.ViewModel.PermissaoGrupoFilialWebViewModel> registrosWeb)
    {
        // With no records, the loop in listForWebQuery would leave db.where unset, so an empty
        // list is returned without querying.
        return registrosWeb.isEmpty()
            ? new List<Permissao_Grupo_Filial>()
            : listForWebQuery(registrosWeb);
    }

    private static List<Permissao_Grupo_Filial> listForWebQuery(
        List<ApiGalnoVia.ViewModel.PermissaoGrupoFilialWebViewModel> registrosWeb)
    {
        var db = new Permissao_Grupo_FilialDAL();
        var i = 0;
        foreach (var r in registrosWeb)
        {
            // Each record adds a Grupo__Ide AND Filial__Codigo pair, and pairs are joined by OR;
            // parameter names carry the record's 1-based index, so two records give pair1 OR
            // pair2, with AND binding tighter than OR.
            if (i.isGreaterThanZero()) db.where += " OR ";
            i++;
            db.where += $@"{
                SqlFilter.equal(()  => db.tbl.Grupo__Ide, null, $"permissaoGrupoFilial{i}")
            } AND
                               {
                                   SqlFilter.equal(()  => db.tbl.Filial__Codigo, null, $"permissaoGrupoFilial{i}")
                               }";
            db.param.Add(SqlDbParameter.create(
                SqlFilter.get(() => db.tbl.Grupo__Ide, null, $"permissaoGrupoFilial{i}"),
                System.Data.SqlDbType.UniqueIdentifier, r.Grupo__Ide));
            db.param.Add(SqlDbParameter.create(
                SqlFilter.get(() => db.tbl.Filial__Codigo, null, $"permissaoGrupoFilial{i}"),
                System.Data.SqlDbType.Int, r.Filial__Codigo));
        }


        var list = db.list();
        return list;
    }


    public static void del(Permissao_Grupo_Filial obj)
    {
        // The row is kept, and only its Status becomes ALL, which listByGrupoJoin filters out.
        obj.Status = Registro.Status.ALL.toInt();
        save(obj);
    }


    public static void delAll()
    {
        var db = new Permissao_Grupo_FilialDAL();
        db.delAll();
    }

    /// <summary>
    /// Unlike del, this hands every row with the group's Ide to db.del instead of changing Status.
    /// </summary>
    public static void delByPermissaoGrupo(Permissao_Grupo selObj)
    {
        var db = new Permissao_Grupo_FilialDAL();
        db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Grupo__Ide)})";

        db.param = new System.Collections.Generic.List<SqlParameter>
        {
            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Grupo__Ide),
                System.Data.SqlDbType.UniqueIdentifier, selObj.Ide)
        };

        db.del();
    }
}
