/*
 * Adds TipoDav to EtiquetaReport and seeds it from the existing Tipo column in the same batch.
 */
using BLL;
using DAL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion573()
        {
            string nomeFuncao = string.Empty, sql = string.Empty;

            //573.1
            nomeFuncao = "          > Crianco o campo de TipoDav na tabela de EtiquetaReport"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // The UPDATE is wrapped in EXEC because the batch is compiled before TipoDav exists.
            // It runs only on the first pass: rows with Tipo = 2 get TipoDav 1, and all other rows
            // keep 0.
            sql = @"IF NOT EXISTS(SELECT *    
                            FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'EtiquetaReport' AND COLUMN_NAME = 'TipoDav')
                        BEGIN
                            ALTER TABLE EtiquetaReport ADD TipoDav INT NOT NULL DEFAULT (0);         
                            EXEC ('UPDATE EtiquetaReport SET TipoDav = 1 WHERE Tipo = 2;');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
