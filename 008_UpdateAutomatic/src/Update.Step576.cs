/*
 * Adds a SaveWeb BIT flag to ProdutoComposicao and to ProdutoInsumo in two logged steps. Each step
 * has its own INFORMATION_SCHEMA check, so a rerun skips whichever table already has the column.
 */
using System;
using BLL;
using DAL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion576()
        {
            string nomeFuncao = String.Empty, sql = String.Empty;

            // 1.1
            nomeFuncao = "          > Adicionando o campo de SaveWeb na tabela ProdutoComposicao"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // DEFAULT(0) sets the flag to 0 on every existing ProdutoComposicao row when the
            // column is created.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ProdutoComposicao' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE ProdutoComposicao ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
            // 1.2
            nomeFuncao = "          > Adicionando o campo de SaveWeb na tabela ProdutoInsumo"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // The same column definition is added to ProdutoInsumo, with the check made against
            // that table only.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ProdutoInsumo' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE ProdutoInsumo ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
