/*
 * Adds Suframa to Cli_For as a VARCHAR(20) NOT NULL column, skipped when the column is already
 * present.
 */
using BLL;

using System;

namespace UpdateAutomatic {
    public partial class Update {

        public static void upVersion637() {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Suframa na tabela Cli_For");
            UpdateAutomaticUI.updateLog();
            // The 20-character length limits what later writes can store in this column; existing
            // Cli_For rows are filled by the DEFAULT.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'Suframa')
                        BEGIN
                            ALTER TABLE Cli_For ADD Suframa VARCHAR(20) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
    }
}
