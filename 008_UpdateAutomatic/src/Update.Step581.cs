/*
 * Adds an ImpressoData DATETIME column to Movimento_NFe after logging the step.
 */
using System;
using BLL;
using DAL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion581()
        {
            string nomeFuncao = String.Empty, sql = String.Empty;

            // 1.1
            nomeFuncao = "          > Adicionando o campo de ImpressoData na tabela Movimento_NFe"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // A NOT NULL column needs a default so the ALTER can fill rows already in the table.
            // Each existing row gets the same fixed date, and reruns skip the block.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_NFe' AND COLUMN_NAME = 'ImpressoData')
                         BEGIN
                            ALTER TABLE Movimento_NFe ADD ImpressoData DATETIME NOT NULL DEFAULT ('1900-01-01 00:00:00');
                         END";
            AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
