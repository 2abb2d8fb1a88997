/*
 * Reworks Cidades so that Ide keeps a nonclustered primary key while a new identity column Id
 * becomes the clustered index. It then drops the Ordem column and indexes UF with Cidade. After
 * that it creates the Ncm table with the same Ide/Id layout and adds columns to Carga_Tributaria
 * and Cest. The Cidades steps must run in this order because SQL Server allows only one clustered
 * index per table. Every SQL text sent is guarded by an existence check or by the
 * hasPrimaryKeyClustered test.
 */
using Newtonsoft.Json;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion262()
        {
            string cmd = string.Empty;

            // Each logical group starts by appending a progress line and calling updateLog before
            // its SQL runs.
            UpdateAutomaticUI.logHistory.Add($"          > Otimizando tabela de cidades");
            UpdateAutomaticUI.updateLog();
            // This block runs only when hasPrimaryKeyClustered("Cidades") returns true. The key on
            // Ide is dropped and recreated as the nonclustered PK_Ide_Cidades, which frees the
            // single clustered slot for Id. On a repeat run the test returns false, so the
            // unguarded ALTER inside is skipped.
            if (BLL.AtualizaBancoBLL.hasPrimaryKeyClustered("Cidades"))
            {
                BLL.AtualizaBancoBLL.dropPrimaryKey("Cidades", "Ide");
                cmd = @"ALTER TABLE Cidades 
                            ADD CONSTRAINT PK_Ide_Cidades
                            PRIMARY KEY NONCLUSTERED (Ide)";
                BLL.AtualizaBancoBLL.runCommandDB(cmd);
            }
                
            // Unlike the SQL batches here, this call has no existence check in this method. How a
            // missing Ordem column is handled is left to dropColumn.
            BLL.AtualizaBancoBLL.dropColumn("Cidades", "Ordem");

            // IDENTITY(1,1) numbers existing rows 1, 2, 3 and so on. UNIQUE CLUSTERED makes Id the
            // clustered index, which fails if a clustered primary key is still present. That is
            // why the key swap above must come first.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Cidades'
                            AND COLUMN_NAME = 'Id') 
                            BEGIN
                                ALTER TABLE Cidades ADD Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            // The index is looked up by name in sys.indexes, limited to the Cidades object.
            // Because UF is the leading column, the index serves lookups by UF alone or by UF and
            // Cidade together, but not by Cidade alone.
            cmd = @"IF NOT EXISTS( SELECT *
                                   FROM sys.indexes 
                                   WHERE name='idx_CidadesComUf' AND object_id = OBJECT_ID('Cidades'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_CidadesComUf ON Cidades (UF,Cidade)
                        END;";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add($"          > Adicionando a tabela Ncm");
            UpdateAutomaticUI.updateLog();
            // Any row in INFORMATION_SCHEMA.COLUMNS for TABLE_NAME Ncm means the table already has
            // columns. This works as a table-existence test, and it ignores the schema name.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Ncm')
                        BEGIN
                           CREATE TABLE Ncm(
                                Ide UNIQUEIDENTIFIER NOT NULL,
                                Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                Codigo VARCHAR(15) NOT NULL,
                                Categoria VARCHAR(MAX) NOT NULL,
                                Descricao VARCHAR(MAX) NOT NULL,
                                InicioVigencia DATETIME NOT NULL,
                                FimVigencia DATETIME NOT NULL,
                                DataAlteracao DATETIME NOT NULL,
                                Status INT NOT NULL,
                                CONSTRAINT [PK_Ide_Ncm] PRIMARY KEY NONCLUSTERED
                                    ([Ide] ASC)
                                    WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])
                                    ON [PRIMARY]
                        END";
            // None of the Ncm columns has a default, so every insert must supply all values except
            // the identity Id.
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add($"          > Incluindo campos da tabela de Carga Tributária");
            UpdateAutomaticUI.updateLog();
            // DECIMAL(18,2) stores two decimal places, for example 17.5 is kept as 17.50. Existing
            // Carga_Tributaria rows receive 0.
            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Carga_Tributaria'
                            AND COLUMN_NAME = 'AliqEstadual')
                        BEGIN
                            ALTER TABLE Carga_Tributaria ADD AliqEstadual DECIMAL(18,2) NOT NULL DEFAULT 0;
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Carga_Tributaria'
                            AND COLUMN_NAME = 'AliqMunicipal')
                        BEGIN
                            ALTER TABLE Carga_Tributaria ADD AliqMunicipal DECIMAL(18,2) NOT NULL DEFAULT 0;
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            // Existing rows get 1900-01-01 00:00:00 here and also for FimVigencia below, so their
            // start and end values are equal until they are rewritten.
            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Carga_Tributaria'
                            AND COLUMN_NAME = 'InicioVigencia')
                        BEGIN
                            ALTER TABLE Carga_Tributaria ADD InicioVigencia DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00');
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Carga_Tributaria'
                            AND COLUMN_NAME = 'FimVigencia')
                        BEGIN
                            ALTER TABLE Carga_Tributaria ADD FimVigencia DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00');
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            // Status defaults to 0 here and again for Cest below, so existing rows in both tables
            // start with the same value.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Carga_Tributaria'
                            AND COLUMN_NAME = 'Status')
                        BEGIN
                            ALTER TABLE Carga_Tributaria ADD Status INT NOT NULL DEFAULT 0
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add($"          > Incluindo campos da tabela de Cest");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Cest'
                            AND COLUMN_NAME = 'Status')
                        BEGIN
                            ALTER TABLE Cest ADD Status INT NOT NULL DEFAULT 0;
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);
        }
    }
}
