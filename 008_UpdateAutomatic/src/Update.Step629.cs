/*
 * Adds the SaveWeb bit column to AreaEntrega, guarded by a lookup in INFORMATION_SCHEMA.COLUMNS so
 * that running the step again does nothing once the column exists.
 */
using BLL;

using System;

namespace UpdateAutomatic {
    public partial class Update {

        public static void upVersion629() {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela AreaEntrega");
            UpdateAutomaticUI.updateLog();
            // NOT NULL with DEFAULT(0) lets SQL Server fill every existing AreaEntrega row with 0
            // as the column is added.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'AreaEntrega' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE AreaEntrega ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
    }
}
