/*
 * Adds the BIT column ResumoTotalTaxaEntrega to Caixas with default 0, so existing rows read as
 * false; the step is logged first, and the INFORMATION_SCHEMA guard makes a re-run skip the ALTER.
 */
using System;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion451()
        {
            String sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add(
                "          > Adicionando o campo de ResumoTotalTaxaEntrega na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'ResumoTotalTaxaEntrega')
                        BEGIN
                            ALTER TABLE Caixas ADD ResumoTotalTaxaEntrega BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
