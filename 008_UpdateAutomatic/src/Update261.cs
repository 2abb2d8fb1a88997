/*
 * Adds the INT column Finalidade to Movimento_Financeiro behind an INFORMATION_SCHEMA existence
 * check, so a repeated run changes nothing.
 */
using Newtonsoft.Json;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion261()
        {
            string cmd = string.Empty;
            UpdateAutomaticUI.logHistory.Add($"          > Adicionando coluna Finalidade na tabela Movimento Financeiro");
            UpdateAutomaticUI.updateLog();

            // Unlike most added columns, this default is 1, so every existing movement row gets
            // Finalidade = 1.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Financeiro'
                            AND COLUMN_NAME = 'Finalidade')
                        BEGIN
                            ALTER TABLE Movimento_Financeiro ADD Finalidade INT NOT NULL DEFAULT 1
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);
        }
    }
}
