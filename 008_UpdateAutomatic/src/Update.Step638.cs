/*
 * Adds CartaoVoucher and ContaBancaria amounts to Financeiro_Caixa, ConfereContaBancaria and
 * ConfereCartaoVoucher amounts to Financeiro_Caixa_Mov, and bit columns with those two Confere
 * names to Caixas. Six independent commands run in sequence, each preceded by a log line and a
 * refresh of the log display. Every ALTER has its own IF NOT EXISTS guard, so a run that stops
 * partway can be repeated and adds only the missing columns. The same column name has different
 * types in two tables: DECIMAL(18,2) in Financeiro_Caixa_Mov and BIT in Caixas.
 */
using BLL;

using System;

namespace UpdateAutomatic {
    public partial class Update {

        public static void upVersion638() {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CartaoVoucher na tabela Financeiro_Caixa");
            UpdateAutomaticUI.updateLog();
            // DECIMAL(18,2) keeps two decimal places, so a value such as 10.555 written later is
            // stored as 10.56; existing rows start at 0.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Caixa' AND COLUMN_NAME = 'CartaoVoucher')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa ADD CartaoVoucher DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ContaBancaria na tabela Financeiro_Caixa");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Caixa' AND COLUMN_NAME = 'ContaBancaria')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa ADD ContaBancaria DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ConfereContaBancaria na tabela Financeiro_Caixa_Mov");
            UpdateAutomaticUI.updateLog();
            // The INFORMATION_SCHEMA check filters on both table and column. That is what lets
            // ConfereContaBancaria be added here and again to Caixas below without one guard
            // skipping the other.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Caixa_Mov' AND COLUMN_NAME = 'ConfereContaBancaria')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa_Mov ADD ConfereContaBancaria DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ConfereCartaoVoucher na tabela Financeiro_Caixa_Mov");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Caixa_Mov' AND COLUMN_NAME = 'ConfereCartaoVoucher')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa_Mov ADD ConfereCartaoVoucher DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ConfereCartaoVoucher na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            // BIT NOT NULL DEFAULT(0) gives each existing Caixas row the value 0 for this flag;
            // ConfereContaBancaria below is added the same way.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'ConfereCartaoVoucher')
                        BEGIN
                            ALTER TABLE Caixas ADD ConfereCartaoVoucher BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ConfereContaBancaria na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'ConfereContaBancaria')
                        BEGIN
                            ALTER TABLE Caixas ADD ConfereContaBancaria BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
    }
}
