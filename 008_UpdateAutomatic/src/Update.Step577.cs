/*
 * Adds the SaveWeb BIT flag to Permissao and to Permissao_Grupo. Each table is handled by its own
 * logged step, which runs one checked batch through AtualizaBancoBLL.runCommandDB.
 */
using System;
using BLL;
using DAL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion577()
        {
            string nomeFuncao = String.Empty, sql = String.Empty;

            // 1.1
            nomeFuncao = "          > Adicionando o campo de SaveWeb na tabela Permissao"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // Because of the NOT NULL default, existing Permissao rows start with SaveWeb = 0.
            // Once the column exists, the check turns this step into a no-op.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Permissao' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Permissao ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
            // 1.2
            nomeFuncao = "          > Adicionando o campo de SaveWeb na tabela Permissao_Grupo"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // Permissao_Grupo gets the same column and default, with its own existence check.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Permissao_Grupo' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Permissao_Grupo ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
