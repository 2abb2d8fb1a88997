/*
 * Adds PisPorFora and CofinsPorFora to ProdutoPreco. Each column is guarded by an
 * INFORMATION_SCHEMA.COLUMNS check, so a rerun skips a column that already exists, and each step
 * is logged before its SQL runs.
 */
using BLL;
using System.Windows;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion669()
        {
            string sqlupdate = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de PisPorFora na tabela ProdutoPreco");
            UpdateAutomaticUI.updateLog();
            // DECIMAL(18,4) holds up to 14 digits before the point and 4 after. DEFAULT(0) fills
            // existing rows with 0, which NOT NULL requires when adding to a populated table.
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ProdutoPreco' AND COLUMN_NAME = 'PisPorFora')
                        BEGIN
                            ALTER TABLE ProdutoPreco ADD PisPorFora DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CofinsPorFora na tabela ProdutoPreco");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ProdutoPreco' AND COLUMN_NAME = 'CofinsPorFora')
                        BEGIN
                            ALTER TABLE ProdutoPreco ADD CofinsPorFora DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);
        }
    }
}
