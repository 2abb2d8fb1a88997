/*
 * Adds two BIT flag columns, Efetivado_Estoque_Bridge and Desefetivado_Estoque_Bridge, to
 * Movimento, each behind its own existence check, then logs completion and records the step
 * version.
 */
using System;
using BLL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion95()
        {
            String sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campos de estoque no Movimento para o Bridge");
            UpdateAutomaticUI.updateLog();
            // Each column has a separate guard and batch, so if one already exists only the other
            // is added; existing rows get 0 through the default.
            sql =   @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento' 
                            AND COLUMN_NAME = 'Efetivado_Estoque_Bridge')
                        BEGIN
                            ALTER TABLE Movimento ADD Efetivado_Estoque_Bridge BIT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            sql =   @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento' 
                            AND COLUMN_NAME = 'Desefetivado_Estoque_Bridge')
                        BEGIN
                            ALTER TABLE Movimento ADD Desefetivado_Estoque_Bridge BIT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            // The version is recorded only after both ALTER batches have been sent.
            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }
    }
}
