/*
 * Adds a Data_Alteracao DATETIME column to Fabricacao and to Formas_Pagamento, each behind its own
 * check, then logs and records the step version.
 */
using System;
using System.Data.SqlClient;
using BLL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion97()
        {
            String sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo de Data Alteração na tabela Fabricação");
            UpdateAutomaticUI.updateLog();
            // The check matches either of two table names and either of two column spellings; if
            // any such column already exists, the ALTER on Fabricacao is skipped. Existing rows
            // receive the column default because it is NOT NULL.
            sql =   @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            (TABLE_NAME = 'Fabricacao' OR TABLE_NAME = 'Producao')
                            AND (COLUMN_NAME = 'Data_Alteracao' OR COLUMN_NAME = 'DataAlteracao'))
                        BEGIN
                            ALTER TABLE Fabricacao ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo de Data Alteração na tabela Forma Pagamento");
            UpdateAutomaticUI.updateLog();
            // Same pattern: a match on Formas_Pagamento or FormaPagamento with either spelling
            // skips this ALTER.
            sql =   @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            (TABLE_NAME = 'Formas_Pagamento'  OR TABLE_NAME = 'FormaPagamento')
                            AND (COLUMN_NAME = 'Data_Alteracao' OR COLUMN_NAME = 'DataAlteracao'))
                        BEGIN
                            ALTER TABLE Formas_Pagamento ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }
    }
}
