/*
 * Adds two DECIMAL(18,2) columns, ValorAproximadoTributosEstadual and
 * ValorAproximadoTributosMunicipal, first to Movimento_Produto and then to Movimento, all NOT NULL
 * with default 0. Each of the four steps appends a message to UpdateAutomaticUI.logHistory, calls
 * updateLog, and then sends one guarded command through BLL.AtualizaBancoBLL.runCommandDB. The
 * steps do not depend on one another, so their order only sets the order of the log lines.
 */
using System;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion448()
        {
            String sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add(
                "          > Adicionando a coluna ValorAproximadoTributosEstadual na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // IF NOT EXISTS against INFORMATION_SCHEMA.COLUMNS makes a second run skip the ALTER
            // instead of failing on a column that is already there.
            sql = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'ValorAproximadoTributosEstadual')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD ValorAproximadoTributosEstadual DECIMAL(18,2) NOT NULL DEFAULT (0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add(
                "          > Adicionando a coluna ValorAproximadoTributosMunicipal na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'ValorAproximadoTributosMunicipal')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD ValorAproximadoTributosMunicipal DECIMAL(18,2) NOT NULL DEFAULT (0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            /*******************************************************************/

            UpdateAutomaticUI.logHistory.Add(
                "          > Adicionando a coluna ValorAproximadoTributosEstadual na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // The same pair of columns is added to Movimento. NOT NULL with DEFAULT (0) lets the
            // ALTER succeed on a table that already has rows, and all of those rows receive 0.
            sql = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'ValorAproximadoTributosEstadual')
                        BEGIN
                            ALTER TABLE Movimento ADD ValorAproximadoTributosEstadual DECIMAL(18,2) NOT NULL DEFAULT (0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add(
                "          > Adicionando a coluna ValorAproximadoTributosMunicipal na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'ValorAproximadoTributosMunicipal')
                        BEGIN
                            ALTER TABLE Movimento ADD ValorAproximadoTributosMunicipal DECIMAL(18,2) NOT NULL DEFAULT (0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
