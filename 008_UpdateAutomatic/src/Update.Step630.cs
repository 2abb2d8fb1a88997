/*
 * Adds DavImpressoData to Movimento as a non-null DATETIME, skipping the ALTER when
 * INFORMATION_SCHEMA.COLUMNS already lists the column.
 */
using BLL;

using System;

namespace UpdateAutomatic {
    public partial class Update {

        public static void upVersion630() {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo DavImpressoData na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // Existing rows receive the fixed date in the DEFAULT, because a NOT NULL column can
            // only be added to a populated table when a default supplies a value.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                           WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'DavImpressoData')
                        BEGIN
                            ALTER TABLE Movimento ADD DavImpressoData DATETIME NOT NULL DEFAULT ('1900-01-01 00:00:00');
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
    }
}
