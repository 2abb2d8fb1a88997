/*
 * Adds the integer Vias column to LayoutImpressao. The step is logged first, then one batch with
 * an existence check runs through AtualizaBancoBLL.runCommandDB.
 */
using BLL;
using DAL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion571()
        {
            string nomeFuncao = string.Empty, sql = string.Empty;

            //571.1
            nomeFuncao = "          > Adicionando o campo de Vias na tabela LayoutImpressao"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // The new column is NOT NULL with DEFAULT (1), so every existing row is filled with 1
            // when it is created; a second run skips the block.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'LayoutImpressao' AND COLUMN_NAME = 'Vias')
                        BEGIN
                            ALTER TABLE LayoutImpressao ADD Vias INT NOT NULL DEFAULT (1);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
