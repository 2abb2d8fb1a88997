using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util;
using Util.Exceptions;
using Util.Extensions;
using static Entity.Keys;

namespace BLL
{
    /// <summary>
    /// The sessions open on each machine, by licence kind (Keys.TIPO) and branch: a program
    /// registers its session at start, counts the sessions of its kind against the seats the
    /// licence keys give (KeysBLL.countRedes), checks that its own session still stands and
    /// removes it on exit.
    /// </summary>
    public class Usuarios_AtivosBLL
    {
        private static string macAtual => Tool.getMACAdderess().ToUpper();

        public static void save(Usuarios_Ativos obj)
        {
            var db = new Usuarios_AtivosDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };

            if (db.notExists()) db.insert(obj);
            else db.update(obj);
        }

        /// <summary>
        /// Registers this machine's session of the kind for the logged-in user, in the given branch
        /// (0: the logged-in one), replacing the session the machine had of that kind there.
        /// </summary>
        public static void insertCurrent(TIPO tipo, int filial = 0, string micro = "")
        {
            filial = filial.isZero() ? Login.get.Filial.Codigo : filial;
            delByMac(tipo, filial);

            save(new Usuarios_Ativos()
            {
                Funcionario = Login.get.copyUser,
                Micro = micro.isEmpty() ? Environment.MachineName.Trim() : micro,
                MAC = macAtual,
                Data_Login = DateTime.Now,
                Tipo = tipo.toInt(),
                Filial__Codigo = filial,
            });
        }

        /// <summary>
        /// The sessions of the kind in the logged-in branch.
        /// </summary>
        public static int countItems(TIPO tipo)
        {
            var db = new Usuarios_AtivosDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Tipo) + ") AND (" + SqlFilter.equal(() => db.tbl.Filial__Codigo) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.Int, tipo.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
            };
            return db.count();
        }

        /// <summary>
        /// Refuses to go on when this machine's session of the kind in the logged-in branch was
        /// removed (another station disconnected it, or the seats were freed). BOTH accepts a
        /// session of either MibeVio kind (MIBEVIO or REDE, which Principal registers); PDV, which
        /// the windows the PDV and the Gourmet open check, the PDV's session (REDE) or the
        /// Gourmet's (GOURMET).
        /// </summary>
        public static void valCurrentLogin(TIPO tipo)
        {
            var db = new Usuarios_AtivosDAL();
            var outros = tipo.Equals(TIPO.BOTH) ? new List<int> { TIPO.REDE.toInt() } : tipo.Equals(TIPO.PDV) ? new List<int> { TIPO.REDE.toInt(), TIPO.GOURMET.toInt() } : null;
            db.where = "(" + SqlFilter.equal(() => db.tbl.MAC) + ") AND (" + SqlFilter.equal(() => db.tbl.Tipo) + (outros != null ? " OR " + SqlFilter.inForInt(() => db.tbl.Tipo, outros) : "") + ") AND (" + SqlFilter.equal(() => db.tbl.Filial__Codigo) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MAC), SqlDbType.VarChar, macAtual),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.Int, tipo.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
            };
            if (db.notExists())
                throw new ExceptionFP("Acesso inválido! Este usuário foi desconectado. Entre novamente.");
        }

        public static void delCurrentFilialLogada(TIPO tipo) => delByMac(tipo, Login.get.Filial.Codigo);

        /// <summary>
        /// Removes every session this machine has of the kind, in any branch.
        /// </summary>
        public static void dellAllByMac(TIPO tipo)
        {
            var db = new Usuarios_AtivosDAL();
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.MAC) + ") AND (" + SqlFilter.equalOnlyField(() => db.tbl.Tipo) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MAC), SqlDbType.VarChar, macAtual),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.Int, tipo.toInt()),
            };
            db.del();
        }

        private static void delByMac(TIPO tipo, int filial)
        {
            var db = new Usuarios_AtivosDAL();
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.MAC) + ") AND (" + SqlFilter.equalOnlyField(() => db.tbl.Tipo) + ") AND (" + SqlFilter.equalOnlyField(() => db.tbl.Filial__Codigo) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MAC), SqlDbType.VarChar, macAtual),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.Int, tipo.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial),
            };
            db.del();
        }

        /// <summary>
        /// Disconnects every session of the kind in the logged-in branch.
        /// </summary>
        public static void delAll(TIPO tipo)
        {
            var db = new Usuarios_AtivosDAL();
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Tipo) + ") AND (" + SqlFilter.equalOnlyField(() => db.tbl.Filial__Codigo) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.Int, tipo.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
            };
            db.del();
        }

        /// <summary>
        /// The sessions of the kinds in the logged-in branch, with their employee.
        /// </summary>
        public static List<Usuarios_Ativos> listAll(List<TIPO> tipos)
        {
            var db = new Usuarios_AtivosDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.FuncionarioDR.allFields();
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.FuncionarioDR.TABLE_ALIAS, () => db.tbl.Funcionario__Ide, () => db.tbl.FuncionarioDR.Ide, db.tbl.TABLE_ALIAS);
            db.where = "(" + SqlFilter.inForInt(() => db.tbl.Tipo, tipos.Select(i => i.toInt()).ToList()) + ") AND (" + SqlFilter.equal(() => db.tbl.Filial__Codigo) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
            };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Data_Login);
            return db.listJoinOrderBy();
        }

        public static bool valExisteByFuncionario(Guid funcionario)
        {
            var db = new Usuarios_AtivosDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Funcionario__Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Funcionario__Ide), SqlDbType.UniqueIdentifier, funcionario) };
            return db.exists();
        }

        /// <summary>
        /// Moves every session from the old employee Ide to the new one.
        /// </summary>
        public static void updateForeignKeysFuncionario(Guid ideAntigo, Guid ideNovo)
        {
            var db = new Usuarios_AtivosDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Funcionario__Ide) ?? "";
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Funcionario__Ide, "old") + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(() => db.tbl.Funcionario__Ide, SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(() => db.tbl.Funcionario__Ide, "old", SqlDbType.UniqueIdentifier, ideAntigo),
            };
            db.updateField();
        }
    }
}
