/*
 * Adds IdIntegracao to PlanoConta1 as a VARCHAR(100) NOT NULL column unless
 * INFORMATION_SCHEMA.COLUMNS already lists it.
 */
using BLL;

using System;

namespace UpdateAutomatic {
    public partial class Update {

        public static void upVersion634() {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo de IdIntegracao na tabela PlanoConta1");
            UpdateAutomaticUI.updateLog();
            // Matching on table and column name lets the step run again without error; existing
            // PlanoConta1 rows take the column default.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'PlanoConta1' 
                            AND COLUMN_NAME = 'IdIntegracao')
                        BEGIN
                            ALTER TABLE PlanoConta1 ADD IdIntegracao VARCHAR(100) NOT NULL DEFAULT('')
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
    }
}
