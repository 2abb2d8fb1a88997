/*
 * Adds SenhaTef to Filial as a VARCHAR(100) NOT NULL column after logging the step.
 */
using BLL;

using System;

namespace UpdateAutomatic {
    public partial class Update {

        public static void upVersion640() {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo de SenhaTef na tabela Filial");
            UpdateAutomaticUI.updateLog();
            // The IF NOT EXISTS guard on INFORMATION_SCHEMA.COLUMNS means the ADD takes effect
            // only once; existing Filial rows get the column default.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Filial' 
                            AND COLUMN_NAME = 'SenhaTef')
                        BEGIN
                            ALTER TABLE Filial ADD SenhaTef VARCHAR(100) NOT NULL DEFAULT('')
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
    }
}
