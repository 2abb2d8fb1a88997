/*
 * Adds an INT column named Filial to ProdutoValidade, guarded so that running the step twice
 * leaves the schema unchanged.
 */
using BLL;

using System;

namespace UpdateAutomatic {
    public partial class Update {

        public static void upVersion636() {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Filial na tabela ProdutoValidade");
            UpdateAutomaticUI.updateLog();
            // Because the column is NOT NULL, existing ProdutoValidade rows get 0 through the
            // default.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ProdutoValidade' AND COLUMN_NAME = 'Filial')
                        BEGIN
                            ALTER TABLE ProdutoValidade ADD Filial INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
    }
}
