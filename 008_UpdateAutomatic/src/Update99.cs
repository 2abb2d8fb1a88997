/*
 * Adds three cancellation columns to Movimento_Produto, a DATETIME, an INT and a VARCHAR(30), each
 * in its own guarded batch with its own log line, then records the step version once all three
 * have run.
 */
using System;
using BLL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion99()
        {
            String sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Data Cancelamento na tabela Movimento Produto");
            UpdateAutomaticUI.updateLog();
            // Separate guards let a database that already has some of these columns receive only
            // the missing ones; for example, one holding only Cancelado_Data gets the other two.
            sql =   @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento_Produto' 
                            AND COLUMN_NAME = 'Cancelado_Data')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Cancelado_Data DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Funcionario Cancelamento na tabela Movimento Produto");
            UpdateAutomaticUI.updateLog();
            // Existing rows get 0 here, as each column is NOT NULL with a default that SQL Server
            // applies to rows already in the table.
            sql =   @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento_Produto' 
                            AND COLUMN_NAME = 'Cancelado_Funcionario')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Cancelado_Funcionario INT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Comentario Cancelamento na tabela Movimento Produto");
            UpdateAutomaticUI.updateLog();
            // VARCHAR(30) limits the stored comment to 30 characters; longer values are rejected
            // on insert or update.
            sql =   @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento_Produto' 
                            AND COLUMN_NAME = 'Cancelado_Comentario')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Cancelado_Comentario VARCHAR(30) NOT NULL DEFAULT('')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }
    }
}
