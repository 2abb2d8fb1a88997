/*
 * Adds Setor__Ide to Funcionario as a non-null uniqueidentifier column, applied once thanks to the
 * INFORMATION_SCHEMA.COLUMNS check.
 */
using BLL;

using System;

namespace UpdateAutomatic {
    public partial class Update {

        public static void upVersion642() {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Setor__Ide na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            // The CAST in the DEFAULT supplies a single uniqueidentifier value that every existing
            // Funcionario row receives.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'Setor__Ide')
                        BEGIN
                            ALTER TABLE Funcionario ADD Setor__Ide UniqueIdentifier NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
    }
}
