/*
 * Holds the database upgrade steps 460 to 467 as static methods of the partial Update class. Each
 * step adds progress lines to UpdateAutomaticUI.logHistory, refreshes the display with updateLog,
 * and sends T-SQL to AtualizaBancoBLL.runCommandDB or calls its schema helpers. Most steps wrap
 * their DDL in INFORMATION_SCHEMA existence checks, so running a step again skips the columns or
 * tables it already created. The steps share nothing but the log list; each builds its own local
 * query string. Inside a step the order of statements matters, because later statements rely on
 * columns, keys or data that earlier ones set up.
 */
using BLL;
using System;
using System.Windows;
using System.Windows.Controls;

namespace UpdateAutomatic {
    public partial class Update {

        /// <summary>
        /// Gives Estoque_Atual and Log a clustered identity Id and a nonclustered primary key on
        /// Ide. Log also gets Status, DataAlteracao and a backfilled Ide, and its Identificador
        /// column is converted to UNIQUEIDENTIFIER.
        /// </summary>
        public static void upVersion467() {
            string query = String.Empty;
            UpdateAutomaticUI.logHistory.Add( $"          > Removendo index tabela Estoque_Atual" );
            // Removes the old ID column and any clustered key first. SQL Server allows only one
            // clustered index per table, so the UNIQUE CLUSTERED Id added below would fail while
            // another clustered index remained.
            AtualizaBancoBLL.dropColumn( "Estoque_Atual", "ID" );
            AtualizaBancoBLL.verifyAndDropClusteredKey( "Estoque_Atual" );
            UpdateAutomaticUI.logHistory.Add( $"          > Colocando cluster no campo de Id na tabela Estoque_Atual" );
            UpdateAutomaticUI.updateLog();
            // IDENTITY(1,1) numbers the existing rows 1, 2, 3 and so on as the column is added.
            // The UNIQUE CLUSTERED constraint then orders the table by this surrogate.
            query = $@"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Estoque_Atual' AND COLUMN_NAME = 'Id') 
                            BEGIN
                                ALTER TABLE Estoque_Atual ADD Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED
                            END";
            AtualizaBancoBLL.runCommandDB( query );
            UpdateAutomaticUI.logHistory.Add( $"          > Setando primary key Ide para o Estoque_Atual" );
            // The key on Ide must be NONCLUSTERED because the clustered slot now belongs to Id.
            // The HasPrimaryKey check lets a rerun skip adding the constraint again.
            if ( !AtualizaBancoBLL.HasPrimaryKey( "Estoque_Atual", "Ide" ) ) {
                query = $"ALTER TABLE Estoque_Atual ADD CONSTRAINT PK_Ide_Estoque_Atual PRIMARY KEY NONCLUSTERED (Ide)";
                AtualizaBancoBLL.runCommandDB( query );
            }
            UpdateAutomaticUI.logHistory.Add( $"          > Criando indexes Produto__Ide e ProdutoGrade__Ide no Estoque_Atual" );
            // Adds nonclustered indexes on the two reference columns through the shared helper,
            // one call per column.
            AtualizaBancoBLL.createIndexNonclustered( "Estoque_Atual", "Produto__Ide" );
            AtualizaBancoBLL.createIndexNonclustered( "Estoque_Atual", "ProdutoGrade__Ide" );

            // Log gets the same clustered-Id treatment as Estoque_Atual. Here the clustered key is
            // dropped before the ID column.
            AtualizaBancoBLL.verifyAndDropClusteredKey( "Log" );
            AtualizaBancoBLL.dropColumn( "Log", "ID" );
            UpdateAutomaticUI.logHistory.Add( $"          > Colocando cluster no campo de Id na tabela Log" );
            UpdateAutomaticUI.updateLog();
            query = $@"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Log' AND COLUMN_NAME = 'Id') 
                            BEGIN
                                ALTER TABLE Log ADD Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED
                            END";
            AtualizaBancoBLL.runCommandDB( query );
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando campo de Status na tabela Log" );
            UpdateAutomaticUI.updateLog();
            // The NOT NULL column with DEFAULT(0) fills every existing Log row with 0 when it is
            // added, so the ALTER cannot fail on old rows.
            query = $@"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Log' AND COLUMN_NAME = 'Status')
                            BEGIN
                                ALTER TABLE Log ADD Status INT NOT NULL DEFAULT(0);
                            END";
            AtualizaBancoBLL.runCommandDB( query );
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando campo de DataAlteracao na tabela Log" );
            UpdateAutomaticUI.updateLog();
            // This column must exist before the backfill at the next UPDATE, which also writes
            // DataAlteracao.
            query = $@"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Log' AND COLUMN_NAME = 'DataAlteracao')
                            BEGIN
                                ALTER TABLE Log ADD DataAlteracao DATETIME NOT NULL DEFAULT('1900-1-1');
                            END";
            AtualizaBancoBLL.runCommandDB( query );
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando Ide para o Log" );
            UpdateAutomaticUI.updateLog();

            // The column is added NOT NULL with a fixed default, so every existing row starts with
            // the same Ide value. The next statement replaces that value.
            query = $@"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Log' AND COLUMN_NAME = 'Ide')
                        BEGIN
	                        ALTER TABLE Log ADD Ide UNIQUEIDENTIFIER DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER) NOT NULL
                        END";
            AtualizaBancoBLL.runCommandDB( query );
            // Every row still holding the creation default gets its own NEWID() and a current
            // DataAlteracao. EXEC wraps the UPDATE in dynamic SQL so the batch still compiles when
            // Ide is absent, since SQL Server resolves column names of an existing table when it
            // compiles a batch. A rerun touches only rows that still carry the default.
            query = $@"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Log' AND COLUMN_NAME = 'Ide')
						BEGIN
							EXEC ('UPDATE Log SET Ide = NEWID(), DataAlteracao = GETDATE() WHERE Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
						END";
            AtualizaBancoBLL.runCommandDB( query );
            UpdateAutomaticUI.logHistory.Add( $"          > Colocando Ide como primary key na tabela Log" );
            // The backfill must come first. A primary key needs distinct values, and before the
            // backfill all rows shared the same default Ide.
            if ( !AtualizaBancoBLL.HasPrimaryKey( "Log", "Ide" ) ) {
                query = $"ALTER TABLE Log ADD CONSTRAINT PK_Ide_Log PRIMARY KEY NONCLUSTERED (Ide)";
                AtualizaBancoBLL.runCommandDB( query );
            }
            // Any constraint bound to Identificador is removed because dependent objects block the
            // ALTER COLUMN type change at the end of this method.
            if ( AtualizaBancoBLL.hasConstraintValue( "Log", "Identificador" ) )
                AtualizaBancoBLL.dropConstraint( "Log", "Identificador" );
            UpdateAutomaticUI.logHistory.Add( $"          > Ajustando Identificador na tabela Log" );
            // Empty values are set to the GUID default so they can convert. REPLACE turns each '0'
            // in the 36-character template into the class [0-9a-fA-F], which builds an 8-4-4-4-12
            // hex pattern. A value such as '1a2b3c4d-0000-1111-2222-333344445555' matches and is
            // kept. A value such as 'abc' does not match, so its Log row is deleted.
            query = $@"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Log' 
		                    AND COLUMN_NAME = 'Identificador')
                        BEGIN
                            UPDATE Log SET Identificador = CAST(0x0 AS UNIQUEIDENTIFIER) WHERE DATALENGTH(Identificador) = 0;
                            DELETE FROM Log WHERE (Identificador NOT LIKE REPLACE('00000000-0000-0000-0000-000000000000', '0', '[0-9a-fA-F]'));
                        END";
            AtualizaBancoBLL.runCommandDB( query );
            query = $@"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Log' 
		                    AND COLUMN_NAME = 'Identificador')
                        BEGIN
							ALTER TABLE Log ALTER COLUMN Identificador UNIQUEIDENTIFIER NOT NULL;
                        END";
            // This conversion relies on the cleanup above. Any remaining value that is not in GUID
            // format would make the ALTER fail.
            AtualizaBancoBLL.runCommandDB( query );


        }

        /// <summary>
        /// Creates ProdutoImendes only when INFORMATION_SCHEMA lists no column for that table name,
        /// which in effect checks whether the table exists. The table clusters on the identity Id
        /// and uses Ide as its nonclustered primary key. DataAlteracao and Status have no defaults,
        /// so every insert must supply them. The method then indexes Produto__Ide.
        /// </summary>
        public static void upVersion466()
        {
            string query = String.Empty;
            UpdateAutomaticUI.logHistory.Add($"          > Criando tabela ProdutoImendes e Index Produto__Ide");
            UpdateAutomaticUI.updateLog();

            query = $@"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'ProdutoImendes')
                        BEGIN
                            CREATE TABLE ProdutoImendes (
                                    Ide UNIQUEIDENTIFIER NOT NULL,
                                    Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                    Produto__Ide UNIQUEIDENTIFIER NOT NULL,
                                    DataEnvio DATETIME NOT NULL DEFAULT ('1900-01-01 00:00:00'),
                                    DataInclusao DATETIME NOT NULL DEFAULT ('1900-01-01 00:00:00'),
                                    DataDevolucao DATETIME NOT NULL DEFAULT ('1900-01-01 00:00:00'),
                                    IdImendes INT NOT NULL DEFAULT(0),
                                    TipoRefeicao BIT NOT NULL DEFAULT(0),
                                    MotivoDevolucao VARCHAR(MAX) NOT NULL DEFAULT (''),
                                    DataAlteracao DATETIME NOT NULL,
                                    Status INT NOT NULL,
                                    CONSTRAINT [PK_Ide_ProdutoImendes] PRIMARY KEY NONCLUSTERED ([Ide] ASC)
                                        WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])
                                    ON [PRIMARY]
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            AtualizaBancoBLL.createIndexNonclustered("ProdutoImendes","Produto__Ide");

        }

        /// <summary>
        /// Adds the VendasIfood flag to Caixas. DEFAULT(0) sets the flag to 0 on existing rows.
        /// </summary>
        public static void upVersion465() {
            string query = String.Empty;
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando o campo de VendasIfood na tabela Caixas" );
            UpdateAutomaticUI.updateLog();
            query = $@"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'VendasIfood')
                        BEGIN
                            ALTER TABLE Caixas ADD VendasIfood BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB( query );

        }

        /// <summary>
        /// Adds the EnviarEmailFechamento flag to Caixas under the same existence guard. Existing
        /// rows get 0.
        /// </summary>
        public static void upVersion464() {
            string query = String.Empty;
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando campo de EnviarEmailFechamento na tabela Caixas" );
            UpdateAutomaticUI.updateLog();
            query = $@"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'EnviarEmailFechamento')
                            BEGIN
                                ALTER TABLE Caixas ADD EnviarEmailFechamento BIT NOT NULL DEFAULT(0);
                            END";
            AtualizaBancoBLL.runCommandDB( query );
        }

        /// <summary>
        /// Deduplicates Permissao, derives new permission ids 389 to 397 from ids 6 and 318 for
        /// each group, then trims permission 6 to its lowest bit. The statements must run in this
        /// order.
        /// </summary>
        public static void upVersion463() {
            string query = String.Empty;
            UpdateAutomaticUI.logHistory.Add( $"          > Limpando registro de permissoes duplicadas" );
            UpdateAutomaticUI.updateLog();
            // ROW_NUMBER restarts for each (Grupo__Ide, Permissao_Id) pair, numbering rows from
            // the newest Data_Alteracao down. Deleting through the CTE removes rows from Permissao
            // itself. For example, three rows dated d1 > d2 > d3 keep only d1. When two rows have
            // the same date, which one survives is not determined.
            query = $@"WITH PRM AS(
                            SELECT *, ROW_NUMBER() OVER(PARTITION BY Grupo__Ide, Permissao_Id ORDER BY Data_Alteracao DESC) AS RN
                            FROM Permissao)
                        DELETE FROM PRM
                        WHERE RN > 1";
            AtualizaBancoBLL.runCommandDB( query );
            UpdateAutomaticUI.logHistory.Add( $" > Adicionando permissão de gravar e apagar para o grupo de clientes" );
            UpdateAutomaticUI.updateLog();
            // The Ide is an MD5 of the group id joined with '389', and its 16 bytes are cast to a
            // uniqueidentifier. The same group therefore always gets the same Ide. Because dedup
            // ran first, each group has at most one source row and yields one Ide. The NOT EXISTS
            // check is not tied to a group: once any row with 389 exists, the whole insert is
            // skipped for every group. Permissao_Tipo & 254 keeps bits 1 to 7 and clears bit 0 and
            // everything above bit 7. For example, 7 becomes 6 and 259 becomes 2.
            query = $@"INSERT INTO Permissao(Ide, Grupo__Ide, Permissao_Id, Permissao_Tipo, Data_Alteracao, Status) 
                        Select CAST(HASHBYTES('MD5', CONCAT(Grupo__Ide, '389')) AS UNIQUEIDENTIFIER), p.Grupo__Ide, 389, Permissao_Tipo & 254, GETDATE(), 0
                        FROM permissao p
                        WHERE p.Permissao_Id = 6 and Status = 0
                        AND NOT EXISTS (SELECT * FROM Permissao WHERE Permissao_Id = 389)";
            AtualizaBancoBLL.runCommandDB( query );
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando permissão de gravar e apagar para o grupo de fornecedores" );
            UpdateAutomaticUI.updateLog();
            query = $@"INSERT INTO Permissao(Ide, Grupo__Ide, Permissao_Id, Permissao_Tipo, Data_Alteracao, Status) 
                        Select CAST(HASHBYTES('MD5', CONCAT(Grupo__Ide, '390')) AS UNIQUEIDENTIFIER), p.Grupo__Ide, 390, Permissao_Tipo & 254, GETDATE(), 0
                        FROM permissao p
                        WHERE p.Permissao_Id = 6 AND Status = 0
                        AND NOT EXISTS (SELECT * FROM Permissao WHERE Permissao_Id = 390)";
            AtualizaBancoBLL.runCommandDB( query );
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando permissão de não permitir visualizar fornecedores" );
            UpdateAutomaticUI.updateLog();
            // Ids 391 and 395 to 397 are derived from permission 318. They copy its Permissao_Tipo
            // unchanged, with no bit mask.
            query = $@"INSERT INTO Permissao(Ide, Grupo__Ide, Permissao_Id, Permissao_Tipo, Data_Alteracao, Status) 
                       SELECT CAST(HASHBYTES('MD5', CONCAT(Grupo__Ide, '391')) AS UNIQUEIDENTIFIER), p.Grupo__Ide, 391, Permissao_Tipo, GETDATE(), 0
                       FROM permissao p
                       WHERE p.Permissao_Id = 318 AND Status = 0
                       AND NOT EXISTS (SELECT * FROM Permissao WHERE Permissao_Id = 391)";
            AtualizaBancoBLL.runCommandDB( query );
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando permissão de gravar e apagar para o grupo de comissionado" );
            UpdateAutomaticUI.updateLog();
            query = $@"INSERT INTO Permissao(Ide, Grupo__Ide, Permissao_Id, Permissao_Tipo, Data_Alteracao, Status) 
                        Select CAST(HASHBYTES('MD5', CONCAT(Grupo__Ide, '392')) AS UNIQUEIDENTIFIER), p.Grupo__Ide, 392, Permissao_Tipo & 254, GETDATE(), 0
                        FROM permissao p
                        WHERE p.Permissao_Id = 6 AND Status = 0
                        AND NOT EXISTS (SELECT * FROM Permissao WHERE Permissao_Id = 392)";
            AtualizaBancoBLL.runCommandDB( query );
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando permissão de gravar e apagar para o grupo de transportadora" );
            UpdateAutomaticUI.updateLog();
            query = $@"INSERT INTO Permissao(Ide, Grupo__Ide, Permissao_Id, Permissao_Tipo, Data_Alteracao, Status) 
                        Select CAST(HASHBYTES('MD5', CONCAT(Grupo__Ide, '393')) AS UNIQUEIDENTIFIER), p.Grupo__Ide, 393, Permissao_Tipo & 254, GETDATE(), 0
                        FROM permissao p
                        WHERE p.Permissao_Id = 6 AND Status = 0
                        AND NOT EXISTS (SELECT * FROM Permissao WHERE Permissao_Id = 393)";
            AtualizaBancoBLL.runCommandDB( query );
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando permissão de gravar e apagar para o grupo de socio" );
            UpdateAutomaticUI.updateLog();
            query = $@"INSERT INTO Permissao(Ide, Grupo__Ide, Permissao_Id, Permissao_Tipo, Data_Alteracao, Status) 
                        Select CAST(HASHBYTES('MD5', CONCAT(Grupo__Ide, '394')) AS UNIQUEIDENTIFIER), p.Grupo__Ide, 394, Permissao_Tipo & 254, GETDATE(), 0
                        FROM permissao p
                        WHERE p.Permissao_Id = 6 AND Status = 0
                        AND NOT EXISTS (SELECT * FROM Permissao WHERE Permissao_Id = 394)";
            AtualizaBancoBLL.runCommandDB( query );
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando permissão de não permitir visualizar comissionado" );
            UpdateAutomaticUI.updateLog();
            query = $@"INSERT INTO Permissao(Ide, Grupo__Ide, Permissao_Id, Permissao_Tipo, Data_Alteracao, Status) 
                       SELECT CAST(HASHBYTES('MD5', CONCAT(Grupo__Ide, '395')) AS UNIQUEIDENTIFIER), p.Grupo__Ide, 395, Permissao_Tipo, GETDATE(), 0
                       FROM permissao p
                       WHERE p.Permissao_Id = 318 AND Status = 0
                       AND NOT EXISTS (SELECT * FROM Permissao WHERE Permissao_Id = 395)";
            AtualizaBancoBLL.runCommandDB( query );
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando permissão de não permitir visualizar transportadora" );
            UpdateAutomaticUI.updateLog();
            query = $@"INSERT INTO Permissao(Ide, Grupo__Ide, Permissao_Id, Permissao_Tipo, Data_Alteracao, Status) 
                       SELECT CAST(HASHBYTES('MD5', CONCAT(Grupo__Ide, '396')) AS UNIQUEIDENTIFIER), p.Grupo__Ide, 396, Permissao_Tipo, GETDATE(), 0
                       FROM permissao p
                       WHERE p.Permissao_Id = 318 AND Status = 0
                       AND NOT EXISTS (SELECT * FROM Permissao WHERE Permissao_Id = 396)";
            AtualizaBancoBLL.runCommandDB( query );
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando permissão de não permitir visualizar socio" );
            UpdateAutomaticUI.updateLog();
            query = $@"INSERT INTO Permissao(Ide, Grupo__Ide, Permissao_Id, Permissao_Tipo, Data_Alteracao, Status) 
                       SELECT CAST(HASHBYTES('MD5', CONCAT(Grupo__Ide, '397')) AS UNIQUEIDENTIFIER), p.Grupo__Ide, 397, Permissao_Tipo, GETDATE(), 0
                       FROM permissao p
                       WHERE p.Permissao_Id = 318 AND Status = 0
                       AND NOT EXISTS (SELECT * FROM Permissao WHERE Permissao_Id = 397)";
            AtualizaBancoBLL.runCommandDB( query );

            UpdateAutomaticUI.logHistory.Add( $"          > atualizado a permissão de acessar clientes/fornecedores" );
            UpdateAutomaticUI.updateLog();
            // This update must run last, because the inserts for 389 and 392 to 394 read the
            // original Permissao_Tipo of the permission 6 rows. Masking with 1 keeps only bit 0,
            // so 7 becomes 1 and 6 becomes 0. Only rows with Status 0 are changed.
            query = $@"UPDATE Permissao SET Permissao_Tipo = (Permissao_Tipo & 1)
                        WHERE Permissao_Id = 6 AND Status = 0";
            AtualizaBancoBLL.runCommandDB( query );
            

        }

        /// <summary>
        /// Adds the three-character CstMov column to Cst. Existing rows get an empty string.
        /// </summary>
        public static void upVersion462() {
            string query = String.Empty;
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando campo de CstMov na tabela Cst" );
            UpdateAutomaticUI.updateLog();
            query = $@"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cst' AND COLUMN_NAME =  'CstMov')
                            BEGIN
                                ALTER TABLE Cst ADD CstMov VARCHAR(3) NOT NULL DEFAULT('');
                            END";
            AtualizaBancoBLL.runCommandDB( query );
        }

        /// <summary>
        /// Adds three Filial columns, each guarded separately, so a partial earlier run still
        /// completes the missing ones. The text columns default to an empty string and Faixa
        /// defaults to 0.
        /// </summary>
        public static void upVersion461() {
            string query = String.Empty;
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando o campo RegimeEspecial na tabela de Filial" );
            UpdateAutomaticUI.updateLog();
            query = $@"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'RegimeEspecial')
                        BEGIN
                            ALTER TABLE Filial ADD RegimeEspecial VARCHAR(20) NOT NULL DEFAULT ('');
                        END";
            AtualizaBancoBLL.runCommandDB( query );
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando o campo CNAE na tabela de Filial" );
            UpdateAutomaticUI.updateLog();
            query = $@"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'Cnae')
                        BEGIN
                            ALTER TABLE Filial ADD Cnae VARCHAR(7) NOT NULL DEFAULT ('');
                        END";
            AtualizaBancoBLL.runCommandDB( query );
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando o campo Faixa na tabela de Filial" );
            UpdateAutomaticUI.updateLog();
            query = $@"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'Faixa')
                        BEGIN
                            ALTER TABLE Filial ADD Faixa INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB( query );
        }

        /// <summary>
        /// Adds AutoIncluir and PermiteRemover to Adicional, and Adicional__PermiteRemover to
        /// Movimento_Produto. The PermiteRemover columns default to 1, so every existing row starts
        /// with the value 1 rather than 0.
        /// </summary>
        public static void upVersion460() {
            string query = String.Empty;
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando campo de AutoIncluir na tabela Adicional" );
            UpdateAutomaticUI.updateLog();
            query = $@"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Adicional'
                            AND COLUMN_NAME = 'AutoIncluir')
                        BEGIN
                            ALTER TABLE Adicional ADD AutoIncluir BIT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB( query );
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando campo de PermiteRemover na tabela Adicional" );
            UpdateAutomaticUI.updateLog();
            query = $@"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Adicional'
                            AND COLUMN_NAME = 'PermiteRemover')
                        BEGIN
                            ALTER TABLE Adicional ADD PermiteRemover BIT NOT NULL DEFAULT(1)
                        END";
            AtualizaBancoBLL.runCommandDB( query );
            UpdateAutomaticUI.logHistory.Add( $"          > Adicionando campo de Adicional__PermiteRemover na tabela Movimento_Produto" );
            UpdateAutomaticUI.updateLog();
            query = $@"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'Adicional__PermiteRemover')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Adicional__PermiteRemover BIT NOT NULL DEFAULT(1)
                        END";
            AtualizaBancoBLL.runCommandDB( query );
        }
    }
}
