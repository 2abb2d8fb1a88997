/*
 * Adds the SincronizadoCresceVendas INT to Movimento, the CresceVendasEmail and CresceVendasToken
 * VARCHAR(100) columns to Filial, and amount columns to Movimento and Movimento_Produto. Five
 * independent commands run in sequence, each with a log entry, a display refresh and an IF NOT
 * EXISTS guard, so the step can be repeated and adds only what is missing.
 */
using BLL;

using System;

namespace UpdateAutomatic {
    public partial class Update {

        public static void upVersion644() {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SincronizadoCresceVendas na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // The column is an INT rather than a BIT, so it can hold values other than 0 and 1;
            // every existing Movimento row starts at 0.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'SincronizadoCresceVendas')
                        BEGIN
                            ALTER TABLE Movimento ADD SincronizadoCresceVendas INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CresceVendasEmail na tabela Filial");
            UpdateAutomaticUI.updateLog();
            // Both Filial text columns are capped at 100 characters and start with the column
            // default on existing rows.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'CresceVendasEmail')
                        BEGIN
                            ALTER TABLE Filial ADD CresceVendasEmail VARCHAR(100) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CresceVendasToken na tabela Filial");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'CresceVendasToken')
                        BEGIN
                            ALTER TABLE Filial ADD CresceVendasToken VARCHAR(100) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de TotalDescontoValeComprasCresceVendas na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // TotalDescontoValeComprasCresceVendas on Movimento and
            // DescontoValeComprasCresceVendas on Movimento_Produto share DECIMAL(18,2), so an
            // amount such as 4.999 is stored as 5.00 in either column.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'TotalDescontoValeComprasCresceVendas')
                        BEGIN
                            ALTER TABLE Movimento ADD TotalDescontoValeComprasCresceVendas DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de DescontoValeComprasCresceVendas na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // This column is added after the Movimento total, although neither command depends on
            // the other.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'DescontoValeComprasCresceVendas')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD DescontoValeComprasCresceVendas DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
    }
}
