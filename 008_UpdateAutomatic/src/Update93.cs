using System;
using BLL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion93()
        {
            String sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo de Tipo de Impressão na tabela Operações");
            UpdateAutomaticUI.updateLog();
            // Existing Operacoes rows receive the default 0 when the NOT NULL column is added, and are
            // then set to 1 only in that same step. The check on the table comes first so a database
            // without Operacoes skips the ALTER. The UPDATE runs through EXEC because SQL Server
            // compiles a whole batch first, and an UPDATE naming a column not yet added fails to compile.
            sql =   @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Operacoes')
                        BEGIN
                        
                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Operacoes' 
                            AND COLUMN_NAME = 'Tipo_Impressao_Ticket')
                        BEGIN
                            ALTER TABLE Operacoes ADD Tipo_Impressao_Ticket int NOT NULL DEFAULT(0)
                            EXEC('UPDATE Operacoes SET Tipo_Impressao_Ticket = 1 WHERE Tipo_Impressao_Ticket = 0')
                        END

                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }
    }
}
