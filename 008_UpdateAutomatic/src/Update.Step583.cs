/*
 * Adds the SaveWeb BIT flag to BandeiraCartao in a single logged step with an existence check.
 */
using System;
using BLL;
using DAL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion583()
        {
            string nomeFuncao = String.Empty, sql = String.Empty;

            // 1.1
            nomeFuncao = "           > Adicionando o campo de SaveWeb na tabela BandeiraCartao"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // DEFAULT(0) fills current rows with 0, and the existence check lets the update run
            // again without error.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'BandeiraCartao' AND COLUMN_NAME = 'SaveWeb')
                          BEGIN 
                            ALTER TABLE BandeiraCartao ADD SaveWeb BIT NOT NULL DEFAULT(0);
                          END";
            AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
