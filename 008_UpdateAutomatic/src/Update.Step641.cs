/*
 * Changes Financeiro_Caixa.Descricao to VARCHAR(MAX), adds a VARCHAR(MAX) Observacao column to
 * Financeiro_Caixa_Mov, and adds a VisualizaObservacao bit to Caixas. The first command uses IF
 * EXISTS and alters the column on every run, while the two additions use IF NOT EXISTS and take
 * effect once.
 */
using BLL;

using System;

namespace UpdateAutomatic {
    public partial class Update {

        public static void upVersion641() {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Atualizando o campo Descrição da tabela Financeiro_Caixa");
            UpdateAutomaticUI.updateLog();
            // ALTER COLUMN to NOT NULL fails if any Financeiro_Caixa row holds NULL in Descricao,
            // leaving the column as it was.
            query = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                    TABLE_NAME = 'Financeiro_Caixa'
                                    AND COLUMN_NAME = 'Descricao')
                                BEGIN
                                    ALTER TABLE Financeiro_Caixa ALTER COLUMN Descricao VARCHAR(MAX) NOT NULL
                                END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Observacao na tabela Financeiro_Caixa_Mov");
            UpdateAutomaticUI.updateLog();
            // A VARCHAR(MAX) NOT NULL column needs the DEFAULT so that existing
            // Financeiro_Caixa_Mov rows receive a value as it is added.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Caixa_Mov' AND COLUMN_NAME = 'Observacao')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa_Mov ADD Observacao VARCHAR(MAX) NOT NULL DEFAULT ('');
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de VisualizaObservacao na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            // Existing Caixas rows start with VisualizaObservacao at 0.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'VisualizaObservacao')
                        BEGIN
                            ALTER TABLE Caixas ADD VisualizaObservacao BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
    }
}
