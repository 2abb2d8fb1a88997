/*
 * Adds the same MovimentoGeradoPorRecebimento__Ide UNIQUEIDENTIFIER column to Financeiro_Conta and
 * then to Movimento_Financeiro. Each of the two steps appends a log message, refreshes the log
 * view and runs its own checked batch. Because of this, one table may already have the column
 * while the other is still altered.
 */
using BLL;
using DAL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion572()
        {
            string nomeFuncao = string.Empty, sql = string.Empty;

            //572.1
            nomeFuncao = "          > Adicionando o campo de MovimentoGeradoPorRecebimento__Ide na tabela Financeiro_Conta"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // The column is NOT NULL, so existing Financeiro_Conta rows take the DEFAULT
            // expression when it is added.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Conta' AND COLUMN_NAME = 'MovimentoGeradoPorRecebimento__Ide')
                        BEGIN
                            ALTER TABLE Financeiro_Conta ADD MovimentoGeradoPorRecebimento__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT (CAST(0x0 AS UNIQUEIDENTIFIER));
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
            //572.2
            nomeFuncao = "          > Adicionando o campo de MovimentoGeradoPorRecebimento__Ide na tabela Movimento_Financeiro"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // This check looks only at Movimento_Financeiro, so it does not depend on whether
            // 572.1 added anything.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Financeiro' AND COLUMN_NAME = 'MovimentoGeradoPorRecebimento__Ide')
                        BEGIN
                            ALTER TABLE Movimento_Financeiro ADD MovimentoGeradoPorRecebimento__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT (CAST(0x0 AS UNIQUEIDENTIFIER));
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
