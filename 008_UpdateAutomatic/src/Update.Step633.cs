/*
 * Changes the Juros, Desconto and Multa columns of Filial to DECIMAL(18,5) NOT NULL, with one
 * logged ALTER COLUMN per field. The guards use IF EXISTS, so a missing column is skipped rather
 * than created, and an existing one is altered again on every run.
 */
using BLL;

using System;

namespace UpdateAutomatic {
    public partial class Update {

        public static void upVersion633() {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Alterando quantidade de casas decimais do campo juros na tabela Filial");
            UpdateAutomaticUI.updateLog();
            // DECIMAL(18,5) keeps 13 digits before the point, so a stored 2.5 becomes 2.50000. A
            // NULL in any row, or a value needing 14 integer digits, makes this ALTER fail.
            query = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'Juros')
                        BEGIN
                            ALTER TABLE Filial ALTER COLUMN Juros DECIMAL(18,5) NOT NULL;
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Alterando quantidade de casas decimais do campo desconto na tabela Filial");
            UpdateAutomaticUI.updateLog();
            query = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'Desconto')
                        BEGIN
                            ALTER TABLE Filial ALTER COLUMN Desconto DECIMAL(18,5) NOT NULL;
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Alterando quantidade de casas decimais do campo multa na tabela Filial");
            UpdateAutomaticUI.updateLog();
            query = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'Multa')
                        BEGIN
                            ALTER TABLE Filial ALTER COLUMN Multa DECIMAL(18,5) NOT NULL;
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
    }
}
