/*
 * Adds the integer LayoutCnab column to ContaBancariaCarteira with a default of 0, then rewrites
 * the zeros in it to 2, logging the step through UpdateAutomaticUI before either command runs.
 */
using System;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion446()
        {
            String sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add(
                "          > Adicionando campo de LayoutCnab na tabela ContaBancariaCarteira");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                                TABLE_NAME = 'ContaBancariaCarteira' AND 
                                COLUMN_NAME = 'LayoutCnab')
                            BEGIN
                                ALTER TABLE ContaBancariaCarteira ADD LayoutCnab INT NOT NULL DEFAULT (0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // The guard checks only that the column exists, so every run turns any row holding 0
            // into 2 (0 becomes 2, while 1 stays 1). This command must come after the ALTER above,
            // which creates the column it updates.
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                                TABLE_NAME = 'ContaBancariaCarteira' AND 
                                COLUMN_NAME = 'LayoutCnab')
                            BEGIN
                                UPDATE ContaBancariaCarteira SET LayoutCnab = 2 WHERE LayoutCnab = 0;
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
