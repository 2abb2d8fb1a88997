/*
 * Adds cost columns to ProdutoComposicao, ProdutoInsumo and ProducaoProduto, then seeds the new
 * CustoPercentual columns from Qtde. Every change is a separate command, each preceded by its own
 * log entry and a refresh of the log display. Order matters here: each UPDATE comes after the ADD
 * of the column it writes and is sent as its own command, so the column already exists when the
 * UPDATE runs.
 */
using BLL;

using System;

namespace UpdateAutomatic {
    public partial class Update {

        public static void upVersion632() {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CustoEstimado na tabela ProdutoComposicao");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ProdutoComposicao' AND COLUMN_NAME = 'CustoEstimado')
                        BEGIN
                            ALTER TABLE ProdutoComposicao ADD CustoEstimado DECIMAL(18,5) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CustoPercentual na tabela ProdutoInsumo");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ProdutoInsumo' AND COLUMN_NAME = 'CustoPercentual')
                        BEGIN
                            ALTER TABLE ProdutoInsumo ADD CustoPercentual DECIMAL(18,5) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Atualizando valores do campo de CustoPercentual na tabela ProdutoInsumo");
            UpdateAutomaticUI.updateLog();
            // Only rows still holding the default 0 are touched, so a second run leaves values
            // that were later changed alone. For example, a row with Tipo 2, Qtde 3.5 and Status 1
            // gets CustoPercentual 3.50000, while a Tipo 1 row or a row with Status -1 stays at 0.
            // The IF EXISTS guard skips the UPDATE when the column is absent.
            query = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ProdutoInsumo' AND COLUMN_NAME = 'CustoPercentual')
                        BEGIN
                            UPDATE ProdutoInsumo SET CustoPercentual = Qtde, DataAlteracao = GETDATE() WHERE Tipo IN (2, 3) AND CustoPercentual = 0 AND Status != -1;
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CustoPercentual na tabela ProducaoProduto");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ProducaoProduto' AND COLUMN_NAME = 'CustoPercentual')
                        BEGIN
                            ALTER TABLE ProducaoProduto ADD CustoPercentual DECIMAL(18,5) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Atualizando valores do campo de CustoPercentual na tabela ProducaoProduto");
            UpdateAutomaticUI.updateLog();
            // This is the same seeding as for ProdutoInsumo but with no Tipo filter. Every
            // ProducaoProduto row whose Status is not -1 and whose CustoPercentual is 0 takes its
            // Qtde and gets a new DataAlteracao.
            query = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ProducaoProduto' AND COLUMN_NAME = 'CustoPercentual')
                        BEGIN
                            UPDATE ProducaoProduto SET CustoPercentual = Qtde, DataAlteracao = GETDATE() WHERE CustoPercentual = 0 AND Status != -1;
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
    }
}
