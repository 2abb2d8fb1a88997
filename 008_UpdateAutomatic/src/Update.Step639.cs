/*
 * Changes Quantidade and QuantidadeExpedida in ExpedicaoProduto to DECIMAL(18,5) NOT NULL. Each
 * column goes through its own logged, IF EXISTS guarded ALTER COLUMN, which is repeated on every
 * run.
 */
using BLL;

using System;

namespace UpdateAutomatic {
    public partial class Update {

        public static void upVersion639() {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Alterando quantidade de casas decimais do campo Quantidade na tabela ExpedicaoProduto");
            UpdateAutomaticUI.updateLog();
            // With 5 of the 18 digits after the point, a quantity of 7.25 is stored as 7.25000. A
            // NULL, or a value needing more than 13 integer digits, makes the conversion fail, and
            // the ALTER is not applied.
            query = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ExpedicaoProduto' AND COLUMN_NAME = 'Quantidade')
                        BEGIN
                            ALTER TABLE ExpedicaoProduto ALTER COLUMN Quantidade DECIMAL(18,5) NOT NULL;
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Alterando quantidade de casas decimais do campo QuantidadeExpedida na tabela ExpedicaoProduto");
            UpdateAutomaticUI.updateLog();
            query = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ExpedicaoProduto' AND COLUMN_NAME = 'QuantidadeExpedida')
                        BEGIN
                            ALTER TABLE ExpedicaoProduto ALTER COLUMN QuantidadeExpedida DECIMAL(18,5) NOT NULL;
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
    }
}
