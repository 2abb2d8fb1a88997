/*
 * Adds the Inativo bit column to Mesa, writing a log entry and refreshing the log display before
 * the guarded command runs.
 */
using System;

using BLL;

namespace UpdateAutomatic {
    public partial class Update {

        public static void upVersion631() {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Inativo na tabela Mesa");
            UpdateAutomaticUI.updateLog();
            // The existence check makes the step repeatable, and DEFAULT(0) gives each existing
            // Mesa row the value 0.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Mesa' AND COLUMN_NAME = 'Inativo')
                        BEGIN
                            ALTER TABLE Mesa ADD Inativo BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
    }
}
