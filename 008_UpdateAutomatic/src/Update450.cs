/*
 * Creates the FilialSocio table once. Its UNIQUEIDENTIFIER Ide is the nonclustered primary key,
 * and its IDENTITY Id carries the clustered unique index. The log message is added and shown
 * before the CREATE runs. Every column is declared NOT NULL with no default, so inserts must
 * supply each value except Id.
 */
using System;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion450()
        {
            String sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add(
                "          > Criando tabela de FilialSocio");
            UpdateAutomaticUI.updateLog();
            // INFORMATION_SCHEMA.COLUMNS has one row for each column of each table, so filtering
            // by TABLE_NAME alone finds the table whenever it has any column, and a second run
            // skips the CREATE. The primary key is NONCLUSTERED because Id already takes the one
            // clustered index a SQL Server table may have.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'FilialSocio')
                        BEGIN
                           CREATE TABLE FilialSocio (
                                Ide UNIQUEIDENTIFIER NOT NULL,
                                Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                Filial__Codigo INT NOT NULL,
                                Pessoa__Ide UNIQUEIDENTIFIER NOT NULL,
                                DataAlteracao DATETIME NOT NULL,
                                Status INT NOT NULL,
                                TipoSocio INT NOT NULL,
                                Administrador BIT NOT NULL, 
                                ResponsavelCnpj BIT NOT NULL,
                                PercentualCapital DECIMAL(18,2) NOT NULL,
                                ValorCapital DECIMAL(18,2) NOT NULL,
                                ValorProLabore DECIMAL(18,2) NOT NULL,
                                Entrada DATETIME NOT NULL,
                                Exclusao DATETIME NOT NULL,
                                ProcuradorNome VARCHAR(50) NOT NULL,
                                ProcuradorFisicaJuridica INT NOT NULL,
                                ProcuradorTipoIE VARCHAR(1) NOT NULL,
                                ProcuradorCpfCnpj VARCHAR(20) NOT NULL,
                                ProcuradorRgIe VARCHAR(20) NOT NULL,
                                ProcuradorRgOrgaoExpeditor VARCHAR(15) NOT NULL,
                                ProcuradorRgUfExpeditor VARCHAR(2) NOT NULL,
                                ProcuradorRgEmissao DATETIME NOT NULL,
                                CONSTRAINT[PK_Ide_FilialSocio] PRIMARY KEY NONCLUSTERED
                                   ([Ide] ASC)
                                    WITH(PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON[PRIMARY])
                                    ON[PRIMARY]
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
