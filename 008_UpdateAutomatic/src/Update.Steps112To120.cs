/*
 * Brings a SQL Server schema forward through a series of numbered update steps. Each step is a
 * public static method on the partial Update class that builds T-SQL text and sends it, one batch
 * at a time, to BLL.AtualizaBancoBLL.runCommandDB. Most batches are wrapped in IF NOT EXISTS or IF
 * EXISTS checks against INFORMATION_SCHEMA, so running a step a second time skips objects that are
 * already in place. Every step follows the same pattern: append progress lines to
 * UpdateAutomaticUI.logHistory, run the SQL, and finish by passing UpdateAutomaticUI.stepVersion
 * to BLL.Version_UABLL.upLastVersion. Statements within a step run in a fixed order because later
 * ones depend on tables, columns or keys that earlier ones create, rename or fill.
 */
using System;

namespace  UpdateAutomatic
{
    public partial class Update
    {
        /// <summary>
        /// 26/04/2024 - Tabela de Layout Tickets
        /// </summary>
        public static void upVersion120()
        {
            String SQL = String.Empty;
            // Each progress message is added to the shared logHistory list and then updateLog is
            // called, so the line is displayed before the SQL that follows runs; the same pair of
            // calls precedes each block in this class.
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela de Layout Tickets");
            UpdateAutomaticUI.updateLog();
            // Querying INFORMATION_SCHEMA.COLUMNS by TABLE_NAME finds a row whenever the table
            // exists with any column, so this works as a table-existence test; finding either
            // Layout_Ticket or LayoutImpressao skips the CREATE. The layout repeats in every
            // CREATE here: Ide is the nonclustered primary key, and the IDENTITY column Id carries
            // the unique clustered index, so rows are stored in Id order. Ide and Status have no
            // default, so inserts must supply them.
            SQL = @"IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Layout_Ticket' OR TABLE_NAME = 'LayoutImpressao')
                        BEGIN
                            CREATE TABLE Layout_Ticket (
                                Ide UNIQUEIDENTIFIER NOT NULL,
                                Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                Nome VARCHAR(50),
                                Data_Alteracao DATETIME NOT NULL DEFAULT '1900-01-01',
                                Status INT NOT NULL,
                                CONSTRAINT [PK_Ide_Layout_Ticket] PRIMARY KEY NONCLUSTERED
                                (
                                    Ide ASC
                                )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                                ) ON [PRIMARY]
                        END";
            // The whole IF…END text goes to the server as one batch, so the existence test and the
            // CREATE are evaluated together there.
            BLL.AtualizaBancoBLL.runCommandDB(SQL);


            // Same existence test, this time accepting either Layout_Ticket_Fields or
            // LayoutImpressaoField. Layout_Ticket__Ide holds the Ide of a Layout_Ticket row, but
            // no foreign key is declared, so only the code that writes rows keeps that link
            // consistent. Grupo, Linha, Posicao, Tamanho and Alinhamento fall back to 0 when an
            // insert omits them.
            SQL = @"IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Layout_Ticket_Fields' OR TABLE_NAME = 'LayoutImpressaoField')
                        BEGIN
                            CREATE TABLE Layout_Ticket_Fields (
                                Ide UNIQUEIDENTIFIER NOT NULL,
                                Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                Layout_Ticket__Ide UNIQUEIDENTIFIER NOT NULL,
                                Grupo INT NOT NULL DEFAULT 0,
                                Nome VARCHAR(100),
                                Linha INT NOT NULL DEFAULT 0,
                                Posicao INT NOT NULL DEFAULT 0,
                                Tamanho INT NOT NULL DEFAULT 0,
                                Alinhamento INT NOT NULL DEFAULT 0,
                                Texto VARCHAR(MAX),
                                Data_Alteracao DATETIME NOT NULL DEFAULT '1900-01-01',
                                Status INT NOT NULL,
                                CONSTRAINT [PK_Ide_Layout_Ticket_Fields] PRIMARY KEY NONCLUSTERED
                                (
                                    Ide ASC
                                )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                                ) ON [PRIMARY]
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Atuallizando campos para a Operação");
            UpdateAutomaticUI.updateLog();

            UpdateAutomaticUI.logHistory.Add("          > Renomeando tabela Operação");
            UpdateAutomaticUI.updateLog();
            // The rename has to run before the ALTERs below, which all address the table as
            // Operacao. On a database that has no Operacoes table the EXISTS test is false and the
            // rename is skipped.
            SQL = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Operacoes') 
                            BEGIN
                                exec sp_rename 'Operacoes', 'Operacao'
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campos tabela Operação");
            UpdateAutomaticUI.updateLog();
            // Adding a NOT NULL column with a DEFAULT makes SQL Server fill every existing row
            // with that default, so the ALTER succeeds on a populated table; the NOT EXISTS test
            // makes a second run skip it.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Operacao'
                            AND COLUMN_NAME = 'Layout_Ticket__Ide') 
                            BEGIN
                                ALTER TABLE Operacao ADD Layout_Ticket__Ide [uniqueidentifier] NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            // Solicitar_Ticket, and Solicitar_Impressora below, start at 0 on every existing
            // Operacao row.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Operacao'
                            AND COLUMN_NAME = 'Solicitar_Ticket') 
                            BEGIN
                                ALTER TABLE Operacao ADD Solicitar_Ticket [bit] NOT NULL DEFAULT(0)
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Operacao'
                            AND COLUMN_NAME = 'Solicitar_Impressora') 
                            BEGIN
                                ALTER TABLE Operacao ADD Solicitar_Impressora [bit] NOT NULL DEFAULT(0)
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Removendo campos tabela Operação");
            UpdateAutomaticUI.updateLog();

            // SQL Server will not drop a column while a constraint, such as its default, still
            // depends on it. dropConstraint is therefore asked to remove whatever is tied to
            // Tipo_Impressao_Ticket before the DROP COLUMN below runs.
            BLL.AtualizaBancoBLL.dropConstraint("Operacao", "Tipo_Impressao_Ticket");
            SQL = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Operacao' 
                            AND COLUMN_NAME = 'Tipo_Impressao_Ticket')
                            BEGIN
                            ALTER TABLE Operacao DROP COLUMN Tipo_Impressao_Ticket;
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            // DestinoOperacao is dropped only while the column is still present, so a rerun finds
            // nothing and does nothing.
            SQL = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Operacao' 
                            AND COLUMN_NAME = 'DestinoOperacao')
                            BEGIN
                            ALTER TABLE Operacao DROP COLUMN DestinoOperacao;
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            // This line is reached only if every earlier call returned without throwing, so the
            // version held in stepVersion is recorded only after all of this step's SQL has been
            // sent.
            BLL.Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// 23/04/2024 - Adiciona campo de Status
        /// </summary>
        public static void upVersion119()
        {
            String SQL = String.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Status na tabela Cli For Contato");
            UpdateAutomaticUI.updateLog();

            // Existing Cli_For_Contato rows get Status 0 from the default. The check only tests
            // for the column, and an ALTER on a missing table fails, so this step depends on the
            // table that upVersion117 creates.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Cli_For_Contato'
                            AND COLUMN_NAME = 'Status')
                        BEGIN
                            ALTER TABLE Cli_For_Contato ADD Status INT NOT NULL DEFAULT(0)
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            BLL.Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// 19/04/2024 - Adiciona campo de Bridge_Machine_Name
        /// </summary>
        public static void upVersion118()
        {
            String SQL = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Status na tabela Movimento");
            UpdateAutomaticUI.updateLog();

            // Movimento here, and Cli_For_Grupo_Mala_Direta below, each gain a Status column that
            // is 0 on existing rows. Each check looks at a single table, so one block can run
            // while the other is skipped.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento'
                            AND COLUMN_NAME = 'Status')
                        BEGIN
                            ALTER TABLE Movimento ADD Status INT NOT NULL DEFAULT(0)
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Status na tabela Cli For Grupo Mala Direta");
            UpdateAutomaticUI.updateLog();

            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Cli_For_Grupo_Mala_Direta'
                            AND COLUMN_NAME = 'Status')
                        BEGIN
                            ALTER TABLE Cli_For_Grupo_Mala_Direta ADD Status INT NOT NULL DEFAULT(0)
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Bridge Machine Name na tabela Movimento NFe");
            UpdateAutomaticUI.updateLog();

            // The block is skipped when Movimento_NFe already has either Bridge_Machine_Name or
            // Save_Machine_Name, so a table that carries Save_Machine_Name does not get
            // Bridge_Machine_Name from this step. Existing rows receive the column's default
            // value.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_NFe'
                            AND (COLUMN_NAME = 'Bridge_Machine_Name' OR COLUMN_NAME = 'Save_Machine_Name'))
                        BEGIN
                            ALTER TABLE Movimento_NFe ADD Bridge_Machine_Name VARCHAR(20) NOT NULL DEFAULT('')
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            BLL.Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// 11/04/2024 - Melhorias na Tabela Cli_For
        /// </summary>
        public static void upVersion117()
        {
            String SQL = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando tabela de Contatos de Cliente/Fornecedor");
            UpdateAutomaticUI.updateLog();
            // This check uses INFORMATION_SCHEMA.TABLES rather than COLUMNS. Cli_For__Ide refers
            // to a Cli_For row by the Ide column that upVersion116 adds to Cli_For. Ide,
            // Cli_For__Ide, Nome, Documento, Telefone, Email and Data_Alteracao reject NULL and
            // have no default, so every insert must provide them; only Tipo falls back to 0.
            SQL = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES 
                            WHERE TABLE_NAME = 'Cli_For_Contato')
                        BEGIN
                        CREATE TABLE [dbo].[Cli_For_Contato](
                            [Ide] [uniqueidentifier] NOT NULL,
                            [Id] [int] NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                            [Cli_For__Ide] [uniqueidentifier] NOT NULL,
                            [Tipo] [int] NOT NULL DEFAULT (0),
                            [Nome] [varchar](60) NOT NULL,
                            [Documento] [varchar](50) NOT NULL,
                            [Telefone] [varchar](30) NOT NULL,
                            [Email] [varchar](60) NOT NULL,
                            [Data_Alteracao] [datetime] NOT NULL,
                        CONSTRAINT [PK_Ide_Cli_For_Contato] PRIMARY KEY NONCLUSTERED
                        (
                            [Ide] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Atuallizando campos de Clientes/Fornecedores");
            UpdateAutomaticUI.updateLog();
            // Limite_Credito is DECIMAL(18, 2), so values are kept to two decimal places; for
            // example, 1500.456 is stored rounded to 1500.46. Existing clients start at 0, as they
            // do for Dia_Base below.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Cli_For'
                            AND COLUMN_NAME = 'Limite_Credito') 
                            BEGIN
                                ALTER TABLE Cli_For ADD Limite_Credito [decimal](18, 2) NOT NULL DEFAULT(0)
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Cli_For'
                            AND COLUMN_NAME = 'Dia_Base') 
                            BEGIN
                                ALTER TABLE Cli_For ADD Dia_Base [int] NOT NULL DEFAULT(0)
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            BLL.Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// 20/03/2024 - Melhorias na Tabela Cli_For
        /// </summary>
        public static void upVersion116()
        {
            String SQL = String.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Ide na tabela de Clientes");
            UpdateAutomaticUI.updateLog();

            // The new Ide column starts with the same CAST default on every existing row. That
            // shared value is what the UPDATE below searches for, which is why Ide has to be added
            // before it can be filled.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Cli_For'
                            AND COLUMN_NAME = 'Ide')
                        BEGIN
                            ALTER TABLE Cli_For ADD 
                                Ide UNIQUEIDENTIFIER DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER) NOT NULL
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Atualizando Ides novos");
            UpdateAutomaticUI.updateLog();

            // NEWID() is evaluated once per row, so each client receives its own value. Matching
            // only rows still at the default leaves already assigned Ides unchanged on a rerun.
            // The values must be unique before the primary key on Ide is built below, because that
            // constraint fails on duplicates.
            SQL = @"UPDATE Cli_For SET Ide = NEWID() WHERE Ide = CAST(0x0 AS UNIQUEIDENTIFIER)";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            // A table can have only one clustered index, so a clustered primary key must be
            // removed before the Id column below can take the UNIQUE CLUSTERED index.
            // HasPrimaryKey decides whether dropPrimaryKey is given Codigo or Ide; the key is then
            // rebuilt as PK_Ide_Cli_For, nonclustered on Ide. When the existing key is not
            // clustered, this whole block is skipped.
            if(BLL.AtualizaBancoBLL.hasPrimaryKeyClustered("Cli_For")){
                if (BLL.AtualizaBancoBLL.HasPrimaryKey("Cli_For", "Codigo"))
                    BLL.AtualizaBancoBLL.dropPrimaryKey("Cli_For", "Codigo");
                else
                    BLL.AtualizaBancoBLL.dropPrimaryKey("Cli_For", "Ide");

                SQL = @"ALTER TABLE Cli_For 
                            ADD CONSTRAINT PK_Ide_Cli_For
                            PRIMARY KEY NONCLUSTERED (Ide)";
                BLL.AtualizaBancoBLL.runCommandDB(SQL);
            }

            // IDENTITY(1,1) numbers the existing rows 1, 2, 3 and so on as the column is added.
            // UNIQUE CLUSTERED then orders Cli_For by Id, matching the layout of the tables
            // created elsewhere in this class.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Cli_For'
                            AND COLUMN_NAME = 'Id') 
                            BEGIN
                                ALTER TABLE Cli_For ADD Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Cli_For__Ide na tabela de Movimento");
            UpdateAutomaticUI.updateLog();

            // Movimento, Financeiro_Conta, Cli_For_Grupo_Mala_Direta and Produto_Fornecedores each
            // gain a Cli_For__Ide column in two steps: first add it with the CAST default, then
            // copy Cli_For.Ide across by matching the old client code.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento'
                            AND COLUMN_NAME = 'Cli_For__Ide')
                        BEGIN
                            ALTER TABLE Movimento ADD 
                                Cli_For__Ide UNIQUEIDENTIFIER DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER) NOT NULL
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            // This copy runs after the NEWID fill above; run earlier, it would copy the default
            // instead of real Ides. The join pairs each movement with the client whose Codigo
            // equals Movimento.Cli_For__Codigo, so a movement with code 42 receives the Ide of
            // client 42. Rows with no matching client keep the default, and rows already filled
            // are not touched again.
            SQL = @"UPDATE Movimento SET 
                        Cli_For__Ide = Cli_For.Ide
                        FROM Movimento, Cli_For
                        WHERE Cli_For.Codigo = Movimento.Cli_For__Codigo AND 
                              Movimento.Cli_For__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Cli_For__Ide na tabela de Financeiro_Conta");
            UpdateAutomaticUI.updateLog();

            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Financeiro_Conta'
                            AND COLUMN_NAME = 'Cli_For__Ide')
                        BEGIN
                            ALTER TABLE Financeiro_Conta ADD 
                                Cli_For__Ide UNIQUEIDENTIFIER DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER) NOT NULL
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            // Financeiro_Conta stores the client code in Cliente__Codigo rather than
            // Cli_For__Codigo; the rest works as in the Movimento update.
            SQL = @"UPDATE Financeiro_Conta SET 
                        Financeiro_Conta.Cli_For__Ide = Cli_For.Ide
                        FROM Financeiro_Conta, Cli_For
                        WHERE Cli_For.Codigo = Financeiro_Conta.Cliente__Codigo AND 
                              Financeiro_Conta.Cli_For__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Cli_For__Ide na tabela de Grupo_Mala_Direta");
            UpdateAutomaticUI.updateLog();

            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Cli_For_Grupo_Mala_Direta'
                            AND COLUMN_NAME = 'Cli_For__Ide')
                        BEGIN
                            ALTER TABLE Cli_For_Grupo_Mala_Direta ADD 
                                Cli_For__Ide UNIQUEIDENTIFIER DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER) NOT NULL
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            // In this table the old link column is named Cli_For and holds the client code that is
            // matched against Cli_For.Codigo.
            SQL = @"UPDATE Cli_For_Grupo_Mala_Direta SET 
                        Cli_For_Grupo_Mala_Direta.Cli_For__Ide = Cli_For.Ide
                        FROM Cli_For_Grupo_Mala_Direta, Cli_For
                        WHERE Cli_For.Codigo = Cli_For_Grupo_Mala_Direta.Cli_For AND 
                              Cli_For_Grupo_Mala_Direta.Cli_For__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Cli_For__Ide na tabela de Produto_Fornecedores");
            UpdateAutomaticUI.updateLog();

            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Produto_Fornecedores'
                            AND COLUMN_NAME = 'Cli_For__Ide')
                        BEGIN
                            ALTER TABLE Produto_Fornecedores ADD 
                                Cli_For__Ide UNIQUEIDENTIFIER DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER) NOT NULL
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            // Produto_Fornecedores matches on Cli_For__Codigo, as Movimento does.
            SQL = @"UPDATE Produto_Fornecedores SET 
                        Produto_Fornecedores.Cli_For__Ide = Cli_For.Ide
                        FROM Produto_Fornecedores, Cli_For
                        WHERE Cli_For.Codigo = Produto_Fornecedores.Cli_For__Codigo AND 
                              Produto_Fornecedores.Cli_For__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Ajustando configurações");
            UpdateAutomaticUI.updateLog();

            // Converts the default-client setting from a client code to that client's Ide: a Valor
            // of 15 in the ClientePadrao row becomes the Ide of the Cli_For row whose Codigo is
            // 15. The EXISTS test looks at any Config starting with ClientePadrao whose Valor is
            // numeric, while the UPDATE changes only the row named exactly ClientePadrao.
            SQL = @"IF EXISTS(SELECT * FROM
                        Configuracao WHERE Config LIKE
                        'ClientePadrao%' AND ISNUMERIC(Valor)=1)
                        BEGIN
                            UPDATE Configuracao SET 
                            Configuracao.Valor = Cli_For.Ide 
                            FROM Configuracao, Cli_For WHERE Valor = Cli_For.Codigo AND Config = 'ClientePadrao'
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            BLL.Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// 07/03/2024 - Adiciona campo de data abertura original (mantém origem V12)
        /// </summary>
        public static void upVersion115()
        {
            String SQL = String.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Criando campo de Data Abertura Original na tabela Movimento Mesa");
            UpdateAutomaticUI.updateLog();
            // Existing Movimento_Mesa rows receive the DATETIME default as their
            // Data_Abertura_Original. The check only tests for the column, so the table itself
            // must already exist.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Mesa'
                            AND COLUMN_NAME = 'Data_Abertura_Original') 
                            BEGIN
                                ALTER TABLE Movimento_Mesa ADD Data_Abertura_Original DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            BLL.Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }


        /// <summary>
        /// 07/03/2024 - Adiciona campo de Movimento Destino (mantém origem V12)
        /// </summary>
        public static void upVersion114()
        {
            String SQL = String.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Movimento destino na tabela Movimento Mesa");
            UpdateAutomaticUI.updateLog();
            // Each existing Movimento_Mesa row gets the default in Movimento_Destino__Ide; SQL
            // Server converts the string literal to UNIQUEIDENTIFIER when it applies the default.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Mesa'
                            AND COLUMN_NAME = 'Movimento_Destino__Ide')
                        BEGIN
                            ALTER TABLE Movimento_Mesa ADD Movimento_Destino__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            BLL.Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }


        /// <summary>
        /// 25/01/2024 - Criação da tabela de Transferências
        /// </summary>
        public static void upVersion113()
        {
            String SQL = String.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Adicionanda tabela Tranferencia");
            UpdateAutomaticUI.updateLog();
            // Apart from Id, only Ide, Sequencia, Situacao and Status reject NULL without a
            // default, so those four must be supplied on insert. The integer and BIT columns fall
            // back to 0, the DATETIME columns to the literal default, and Descricao accepts NULL.
            SQL = @"IF NOT EXISTS(SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Transferencia')
                        BEGIN
                            CREATE TABLE Transferencia (
                                Ide UNIQUEIDENTIFIER NOT NULL,
                                Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                Filial_Origem INT NOT NULL DEFAULT 0,
                                Filial_Destino INT NOT NULL DEFAULT 0,
                                Data DATETIME NOT NULL DEFAULT '1900-01-01',
                                Sequencia INT NOT NULL,
                                Efetivado BIT NOT NULL DEFAULT 0,
                                Efetivado_Data DATETIME NOT NULL DEFAULT '1900-01-01',
                                Efetivado_Por INT NOT NULL DEFAULT 0,
                                Descricao VARCHAR(100),
                                Confirmacao_Recebimento BIT NOT NULL DEFAULT 0,
                                Recebido BIT NOT NULL DEFAULT 0,
                                Recebido_Data DATETIME NOT NULL DEFAULT '1900-01-01',
                                Recebido_Por INT NOT NULL DEFAULT 0,
                                Data_Alteracao DATETIME NOT NULL DEFAULT '1900-01-01',
                                Situacao INT NOT NULL,
                                Status INT NOT NULL,
                                CONSTRAINT [PK_Ide_Transferencia] PRIMARY KEY NONCLUSTERED
                                (
                                    Ide ASC
                                )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                                ) ON [PRIMARY]
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionanda tabela Transferencia_Produto");
            UpdateAutomaticUI.updateLog();
            // Transferencia__Ide holds the Ide of the parent Transferencia row and takes the CAST
            // default when omitted. Produto__Codigo is VARCHAR, but its default is the number 0,
            // which SQL Server converts to the string '0'. Qtde keeps five decimals, Valor_Unit
            // ten and Valor_Total two, so 3 units at 1.2345678901 give 3.7037036703, which
            // Valor_Total holds only as 3.70. Tipo and the Produto__ type, grade, size and colour
            // columns have no default.
            SQL = @"IF NOT EXISTS( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Transferencia_Produto')
                        BEGIN
                            CREATE TABLE Transferencia_Produto(
                                Ide UNIQUEIDENTIFIER NOT NULL,
                                Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                Transferencia__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER),
                                Produto__Codigo VARCHAR(30) NOT NULL DEFAULT 0,
                                Qtde DECIMAL(18, 5) NOT NULL DEFAULT 0,
                                Valor_Unit DECIMAL(18, 10) NOT NULL DEFAULT 0,
                                Valor_Total DECIMAL(18, 2) NOT NULL DEFAULT 0,
                                Tabela_Preco__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER),
                                Data_Alteracao DATETIME NOT NULL DEFAULT '1900-01-01',
                                Tipo CHAR(1) NOT NULL,
                                Produto__Tipo CHAR(1) NOT NULL,
                                Produto__Codigo_Grade VARCHAR(40) NOT NULL,
                                Produto__Tamanho INT NOT NULL,
                                Produto__Cor INT NOT NULL,
                                CONSTRAINT [PK_Ide_Transferencia_Produto] PRIMARY KEY NONCLUSTERED
                                (
                                    Ide ASC
                                )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                                ) ON [PRIMARY]
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Transferencia__Ide na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // This is added only after both transfer tables exist; every existing Movimento row
            // receives the CAST default in Transferencia__Ide.
            SQL = @"IF NOT EXISTS( SELECT TOP 1 1 FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'Transferencia__Ide')
                        BEGIN
                            ALTER TABLE Movimento ADD Transferencia__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER)
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização da versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            BLL.Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// 05/01/2024 - Adiciona tabela de Centro de Custo
        /// </summary>
        public static void upVersion112()
        {
            String SQL = String.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela de Centros de Custo");
            UpdateAutomaticUI.updateLog();
            // The CREATE is skipped when either Centro_Custo or CentroCusto already exists. Codigo
            // has its own UNIQUE constraint alongside the clustered Id, so two rows cannot share a
            // code. Inativo defaults to 0, while Nome and Data_Alteracao must be supplied.
            SQL = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES 
                            WHERE TABLE_NAME = 'Centro_Custo' OR TABLE_NAME = 'CentroCusto')
                        BEGIN
                        CREATE TABLE [dbo].[Centro_Custo](
                            [Ide] [uniqueidentifier] NOT NULL,
                            [Id] [int] NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                            [Codigo] [int] NOT NULL UNIQUE,
                            [Nome] [varchar](50) NOT NULL,
                            [Inativo] [bit] NOT NULL DEFAULT (0),
                            [Data_Alteracao] [datetime] NOT NULL,
                        CONSTRAINT [PK_Ide_Centro_Custo] PRIMARY KEY NONCLUSTERED
                        (
                            [Ide] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add(" > Atuallizando campos de Financeiro Conta");
            UpdateAutomaticUI.updateLog();
            // The TABLE_NAME literal ends with a space. SQL Server's = comparison ignores trailing
            // spaces, so it still matches Financeiro_Conta. Existing rows receive the default in
            // Centro_Custo__Ide.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Financeiro_Conta '
                            AND COLUMN_NAME = 'Centro_Custo__Ide') 
                            BEGIN
                                ALTER TABLE Financeiro_Conta ADD Centro_Custo__Ide [uniqueidentifier] NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);


            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            // As in each step above, the version is recorded last, after every SQL batch of this
            // step has been sent.
            BLL.Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }
    }
}
