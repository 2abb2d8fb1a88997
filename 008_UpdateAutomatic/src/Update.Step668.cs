/*
 * Moves the database schema forward by one step. It creates the Feriado table if it is absent,
 * adds two bit columns to Filial, and then indexes Feriado on Filial__Codigo. Each step adds a
 * line to UpdateAutomaticUI.logHistory and calls updateLog before its SQL runs through
 * AtualizaBancoBLL, so the visible log names the step in progress. The IF NOT EXISTS guards let
 * the method run again on a database that already has some of these changes; those parts are
 * skipped.
 */
using BLL;
using System.Data.SqlClient;
using System.Windows;

namespace UpdateAutomatic
{
    public partial class Update
    {
        /// <summary>
        /// Runs four steps in a fixed order. The index step comes last because it needs the Feriado
        /// table that the first step creates.
        /// </summary>
        public static void upVersion668()
        {
            string sqlupdate = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando a tabela Feriado");
            UpdateAutomaticUI.updateLog();
            // The guard matches any INFORMATION_SCHEMA.COLUMNS row for Feriado, so an existing
            // table is left untouched whatever its columns are. Id is an identity with a clustered
            // unique index, while the nonclustered primary key is Ide.
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Feriado')
                        BEGIN
                            CREATE TABLE Feriado (
                                    Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                    Ide UNIQUEIDENTIFIER NOT NULL,
                                    Filial__Codigo INT NOT NULL,
                                    Data DATETIME NOT NULL,
                                    Nome VARCHAR(50) NOT NULL,
                                    Recorrencia BIT NOT NULL,
                                    Status INT NOT NULL,
                                    DataAlteracao DATETIME NOT NULL,
                                    SaveWeb BIT NOT NULL,
                                    
                                    CONSTRAINT [PK_Ide_Feriado] PRIMARY KEY NONCLUSTERED ([Ide] ASC)
                                        WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])
                                    ON [PRIMARY]
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de DiaUtilSabado na tabela Filial");
            UpdateAutomaticUI.updateLog();
            // NOT NULL with DEFAULT(1) makes SQL Server write 1 into every existing Filial row,
            // which lets the column be added to a populated table.
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'DiaUtilSabado')
                        BEGIN
                            ALTER TABLE Filial ADD DiaUtilSabado BIT NOT NULL DEFAULT(1);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de DiaUtilDomingo na tabela Filial");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'DiaUtilDomingo')
                        BEGIN
                            ALTER TABLE Filial ADD DiaUtilDomingo BIT NOT NULL DEFAULT(1);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Feriado exists at this point whether it was created above or already present.
            UpdateAutomaticUI.logHistory.Add("          > Criando index Filial__Codigo na tabela Feriado");
            UpdateAutomaticUI.updateLog();
            AtualizaBancoBLL.createIndexNonclustered("Feriado", "Filial__Codigo");
        }
    }
}
