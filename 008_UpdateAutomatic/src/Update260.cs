/*
 * Adds seven Responsavel columns (Tipo, Cnpj, Nome, Email, Fone, IdCsrt, Csrt) to the Filial
 * table. It sends one SQL Server batch per column through runCommandDB. Each batch first looks the
 * column up in INFORMATION_SCHEMA.COLUMNS, so running the method again skips any column that
 * already exists and adds only the missing ones.
 */
using Newtonsoft.Json;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion260()
        {
            // cmd is reused for every batch, and each assignment replaces the previous SQL text
            // before it is sent.
            string cmd = string.Empty;
            // The progress line is appended to logHistory before updateLog is called, and this
            // happens before any SQL runs.
            UpdateAutomaticUI.logHistory.Add($"          > Incluindo campos do Responsável Técnico na tabela Filial");
            UpdateAutomaticUI.updateLog();

            // The IF NOT EXISTS guard makes the ALTER conditional. NOT NULL with a DEFAULT fills
            // every existing Filial row with 0, so the new column can be non-nullable without
            // failing on rows that were already there.
            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'ResponsavelTipo')
                        BEGIN
                            ALTER TABLE Filial ADD ResponsavelTipo INT NOT NULL DEFAULT 0;
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            // The text columns default to an empty string rather than NULL. VARCHAR(14) caps
            // stored values at 14 characters, and longer inserts are rejected by SQL Server under
            // default settings.
            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'ResponsavelCnpj')
                        BEGIN
                            ALTER TABLE Filial ADD ResponsavelCnpj VARCHAR(14) NOT NULL DEFAULT '';
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'ResponsavelNome')
                        BEGIN
                            ALTER TABLE Filial ADD ResponsavelNome VARCHAR(60) NOT NULL DEFAULT '';
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'ResponsavelEmail')
                        BEGIN
                            ALTER TABLE Filial ADD ResponsavelEmail VARCHAR(60) NOT NULL DEFAULT '';
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'ResponsavelFone')
                        BEGIN
                            ALTER TABLE Filial ADD ResponsavelFone VARCHAR(14) NOT NULL DEFAULT '';
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            // ResponsavelIdCsrt is an INT that defaults to 0, while ResponsavelCsrt below is text
            // with room for 36 characters. Existing rows get 0 and '' respectively.
            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'ResponsavelIdCsrt')
                        BEGIN
                            ALTER TABLE Filial ADD ResponsavelIdCsrt INT NOT NULL DEFAULT 0;
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'ResponsavelCsrt')
                        BEGIN
                            ALTER TABLE Filial ADD ResponsavelCsrt VARCHAR(36) NOT NULL DEFAULT '';
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);
        }
    }
}
