/*
 * Adds two bit flags to EtiquetaReport and a uniqueidentifier column to Operacao. Each column has
 * its own guarded ALTER and log entry, so a rerun after a partial run adds only the columns still
 * missing.
 */
using BLL;

using System;

namespace UpdateAutomatic {
    public partial class Update {

        public static void upVersion635() {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CarregarFotos na tabela EtiquetaReport");
            UpdateAutomaticUI.updateLog();
            // DEFAULT(0) starts both EtiquetaReport flags at 0 on existing rows;
            // CarregarFotosDoProduto below follows the same pattern.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'EtiquetaReport' AND COLUMN_NAME = 'CarregarFotos')
                        BEGIN
                            ALTER TABLE EtiquetaReport ADD CarregarFotos BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CarregarFotosDoProduto na tabela EtiquetaReport");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'EtiquetaReport' AND COLUMN_NAME = 'CarregarFotosDoProduto')
                        BEGIN
                            ALTER TABLE EtiquetaReport ADD CarregarFotosDoProduto BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de LayoutDav__Ide na tabela Operacao");
            UpdateAutomaticUI.updateLog();
            // The default is written as a CAST to UNIQUEIDENTIFIER because a NOT NULL column needs
            // a value for rows already present; every current Operacao row gets that same value.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Operacao' AND COLUMN_NAME = 'LayoutDav__Ide')
                        BEGIN
                            ALTER TABLE Operacao ADD LayoutDav__Ide UniqueIdentifier NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);;
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
    }
}
