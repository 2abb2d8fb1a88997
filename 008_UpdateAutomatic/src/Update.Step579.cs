/*
 * Adds AliquotaEstrangeira to ICMS_UFs and sets its starting value in the same batch.
 */
using System;
using BLL;
using DAL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion579()
        {
            string nomeFuncao = String.Empty, sql = String.Empty;

            // 1.1
            nomeFuncao = "          > Adicionando o campo de AliquotaEstrangeira na tabela ICMS_UFs"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // The whole block runs only while the column is missing. Right after the ALTER every
            // row holds 0, so the UPDATE inside EXEC turns all existing rows into 4. New inserts
            // still default to 0. EXEC delays compiling the UPDATE until the column exists.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ICMS_UFs' AND COLUMN_NAME = 'AliquotaEstrangeira')
                        BEGIN
                            ALTER TABLE ICMS_UFs ADD AliquotaEstrangeira DECIMAL(18,2) NOT NULL DEFAULT 0
                            EXEC ('UPDATE ICMS_UFs SET AliquotaEstrangeira = 4 WHERE AliquotaEstrangeira = 0')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
