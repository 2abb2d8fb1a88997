#region


#endregion

namespace UpdateAutomatic
{
    public partial class Update
    {
        #region 37.35.5.69

        /// <summary>
        /// Adds SaveWeb to Movimento_NFe, then moves the NFe_WebServices primary key from Id to Ide
        /// before adding SaveWeb and Status there. The key move relies on NFe_WebServices already
        /// having an Ide column with distinct, non-null values, since nothing in this method
        /// creates or fills it.
        /// </summary>
        public static void upVersion569()
        {
            string sql = string.Empty;

            // The message is added and updateLog is called before the SQL runs, so if runCommandDB
            // throws, the last logged line names the step that was in progress.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Movimento_NFe");
            UpdateAutomaticUI.updateLog();
            // The DEFAULT(0) lets a NOT NULL column be added to a table that already has rows: SQL
            // Server writes the default into each existing row, while a NOT NULL column without a
            // default cannot be added to a non-empty table.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_NFe' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Movimento_NFe ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // A table holds at most one clustered index, so this helper is called before the key
            // work below, and the replacement key on Ide is declared NONCLUSTERED.
            BLL.AtualizaBancoBLL.verifyAndDropClusteredKey("NFe_WebServices");

            UpdateAutomaticUI.logHistory.Add("          > Setando primary key Ide para a tabela NFe_WebServices");
            // The old key on Id is dropped only when HasPrimaryKey reports it, and the new key is
            // added only when none is reported on Ide, so a second run performs neither step.
            if (BLL.AtualizaBancoBLL.HasPrimaryKey("NFe_WebServices", "Id"))
                BLL.AtualizaBancoBLL.dropPrimaryKey("NFe_WebServices", "Id");
            if (!BLL.AtualizaBancoBLL.HasPrimaryKey("NFe_WebServices", "Ide"))
            {
                // Creating a primary key fails if Ide holds duplicates or NULLs, so the existing
                // data must already meet that rule.
                sql = @"ALTER TABLE NFe_WebServices ADD CONSTRAINT PK_Ide_NFe_WebServices PRIMARY KEY NONCLUSTERED (Ide)";
                BLL.AtualizaBancoBLL.runCommandDB(sql);
            }

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela NFe_WebServices");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'NFe_WebServices' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE NFe_WebServices ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Status na tabela NFe_WebServices");
            UpdateAutomaticUI.updateLog();
            // Status starts at 0 in existing rows through the same default rule as SaveWeb.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'NFe_WebServices' AND COLUMN_NAME = 'Status')
                        BEGIN
                            ALTER TABLE NFe_WebServices ADD Status INT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);
        }

        #endregion

        #region 37.35.5.68

        /// <summary>
        /// Adds the SaveWeb flag to the bank account, payment and financial tables, and a separate
        /// CaixaWeb flag to Financeiro_Caixa_Mov. Bancos and Caixas are each re-keyed in five
        /// ordered steps: add Ide, fill it from Codigo, drop the clustered key, add a clustered
        /// identity Id, then move the primary key from Codigo to Ide.
        /// </summary>
        public static void upVersion568()
        {
            string sql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela ContaBancaria");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ContaBancaria' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE ContaBancaria ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela ContaBancariaCarteira");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ContaBancariaCarteira' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE ContaBancariaCarteira ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela FormaPagamento");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'FormaPagamento' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE FormaPagamento ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela FormaPagamentoParcela");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'FormaPagamentoParcela' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE FormaPagamentoParcela ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Movimento_Financeiro");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Financeiro' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Movimento_Financeiro ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Ide na tabela Bancos");
            UpdateAutomaticUI.updateLog();
            // Ide is added NOT NULL with a constant default, so right after this step every
            // existing row carries the same value; the update that follows replaces it.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Bancos' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            ALTER TABLE Bancos ADD Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // Casts the 16-byte MD5 of 'bancos' followed by Codigo to a GUID, so the same Codigo
            // yields the same Ide on every database (Codigo 7 hashes the text 'bancos7'). Only
            // rows still holding the column default are changed, so a rerun leaves filled rows
            // alone. EXEC defers compiling the UPDATE until it runs, which lets the batch compile
            // even when Ide is absent.
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Bancos' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            EXEC ('UPDATE Bancos SET Ide = CAST(HASHBYTES(''MD5'', ''bancos'' + CAST(Codigo AS varchar(50))) AS UNIQUEIDENTIFIER) 
                                   WHERE Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // Must come before the identity column below: that column is created UNIQUE CLUSTERED
            // and would clash with any clustered index still on the table.
            BLL.AtualizaBancoBLL.verifyAndDropClusteredKey("Bancos");

            UpdateAutomaticUI.logHistory.Add("          > Colocando cluster no campo de Id na tabela Bancos");
            UpdateAutomaticUI.updateLog();
            // IDENTITY(1,1) numbers the existing rows from 1 upward as the column is added, and
            // the UNIQUE CLUSTERED constraint then orders the table by Id.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Bancos' AND COLUMN_NAME = 'Id') 
                            BEGIN
                                ALTER TABLE Bancos ADD Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Setando primary key Ide para o Bancos");
            // The key on Codigo has to be dropped before another primary key can be declared. Ide
            // must already hold distinct hashed values, or two rows sharing the default would make
            // the new key fail. For example, rows with Codigo 1 and 2 get the hashes of 'bancos1'
            // and 'bancos2', so the key is accepted.
            if (BLL.AtualizaBancoBLL.HasPrimaryKey("Bancos", "Codigo"))
                BLL.AtualizaBancoBLL.dropPrimaryKey("Bancos", "Codigo");
            if (!BLL.AtualizaBancoBLL.HasPrimaryKey("Bancos", "Ide"))
            {
                // Declared NONCLUSTERED because the clustered index now belongs to Id.
                sql = @"ALTER TABLE Bancos ADD CONSTRAINT PK_Ide_Bancos PRIMARY KEY NONCLUSTERED (Ide)";
                BLL.AtualizaBancoBLL.runCommandDB(sql);
            }

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Bancos");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Bancos' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Bancos ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Ide na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            // Caixas goes through the same re-keying sequence as Bancos, in the same order and for
            // the same reasons.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            ALTER TABLE Caixas ADD Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // Prefixing 'caixa' instead of 'bancos' means a Caixas row and a Bancos row with the
            // same Codigo, say 3, hash different texts ('caixa3' versus 'bancos3') and so get
            // different Ide values.
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            EXEC ('UPDATE Caixas SET Ide = CAST(HASHBYTES(''MD5'', ''caixa'' + CAST(Codigo AS varchar(50))) AS UNIQUEIDENTIFIER) 
                                   WHERE Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // Clears the clustered slot before the UNIQUE CLUSTERED Id below, exactly as for
            // Bancos.
            BLL.AtualizaBancoBLL.verifyAndDropClusteredKey("Caixas");

            UpdateAutomaticUI.logHistory.Add("          > Colocando cluster no campo de Id na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'Id') 
                            BEGIN
                                ALTER TABLE Caixas ADD Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Setando primary key Ide para o Caixas");
            // Ide was filled by the hash update above, so the nonclustered key on Ide can be
            // created once the Codigo key is gone.
            if (BLL.AtualizaBancoBLL.HasPrimaryKey("Caixas", "Codigo"))
                BLL.AtualizaBancoBLL.dropPrimaryKey("Caixas", "Codigo");
            if (!BLL.AtualizaBancoBLL.HasPrimaryKey("Caixas", "Ide"))
            {
                sql = @"ALTER TABLE Caixas ADD CONSTRAINT PK_Ide_Caixas PRIMARY KEY NONCLUSTERED (Ide)";
                BLL.AtualizaBancoBLL.runCommandDB(sql);
            }

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Caixas ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Financeiro_Caixa");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Caixa' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // CaixaWeb is a separate bit from the SaveWeb added next; both start at 0 in existing
            // rows.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CaixaWeb na tabela Financeiro_Caixa_Mov");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Caixa_Mov' AND COLUMN_NAME = 'CaixaWeb')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa_Mov ADD CaixaWeb BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Financeiro_Caixa_Mov");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Caixa_Mov' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa_Mov ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Financeiro_Caixa_Link");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Caixa_Link' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa_Link ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Financeiro_Conta");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Conta' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Financeiro_Conta ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela ContaBancariaMov");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ContaBancariaMov' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE ContaBancariaMov ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);
        }

        #endregion

        #region 37.35.5.67

        /// <summary>
        /// Adds ValorIcmsSubstituto to Movimento_Produto and creates ProdutoUltimaCompra with the
        /// same key layout that Bancos and Caixas reach in upVersion568: a nonclustered primary key
        /// on Ide and a clustered identity Id.
        /// </summary>
        public static void upVersion567()
        {
            string sql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo ValorIcmsSubstituto na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // DEFAULT 0 fills existing rows; DECIMAL(18,4) keeps four decimal places, so 12.34567
            // is stored as 12.3457.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                    TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'ValorIcmsSubstituto')
                                BEGIN
                                    ALTER TABLE Movimento_Produto ADD ValorIcmsSubstituto DECIMAL(18,4) NOT NULL DEFAULT 0
                                END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Criando a tabela ProdutoUltimaCompra");
            UpdateAutomaticUI.updateLog();
            // The check uses COLUMNS by table name alone: any column row for ProdutoUltimaCompra
            // means the table exists, so creation is skipped on a rerun. No column in the new
            // table has a default, so each insert must supply every value except Id.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'ProdutoUltimaCompra')
                        BEGIN
                            CREATE TABLE ProdutoUltimaCompra (
                                    Ide UNIQUEIDENTIFIER NOT NULL,
                                    Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                    Filial__Codigo INT NOT NULL,
                                    Produto__Ide UNIQUEIDENTIFIER NOT NULL,
                                    Movimento__Ide UNIQUEIDENTIFIER NOT NULL,
                                    Data DATETIME NOT NULL,
                                    BaseStRetido DECIMAL (18,4) NOT NULL,
                                    ValorIcmsSubstituto DECIMAL (18,4) NOT NULL,
                                    ValorIcmsStRetido DECIMAL (18,4) NOT NULL,
                                    PercentualIcmsSt DECIMAL (18,4) NOT NULL,
                                    BaseFcpStRetido DECIMAL (18,2) NOT NULL,
                                    PercentualFcpStRetido DECIMAL (18,4) NOT NULL,
                                    ValorFcpStRetido DECIMAL (18,2) NOT NULL,
                                    DataAlteracao DATETIME NOT NULL,
                                    Status INT NOT NULL,
                                    SaveWeb BIT NOT NULL,
                                    CONSTRAINT [PK_Ide_ProdutoUltimaCompra] PRIMARY KEY NONCLUSTERED ([Ide] ASC)
                                        WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])
                                    ON [PRIMARY]
                        END";
            // The two FCP amount columns use scale 2 while the other amounts use 4, so 1.2345
            // keeps four places in ValorIcmsStRetido but becomes 1.23 in ValorFcpStRetido.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
        }

        #endregion

        #region 37.35.5.66

        /// <summary>
        /// Adds three POS-related columns to AdministradoraCartao and PosIdOrder to Movimento_TEF.
        /// Each is NOT NULL with a default, so existing rows take the default and the ALTER
        /// succeeds on populated tables.
        /// </summary>
        public static void upVersion566()
        {
            string sql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SerialPos na tabela AdministradoraCartao");
            UpdateAutomaticUI.updateLog();
            // Each column's length limits what inserts may store: a value longer than 256
            // characters is rejected for SerialPos, and the other text columns apply their own
            // limits the same way.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'AdministradoraCartao' AND COLUMN_NAME = 'SerialPos')
                        BEGIN
                            ALTER TABLE AdministradoraCartao ADD SerialPos VARCHAR(256) NOT NULL DEFAULT ('');
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de TipoPosIntegrado na tabela AdministradoraCartao");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'AdministradoraCartao' AND COLUMN_NAME = 'TipoPosIntegrado')
                        BEGIN
                            ALTER TABLE AdministradoraCartao ADD TipoPosIntegrado INT NOT NULL DEFAULT (0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ChaveUnicaEmpresaPos na tabela AdministradoraCartao");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'AdministradoraCartao' AND COLUMN_NAME = 'ChaveUnicaEmpresaPos')
                        BEGIN
                            ALTER TABLE AdministradoraCartao ADD ChaveUnicaEmpresaPos VARCHAR(50) NOT NULL DEFAULT ('');
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de PosIdOrder na tabela Movimento_TEF");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_TEF' AND COLUMN_NAME = 'PosIdOrder')
                        BEGIN
                            ALTER TABLE Movimento_TEF ADD PosIdOrder VARCHAR(100) NOT NULL DEFAULT ('');
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);
        }

        #endregion

        #region 37.35.5.65

        /// <summary>
        /// Changes SincronizadoScanntech on Movimento to INT NOT NULL, removing what depends on the
        /// column before altering its type.
        /// </summary>
        public static void upVersion565()
        {
            string sql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Alterando o campo de SincronizadoScanntech na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // Must run before the ALTER COLUMN, because SQL Server will not change the type of a
            // column that a default or other constraint depends on. No new default is added
            // afterwards, so inserts that omit this column fail once it is NOT NULL.
            BLL.AtualizaBancoBLL.dropConstraint("Movimento", "SincronizadoScanntech");
            // The conversion fails if any existing value is NULL or cannot be cast to INT; when
            // the column is absent, the IF EXISTS guard skips the step.
            sql = @"IF EXISTS(SELECT *    
                            FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'SincronizadoScanntech')
                        BEGIN
                            ALTER TABLE Movimento ALTER COLUMN SincronizadoScanntech INT NOT NULL;
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);
        }

        #endregion

        #region 37.35.5.64

        /// <summary>
        /// Adds Filial to Classificacao_Mercadologica; existing rows get 0 from the default, and
        /// the NOT EXISTS guard makes a rerun do nothing.
        /// </summary>
        public static void upVersion564()
        {
            string sql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Filial na tabela de Classificacao_Mercadologica");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Classificacao_Mercadologica'
                            AND COLUMN_NAME = 'Filial')
                        BEGIN
                            ALTER TABLE Classificacao_Mercadologica ADD 
                                Filial INT NOT NULL DEFAULT(0)
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);
        }

        #endregion

    }
}
