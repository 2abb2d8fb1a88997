/*
 * Sends local Classe records changed within MercosBLL.DateRangeToSync to Mercos. upClasse runs
 * syncClasseMercos and records the outcome in MercosBLL's shared step, logHistory and errorHistory
 * instead of rethrowing, then reports progress and switches the connection back to local. A class
 * with no IdMercos yet is inserted and the id Mercos returns is stored; otherwise it is updated. A
 * 502 from the server is retried after a one-minute wait.
 */
using ApiMercos.Providers;
using ApiMercos.Requests;
using ApiMercos.Responses;
using Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Mercos
{
    public class ClasseMercosBLL
    {
        public static void upClasse(BackgroundWorker workerMercos)
        {
            try
            {
                syncClasseMercos();

                MercosBLL.step++;

                MercosBLL.logHistory += $"{MercosBLL.step}>------ Tabela CLASSE sincronizada com sucesso!{Environment.NewLine}";
            }
            catch (Exception ex)
            {
                // A failure ends the whole step, so classes after the failing one are not sent and
                // step is not incremented.
                MercosBLL.logHistory += $"{MercosBLL.step}>------ Erro: Falha em uma classe - {ex.getExceptionMessage()} {Environment.NewLine}";

                MercosBLL.errorHistory += "Erro: Falha em uma classe - " + ex.getExceptionMessage() + " " + Environment.NewLine;
            }
            finally
            {
                // Runs on both success and failure, and progress is reported through
                // MercosBLL.worker.
                MercosBLL.worker.ReportProgress(10);
                Entity.Connection.Instance.changeToLocal();
            }
        }

        public static List<Classe> listClasseForMercos()
        {
            var db = new DAL.ClasseDAL();

            // StartDate and EndDate bind to the IN and FN parameters of this between filter.
            db.@where = DALCore.Databases.SqlRecords.SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";

            db.param = new List<System.Data.SqlClient.SqlParameter>() {

                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.DataAlteracao, "IN"),
                System.Data.SqlDbType.DateTime, MercosBLL.DateRangeToSync.StartDate),

                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.DataAlteracao, "FN"),
                System.Data.SqlDbType.DateTime, MercosBLL.DateRangeToSync.EndDate)

            };

            return db.list();
        }

        public static void syncClasseMercos()
        {
            // A null list from the DAL is treated as empty.
            List<Classe> classes = listClasseForMercos() ?? new List<Classe>();

            foreach (Classe classe in classes)
                saveClasseMercos(classe);
        }

        public static void saveClasseMercos(Classe classe, int tentativa = 1)
        {
            try
            {
                if (classe.IdMercos.isZero())
                    insertClasseMercos(classe);
                else
                    updateClasseMercos(classe);
            }
            catch (Exception ex)
            {
                // Only this exact 502 message is retried, after 60 seconds. Since tentativa 1
                // through 10 pass the check, a class gets up to eleven attempts; any other error,
                // or the eleventh failure, is wrapped in ExceptionFP with the class Ide.
                if (ex.getExceptionMessage().Equals("502 - Não foi possível acessar o servidor do Mercos!") && tentativa <= 10)
                {
                    Thread.Sleep(60000);

                    saveClasseMercos(classe, ++tentativa);
                }
                else
                    throw new ExceptionFP($"Classe: {classe.Ide} - error: {ex.getCompleteExceptionMessage()}");
            }
        }

        private static void insertClasseMercos(Classe classe)
        {
            var provider = new ClasseProvider();

            ClasseResponse classeMercos = provider.insertClasse(new ClasseRequest().createClasseRequest(classe));

            if (classeMercos.IdMercos.isNotEmpty())
            {
                // Storing the returned id locally makes later syncs of this class take the update
                // path instead of inserting it again.
                classe.IdMercos = classeMercos.IdMercos.toInt();

                updateIdMercosClasse(classe);
            }
            else
                throw new ExceptionFP("A integração não está retornando com o valor do Id Mercos, por favor entrar em contato com o suporte."); 
        }

        private static void updateClasseMercos(Classe classe)
        {
            var provider = new ClasseProvider();

            provider.putClasse(new ClasseRequest().createClasseRequest(classe));
        }

        public static void updateIdMercosClasse(Classe classe)
        {
            var db = new DAL.ClasseDAL();

            // Only the IdMercos column is written, on the row whose Ide matches.
            db.field = DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField(() => db.tbl.IdMercos) ?? "";

            db.where = DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param = new List<System.Data.SqlClient.SqlParameter>() {

                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.IdMercos),
                System.Data.SqlDbType.VarChar, classe.IdMercos),

                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Ide),
                System.Data.SqlDbType.UniqueIdentifier, classe.Ide),

            };

            db.updateField();
        }
    }
}
