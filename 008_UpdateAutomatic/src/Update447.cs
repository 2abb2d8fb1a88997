/*
 * Widens Peso_Liquido and Peso_Bruto in Movimento to DECIMAL(18,9) NOT NULL. A message is logged
 * before each ALTER, and a column the table lacks is skipped.
 */
using System;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion447()
        {
            String sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add(
                "          > Aumentamos o tamanho do campo Peso_Liquido da tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // DECIMAL(18,9) keeps 9 digits after the point and 9 before it, so the largest value
            // is 999999999.999999999. The guard checks only that the column exists, so the ALTER
            // is repeated on every run.
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'Peso_Liquido')
                        BEGIN
                            ALTER TABLE Movimento ALTER COLUMN Peso_Liquido DECIMAL(18,9) NOT NULL;
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add(
                "          > Aumentamos o tamanho do campo Peso_Bruto da tabela Movimento");
            UpdateAutomaticUI.updateLog();
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'Peso_Bruto')
                        BEGIN
                            ALTER TABLE Movimento ALTER COLUMN Peso_Bruto DECIMAL(18,9) NOT NULL;
                        END"; 
            BLL.AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
