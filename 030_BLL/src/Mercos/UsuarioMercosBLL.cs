/*
 * Matches each staff member that has a Mercos user name against the user list fetched from Mercos,
 * and stores the matched user's id in that staff record. This is one step of the Mercos sync: it
 * advances MercosBLL.step and logs success only when nothing throws, and otherwise records the
 * failure in both logHistory and errorHistory. In either case it reports progress and switches the
 * connection back to local.
 */
using ApiMercos.Providers;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Extensions;

namespace BLL.Mercos
{
    /// <summary>
    /// Links the staff to the Mercos users: a staff member whose Mercos user (UserMercos) is the
    /// e-mail of a Mercos user gets that user's id, by which the orders' creator is found.
    /// </summary>
    public class UsuarioMercosBLL
    {
        public static void downUsuarios(BackgroundWorker workerMercos)
        {
            try
            {
                var usuarios = new UsuarioProvider().listUsuarios();
                foreach (var funcionario in FuncionarioBLL.listAll().Where(i => i.UserMercos.isNotEmpty()))
                {
                    // Both sides are trimmed and compared ignoring case, and a Mercos user without
                    // an e-mail is compared as an empty string; when several users match, the
                    // first in the list wins.
                    var usuario = usuarios.FirstOrDefault(i => funcionario.UserMercos.Trim().Equals((i.email ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase));
                    // The row is written only when the stored id differs, so links that are
                    // already correct cause no update.
                    if (usuario != null && !funcionario.IdMercos.Equals(usuario.id))
                        updateIdMercos(funcionario.Ide, usuario.id);
                }

                MercosBLL.step += 1;
                MercosBLL.logHistory += $"{MercosBLL.step}>------ Tabela USUÁRIO sincronizada com sucesso!{Environment.NewLine}";
            }
            catch (Exception ex)
            {
                // An exception anywhere stops the remaining staff from being processed, and the
                // step counter is left unchanged.
                MercosBLL.logHistory += $"{MercosBLL.step}>------ Erro: Falha nos usuários - {ex.getExceptionMessage()} {Environment.NewLine}";
                MercosBLL.errorHistory = $"{MercosBLL.errorHistory}Erro: Falha nos usuários - {ex.getExceptionMessage()} {Environment.NewLine}";
            }
            finally
            {
                // Runs on success and failure alike: progress is reported through
                // MercosBLL.worker, and the connection returns to local.
                MercosBLL.worker.ReportProgress(10);
                Connection.Instance.changeToLocal();
            }
        }

        private static void updateIdMercos(Guid funcionarioIde, int idMercos)
        {
            var db = new FuncionarioDAL();
            // Only the IdMercos column is updated, and only on the staff row whose Ide matches.
            // Each parameter takes its name from SqlFilter.get on the same column used for the
            // field and where clauses.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.IdMercos);
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdMercos), SqlDbType.Int, idMercos),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, funcionarioIde)
            };
            db.updateField();
        }
    }
}
