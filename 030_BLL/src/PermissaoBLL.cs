using DAL;
using DALCore.Databases.SqlRecords;
using DevExpress.Xpf.Grid;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The permissions of a permission group, one per screen (Tela): which of access, write,
    /// delete and allow the group has there, kept as the bits of Permissao_Tipo (the check
    /// properties of Permissao read them) and shown on the group screen as the four check boxes.
    /// </summary>
    public class PermissaoBLL
    {
        /// <summary>
        /// The stored permission of the group (Grupo__Ide) on the screen (Permissao_Id); one with
        /// no right when the group has none stored.
        /// </summary>
        public static Permissao get(Permissao permissao)
        {
            var db = new PermissaoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Grupo__Ide) + ") AND (" + SqlFilter.equal(() => db.tbl.Permissao_Id) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Grupo__Ide), SqlDbType.UniqueIdentifier, permissao.Grupo__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Permissao_Id), SqlDbType.Int, permissao.Permissao_Id),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return fillChecks(db.get());
        }

        public static Permissao getByFuncionario(Funcionario funcionario, int tela)
            => get(new Permissao() { Grupo__Ide = funcionario.Permissao_Grupo.Ide, Permissao_Id = tela });

        public static List<Permissao> listByGrupo(Guid grupo)
        {
            var db = new PermissaoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Grupo__Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Grupo__Ide), SqlDbType.UniqueIdentifier, grupo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.list().Select(fillChecks).ToList();
        }

        /// <summary>
        /// One permission of the group per screen of the list (coded screens only): the stored one,
        /// or a new one with no right.
        /// </summary>
        public static List<Permissao> listPermissao(Guid grupo, List<Tela> telas)
        {
            var gravadas = grupo.isEmpty() ? new List<Permissao>() : listByGrupo(grupo);
            return telas.Where(i => i.Codigo.isNotZero()).Select(tela =>
            {
                var permissao = gravadas.FirstOrDefault(i => i.Permissao_Id.Equals(tela.Codigo)) ?? new Permissao() { Grupo__Ide = grupo, Permissao_Id = tela.Codigo };
                permissao.Tela = tela;
                return permissao;
            }).ToList();
        }

        public static List<Permissao> listPermissaoByIde(List<Guid> ides)
        {
            if (!ides.Any()) return new List<Permissao>();

            var db = new PermissaoDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ides);
            return db.list().Select(fillChecks).ToList();
        }

        /// <summary>
        /// The group screen's tree: module, then submodule, then each screen of the list with the
        /// group's permission on it.
        /// </summary>
        public static List<TreeListNode> montarTreeViewPermissao(Permissao_Grupo grupo, List<Tela> telas)
        {
            var permissoes = listPermissao(grupo.Ide, telas).Select(i => grupo.Permissoes.FirstOrDefault(p => p.Permissao_Id.Equals(i.Permissao_Id)) ?? i).ToList();
            foreach (var permissao in permissoes)
                permissao.Tela = telas.First(i => i.Codigo.Equals(permissao.Permissao_Id));

            return permissoes.GroupBy(i => i.Tela.MenuModuloTela).OrderBy(g => g.Key.toStringDescription()).Select(modulo =>
            {
                var nodeModulo = new TreeListNode() { Content = modulo.Key.toStringDescription() };
                foreach (var sub in modulo.GroupBy(i => i.Tela.MenuModuloSubTela).OrderBy(g => g.Key.toStringDescription()))
                {
                    var nodeSub = new TreeListNode() { Content = sub.Key.toStringDescription() };
                    foreach (var permissao in sub.OrderBy(i => i.Tela.Nome))
                        nodeSub.Nodes.Add(new TreeListNode() { Content = permissao });
                    nodeModulo.Nodes.Add(nodeSub);
                }
                return nodeModulo;
            }).ToList();
        }

        /// <summary>
        /// Takes the rights of the imported permissions into the group's permissions of the same
        /// screens (adding those the group lacks).
        /// </summary>
        public static void atualizaListPermissao(Permissao_Grupo grupo, List<Permissao> importadas)
        {
            foreach (var importada in importadas)
            {
                var permissao = grupo.Permissoes.FirstOrDefault(i => i.Permissao_Id.Equals(importada.Permissao_Id));
                if (permissao == null)
                {
                    permissao = new Permissao() { Grupo__Ide = grupo.Ide, Permissao_Id = importada.Permissao_Id, Tela = importada.Permissao_Id };
                    grupo.Permissoes.Add(permissao);
                }
                permissao.Acessar = importada.Acessar;
                permissao.Gravar = importada.Gravar;
                permissao.Apagar = importada.Apagar;
                permissao.Permitir = importada.Permitir;
                permissao.Permissao_Tipo = getTipo(permissao);
            }
        }

        /// <summary>
        /// The bits of Permissao_Tipo for the four rights of the permission.
        /// </summary>
        public static int getTipo(Permissao permissao)
            => (permissao.Acessar ? Permissao.Permissions.Access.toInt() : 0)
             | (permissao.Gravar ? Permissao.Permissions.Write.toInt() : 0)
             | (permissao.Apagar ? Permissao.Permissions.Delete.toInt() : 0)
             | (permissao.Permitir ? Permissao.Permissions.Allow.toInt() : 0);

        private static Permissao fillChecks(Permissao permissao)
        {
            permissao.Acessar = permissao.checkAccess;
            permissao.Gravar = permissao.checkWrite;
            permissao.Apagar = permissao.checkDelete;
            permissao.Permitir = permissao.checkAllow;
            return permissao;
        }

        public static bool valNotExists(Permissao obj)
        {
            var db = new PermissaoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.notExists();
        }

        /// <summary>
        /// Stores the permission with the rights of its check boxes.
        /// </summary>
        public static void save(Permissao obj)
        {
            var db = new PermissaoDAL();
            obj.Ide = obj.Ide.genGuidIfEmpty();
            obj.Permissao_Tipo = getTipo(obj);
            if (!Login.get.IsSyncBridge)
            {
                obj.Data_Alteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }
    }
}
