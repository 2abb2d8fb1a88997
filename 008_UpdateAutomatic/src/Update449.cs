/*
 * Adds four NOT NULL columns: a UNIQUEIDENTIFIER MotivoDescontoAcrescimo__Ide to both Movimento
 * and Movimento_Produto, and two VARCHAR(30) columns, MotivoDescontoAcrescimo and
 * MotivoCancelamento, to Movimento_Produto. Each step logs a message through UpdateAutomaticUI and
 * refreshes the log. It then runs one command that adds the column only when
 * INFORMATION_SCHEMA.COLUMNS lacks it, so a re-run skips the steps already done.
 */
using System;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion449()
        {
            String sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add(
                "          > Adicionando campo MotivoDescontoAcrescimo__Ide na tabela de Movimento");
            UpdateAutomaticUI.updateLog();
            // NOT NULL together with a DEFAULT is what lets SQL Server add this column to a
            // Movimento table that already holds rows; each existing row takes the default GUID
            // literal.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'MotivoDescontoAcrescimo__Ide')
                        BEGIN
                            ALTER TABLE Movimento ADD MotivoDescontoAcrescimo__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add(
                "          > Adicionando a coluna MotivoDescontoAcrescimo na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // Both VARCHAR(30) columns default to an empty string, so existing Movimento_Produto
            // rows get a value and the NOT NULL rule holds. Values written later are limited to 30
            // characters.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'MotivoDescontoAcrescimo')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD MotivoDescontoAcrescimo VARCHAR(30) NOT NULL DEFAULT('')
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add(
                "          > Adicionando a coluna MotivoCancelamento na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'MotivoCancelamento')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD MotivoCancelamento VARCHAR(30) NOT NULL DEFAULT('')
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add(
                "          > Adicionando campo MotivoDescontoAcrescimo__Ide na tabela de Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // Movimento_Produto gets the same MotivoDescontoAcrescimo__Ide definition as
            // Movimento, so both tables share the column type and the default.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'MotivoDescontoAcrescimo__Ide')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD MotivoDescontoAcrescimo__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
