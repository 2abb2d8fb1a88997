/*
 * Creates the ClubCotacao table when it is absent, logging the step first.
 */
using System;
using BLL;
using DAL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion582()
        {
            string nomeFuncao = String.Empty, sql = String.Empty;

            //582.1
            nomeFuncao = "          > Criando a tabela ClubCotacao"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // INFORMATION_SCHEMA.COLUMNS is filtered by table name alone, so it returns rows
            // whenever the table exists with any column. This makes it work as a table-existence
            // check, and a rerun skips the CREATE.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'ClubCotacao')
                        BEGIN
                            CREATE TABLE ClubCotacao (
                                    Ide UNIQUEIDENTIFIER NOT NULL,
                                    Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                    Filial__Codigo INT NOT NULL,
                                    TermoPagamento VARCHAR(300) NOT NULL,
                                    Movimento__Ide UNIQUEIDENTIFIER NOT NULL,
                                    CotacaoPublica BIT NOT NULL,
                                    IdClub INT NOT NULL,
                                    DataAlteracao DATETIME NOT NULL,
                                    Status INT NOT NULL,
                                    StatusClub INT NOT NULL,
                                    SaveWeb BIT NOT NULL,
                                    CONSTRAINT [PK_Ide_ClubCotacao] PRIMARY KEY NONCLUSTERED ([Ide] ASC)
                                        WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])
                                    ON [PRIMARY]
                        END";
            // No column has a default, so every insert must supply all values except Id, which
            // IDENTITY(1,1) numbers from 1 upward. The clustered index is on Id, while the primary
            // key on Ide is nonclustered.
            AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
