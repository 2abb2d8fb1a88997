/*
 * Adds CsllPerc and IrrfPerc as DECIMAL(18,4) to both ClasseImpostoOperacao and Movimento_Produto,
 * and adds CsllValor and IrrfValor as DECIMAL(18,2) to Movimento_Produto only. Six commands run in
 * order, each logged and refreshed on screen before it is sent through
 * AtualizaBancoBLL.runCommandDB. Every ALTER has its own IF NOT EXISTS guard keyed on table and
 * column, so the same column name can be added to two tables and a repeated run changes nothing.
 */
using BLL;

using System;

namespace UpdateAutomatic {
    public partial class Update {

        public static void upVersion643() {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo CsllPerc na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            // DECIMAL(18,4) keeps four decimal places, so a value of 1.23456 written later is
            // stored as 1.2346; existing rows start at 0.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'ClasseImpostoOperacao'
                            AND COLUMN_NAME = 'CsllPerc')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD CsllPerc DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo CsllPerc na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // This column has the same DECIMAL(18,4) type as the ClasseImpostoOperacao column of
            // the same name, so moving a value between the two loses no precision.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'CsllPerc')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD CsllPerc DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo CsllValor na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // The Valor columns use two decimal places rather than four, so 10.555 is stored as
            // 10.56.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'CsllValor')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD CsllValor DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo IrrfPerc na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            // IrrfPerc follows the same pattern as CsllPerc: ClasseImpostoOperacao first, then
            // Movimento_Produto, each added only if missing.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'ClasseImpostoOperacao'
                            AND COLUMN_NAME = 'IrrfPerc')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD IrrfPerc DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo IrrfPerc na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'IrrfPerc')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD IrrfPerc DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo IrrfValor na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // IrrfValor mirrors CsllValor at DECIMAL(18,2), and existing Movimento_Produto rows
            // get 0.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'IrrfValor')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD IrrfValor DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
    }
}
