/*
 * Adds a Qtde_Pessoas INT column to Movimento_Mesa if it is missing, then logs completion and
 * records the step version.
 */
using System;
using System.Data.SqlClient;
using BLL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion98()
        {
            String sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de quantidade de pessoas na tabela Movimento Mesa");
            UpdateAutomaticUI.updateLog();
            // Being NOT NULL with a default, the new column gives every existing row 0, and the
            // check makes a repeat run leave the table as it is.
            sql =   @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento_Mesa' 
                            AND COLUMN_NAME = 'Qtde_Pessoas')
                        BEGIN
                            ALTER TABLE Movimento_Mesa ADD Qtde_Pessoas INT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização para a versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }
    }
}
