/*
 * Validates, saves and looks up customer contacts through Cli_For_ContatoDAL. Lookups by customer
 * and by name skip contacts marked Apagado, while get by Ide does not. Removing a contact only
 * flags it in the caller's in-memory list, and nothing is written to the database at that point.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The contacts (and dependants) of a customer, saved with it. A removed contact is kept marked
    /// deleted.
    /// </summary>
    public class Cli_For_ContatoBLL
    {
        public static void isValid(Cli_For_Contato obj)
        {
            if (obj.Nome.isEmpty()) throw new ExceptionFP("Nome do contato é obrigatório.");
        }

        public static bool valNotExists(Cli_For_Contato obj)
        {
            var db = new Cli_For_ContatoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.notExists();
        }

        public static void save(Cli_For_Contato obj)
        {
            var db = new Cli_For_ContatoDAL();
            // The Ide is generated before validation and the existence check, so a new contact is
            // inserted. A known Ide is updated, Apagado rows included.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);
            // Under the sync bridge, the incoming Data_Alteracao is kept.
            if (!Login.get.IsSyncBridge) obj.Data_Alteracao = DateTime.Now;

            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        public static List<Cli_For_Contato> listByCliFor(Guid cliFor)
        {
            var db = new Cli_For_ContatoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Cli_For__Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, cliFor),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.list();
        }

        public static Cli_For_Contato get(Guid ide)
        {
            var db = new Cli_For_ContatoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide) };
            return db.get();
        }

        /// <summary>
        /// The customer's contact of that name, or a new contact of the customer with it.
        /// </summary>
        public static Cli_For_Contato getByNome(Guid cliFor, string nome)
        {
            var db = new Cli_For_ContatoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Cli_For__Ide) + ") AND (" + SqlFilter.equal(() => db.tbl.Nome) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, cliFor),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, nome ?? string.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            var contato = db.get();
            // An empty Ide on the result means no row matched. The contact is then filled with the
            // customer and name but is not saved, and keeps its empty Ide until save generates
            // one.
            if (contato.Ide.isEmpty())
            {
                contato.Cli_For__Ide = cliFor;
                contato.Nome = nome;
            }
            return contato;
        }

        /// <summary>
        /// Marks the contact of the list deleted (it goes with the customer's next save).
        /// </summary>
        public static void delAndValidar(List<Cli_For_Contato> contatos, Guid ide)
        {
            // The contact is matched in memory by Ide. An empty ide matches the first contact in
            // the list that has no Ide yet. A contact not in the list raises the selection
            // message.
            var contato = contatos.FirstOrDefault(i => i.Ide.Equals(ide));
            if (contato == null)
                throw new ExceptionFP("Selecione um contato.");

            contato.Status = Registro.Status.Apagado.toInt();
        }
    }
}
