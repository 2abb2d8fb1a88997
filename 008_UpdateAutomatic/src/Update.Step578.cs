/*
 * Adds two columns to Servidor_Email, DataAlteracao and the SaveWeb flag, each in its own logged
 * step with its own existence check.
 */
using System;
using BLL;
using DAL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion578()
        {
            string nomeFuncao = String.Empty, sql = String.Empty;

            // 1.1
            nomeFuncao = "          > Adicionando o campo de DataAlteracao na tabela Servidor_Email"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // With NOT NULL and a fixed literal default, every existing row gets that same date;
            // SQL Server converts the string to DateTime.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Servidor_Email' AND COLUMN_NAME = 'DataAlteracao')
                        BEGIN
                            ALTER TABLE Servidor_Email ADD DataAlteracao DateTime NOT NULL DEFAULT ('1900-01-01 00:00:00');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
            // 1.2
            nomeFuncao = "          > Adicionando o campo de SaveWeb na tabela Servidor_Email"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // SaveWeb is checked separately from DataAlteracao, so a rerun adds only whichever
            // column is still missing.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Servidor_Email' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Servidor_Email ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
