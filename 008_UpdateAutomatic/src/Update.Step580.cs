/*
 * Adds the SaveWeb BIT flag to Marca in one logged step with an existence check.
 */
using System;
using BLL;
using DAL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion580()
        {
            string nomeFuncao = String.Empty, sql = String.Empty;

            // 1.1
            nomeFuncao = "          > Adicionando o campo de SaveWeb na tabela Marca"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // Existing Marca rows take the default 0. Once the column exists, the IF NOT EXISTS
            // check skips the ALTER.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Marca' AND COLUMN_NAME = 'SaveWeb')
                         BEGIN
                            ALTER TABLE Marca ADD SaveWeb BIT NOT NULL DEFAULT(0);
                         END";
            AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
