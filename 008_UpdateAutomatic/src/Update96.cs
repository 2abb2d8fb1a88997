/*
 * Drops the DespesaAcessoria column from Movimento when present and records the step version.
 */
using System;
using BLL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion96()
        {
            String sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Removendo coluna de despesas acessorias");
            UpdateAutomaticUI.updateLog();
            // This call comes before the DROP COLUMN because SQL Server refuses to drop a column
            // that a constraint such as a default still references.
            AtualizaBancoBLL.dropConstraint("Movimento", "DespesaAcessoria");
            // The existence check lets a repeat run skip the drop.
            sql =   @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Movimento' 
                        AND (COLUMN_NAME = 'DespesaAcessoria'))
                        BEGIN
                            ALTER TABLE Movimento DROP COLUMN DespesaAcessoria
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização para a versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }
    }
}
