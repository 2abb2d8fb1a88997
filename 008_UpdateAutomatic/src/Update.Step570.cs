/*
 * Adds a Localizacao VARCHAR(15) column to Estoque_Atual. The step first appends its message to
 * UpdateAutomaticUI.logHistory and calls updateLog, then sends one SQL batch to
 * AtualizaBancoBLL.runCommandDB.
 */
using BLL;
using DAL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion570()
        {
            string nomeFuncao = string.Empty, sql = string.Empty;

            //570.1
            nomeFuncao = "          > Crianco o campo de Localizacao na tabela de Estoque_Atual"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // The INFORMATION_SCHEMA check skips the ALTER when the column already exists, so
            // running this version again changes nothing.
            sql = @"IF NOT EXISTS(SELECT *    
                            FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Estoque_Atual' AND COLUMN_NAME = 'Localizacao')
                        BEGIN
                            ALTER TABLE Estoque_Atual ADD Localizacao VARCHAR(15) NOT NULL DEFAULT ('');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
