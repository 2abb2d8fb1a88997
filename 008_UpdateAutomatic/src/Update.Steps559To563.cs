/*
 * Holds five schema upgrade steps (upVersion559 to upVersion563) for a SQL Server database. They
 * share no state except the static UpdateAutomaticUI.logHistory list. Each step builds T-SQL text
 * and passes it to BLL.AtualizaBancoBLL.runCommandDB, and most statements are wrapped in
 * INFORMATION_SCHEMA checks so that running them again does nothing. upVersion559 and upVersion563
 * both move a table from an integer Codigo key to a GUID Ide key in the same order. They add Ide
 * with a default, fill it from an MD5 hash of the code, carry it into the tables that refer to it,
 * add a clustered IDENTITY Id, and swap the primary key. The other three methods only add tables
 * and columns.
 */
namespace UpdateAutomatic
{
    public partial class Update
    {
        /// <summary>
        /// Migrates AdministradoraCartao from the integer key Codigo to the GUID key Ide, moves the
        /// tables that point to it onto Ide, and seeds AdministradoraCartaoParcela. Every step
        /// checks the schema or data first, so running the method again on an upgraded database
        /// changes nothing.
        /// </summary>
        public static void upVersion563()
        {
            // sql is reused for each statement, and it is set again before every runCommandDB call
            // in this method, so no text carries over from one step to the next.
            string sql = "";


            #region Adicionando o campo de Ide na tabela AdministradoraCartao
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Ide na tabela AdministradoraCartao");
            UpdateAutomaticUI.updateLog();
            // NOT NULL needs a default to fill existing rows. The all-zero GUID also marks rows
            // whose Ide has not been set yet, which the next statement looks for.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS\r\n" +
                "                            WHERE TABLE_NAME = 'AdministradoraCartao' AND COLUMN_NAME = 'Ide')\r\n" +
                "BEGIN\r\n" +
                "ALTER TABLE AdministradoraCartao ADD Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);\r\n" +
                "END";

            // This ALTER runs as its own batch, before the UPDATE below. The UPDATE is wrapped in
            // EXEC because SQL Server compiles a whole batch first, and a plain UPDATE that names
            // a missing Ide column would fail at compile time even inside the IF.
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // Para atribuir o Ide, precisa da tabela original, garantir que o campo exista
            sql = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS\r\n" +
            "                            WHERE TABLE_NAME = 'AdministradoraCartao' AND COLUMN_NAME = 'Ide')\r\n" +
                "BEGIN\r\n" +
                "EXEC ('UPDATE AdministradoraCartao SET Ide = CAST(HASHBYTES(''MD5'', ''administradoracartao'' + CAST(Codigo AS varchar(50))) AS UNIQUEIDENTIFIER) \r\n" +
                "WHERE Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')\r\n" +
                "END";

            // Ide is derived, not random. MD5 of the text 'administradoracartao' followed by
            // Codigo gives 16 bytes, which fill a uniqueidentifier exactly. For Codigo 12 the
            // hashed text is 'administradoracartao12'. The referencing tables below hash the same
            // text from their AdministradoraCartao__Codigo, so they reach the same GUID without
            // any join. Only rows still holding the column default are touched, so a rerun leaves
            // filled rows alone.
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // precisa excluir a chave principal da tabela, se existir
            BLL.AtualizaBancoBLL.verifyAndDropClusteredKey("AdministradoraCartao");

            // The Id column below is declared UNIQUE CLUSTERED, so it can only be added after the
            // key removal call above. IDENTITY(1,1) numbers the existing rows from 1 as the column
            // is added.
            UpdateAutomaticUI.logHistory.Add("          > Colocando cluster no campo de Id na tabela AdministradoraCartao");
            UpdateAutomaticUI.updateLog();
            // IDENTITY numbers the existing rows, so the new NOT NULL column needs no default.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'AdministradoraCartao' AND COLUMN_NAME = 'Id') \r\n" +
                            "BEGIN\r\n" +
                                "ALTER TABLE AdministradoraCartao ADD Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED\r\n" +
                            "END";
            // If Id already exists the IF skips the ALTER, so the clustered index made on the
            // first run stays in place.
            BLL.AtualizaBancoBLL.runCommandDB(sql);


            // HasPrimaryKey is asked about Codigo and about Ide separately. A database that
            // already has the Ide key skips both branches, and one that has neither key only gains
            // the new one.
            UpdateAutomaticUI.logHistory.Add("          > Setando primary key Ide para o AdministradoraCartao");
            // alterar a primary key da tabela caso exista.
            if (BLL.AtualizaBancoBLL.HasPrimaryKey("AdministradoraCartao", "Codigo"))
                BLL.AtualizaBancoBLL.dropPrimaryKey("AdministradoraCartao", "Codigo");


            if (!BLL.AtualizaBancoBLL.HasPrimaryKey("AdministradoraCartao", "Ide"))
            {
                // NONCLUSTERED because the clustered index is already on Id. Ide must be filled
                // and unique by now, or this constraint fails.
                sql = "ALTER TABLE AdministradoraCartao ADD CONSTRAINT PK_Ide_AdministradoraCartao PRIMARY KEY NONCLUSTERED (Ide)";
                // Distinct Codigo values give distinct hash input texts, so two rows could share
                // an Ide only through an MD5 collision.
                BLL.AtualizaBancoBLL.runCommandDB(sql);
            }

            #endregion

            #region Adicionando o campo de SaveWeb na tabela AdministradoraCartao
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela AdministradoraCartao");
            UpdateAutomaticUI.updateLog();
            // Existing rows receive 0 through the default, which NOT NULL requires on a table that
            // already has data.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS\r\n" +
                            "WHERE TABLE_NAME = 'AdministradoraCartao' AND COLUMN_NAME = 'SaveWeb')\r\n" +
                            "BEGIN\r\n" +
                                "ALTER TABLE AdministradoraCartao ADD SaveWeb BIT NOT NULL DEFAULT(0);\r\n" +
                            "END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion

            #region Adicionando o campo de DiasDemaisParcelas na tabela AdministradoraCartao
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de DiasDemaisParcelas na tabela AdministradoraCartao");
            UpdateAutomaticUI.updateLog();
            // The new column starts at 0 on all rows, and the copy below uses that 0 to find rows
            // that have not been filled yet.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS\r\n" +
                            "WHERE TABLE_NAME = 'AdministradoraCartao' AND COLUMN_NAME = 'DiasDemaisParcelas')\r\n" +
                            "BEGIN\r\n" +
                                "ALTER TABLE AdministradoraCartao ADD DiasDemaisParcelas INT NOT NULL DEFAULT(0);\r\n" +
                            "END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);


            sql = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS \r\n" +
                                       " WHERE TABLE_NAME = 'AdministradoraCartao' AND COLUMN_NAME = 'DiasDemaisParcelas')\r\n" +
                                   "BEGIN\r\n" +
                                       "UPDATE AdministradoraCartao SET DiasDemaisParcelas = Dias WHERE DiasDemaisParcelas = 0;\r\n" +
                                   "END";
            // Rows still at 0 take their value from Dias. A row with Dias 30 gets
            // DiasDemaisParcelas 30. A row whose Dias is also 0 stays at 0 and matches this WHERE
            // again on a later run, which changes nothing.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion

            #region Adicionando o campo de AdministradoraCartao__Ide na tabela Financeiro_Conta
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de AdministradoraCartao__Ide na tabela Financeiro_Conta");
            UpdateAutomaticUI.updateLog();
            // Financeiro_Conta gets the same default as AdministradoraCartao.Ide. A row whose old
            // code is not above zero keeps that default after the copy below.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS\r\n" +
                            "WHERE TABLE_NAME = 'Financeiro_Conta' AND COLUMN_NAME = 'AdministradoraCartao__Ide')\r\n" +
                            "BEGIN\r\n" +
                                "ALTER TABLE Financeiro_Conta ADD AdministradoraCartao__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);\r\n" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // Both columns must exist. Once AdministradoraCartao__Codigo is dropped further down,
            // this step is skipped on later runs.
            sql = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS \r\n" +
                                       " WHERE TABLE_NAME = 'Financeiro_Conta' AND COLUMN_NAME = 'AdministradoraCartao__Ide')\r\n" +
                                       "AND EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS \r\n" +
                                       " WHERE TABLE_NAME = 'Financeiro_Conta' AND COLUMN_NAME = 'AdministradoraCartao__Codigo')\r\n" +
                                   "BEGIN\r\n" +
                                       "EXEC('UPDATE Financeiro_Conta SET AdministradoraCartao__Ide = CAST(HASHBYTES(''MD5'', ''administradoracartao'' + CAST(AdministradoraCartao__Codigo AS varchar(50))) AS UNIQUEIDENTIFIER) WHERE AdministradoraCartao__Codigo > 0')\r\n" +
                                   "END";
            // Unlike the AdministradoraCartao update, this one does not filter on the current Ide
            // value. While the old column still exists, a rerun rewrites every row with a positive
            // code. The hash is the same each time, so the stored values do not change. For
            // example, AdministradoraCartao__Codigo 12 hashes 'administradoracartao12' and matches
            // AdministradoraCartao.Ide for Codigo 12.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion

            #region Adicionando o campo de AdministradoraCartao__Ide na tabela FormaPagamento
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de AdministradoraCartao__Ide na tabela FormaPagamento");
            UpdateAutomaticUI.updateLog();
            // FormaPagamento follows the same two steps as Financeiro_Conta: add the GUID column
            // with its default, then hash the old code into it.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS\r\n" +
                            "WHERE TABLE_NAME = 'FormaPagamento' AND COLUMN_NAME = 'AdministradoraCartao__Ide')\r\n" +
                            "BEGIN\r\n" +
                                "ALTER TABLE FormaPagamento ADD AdministradoraCartao__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);\r\n" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            sql = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS \r\n" +
                                       " WHERE TABLE_NAME = 'FormaPagamento' AND COLUMN_NAME = 'AdministradoraCartao__Ide')\r\n" +
                                       "AND EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS \r\n" +
                                       " WHERE TABLE_NAME = 'FormaPagamento' AND COLUMN_NAME = 'AdministradoraCartao__Codigo')\r\n" +
                                   "BEGIN\r\n" +
                                       "EXEC('UPDATE FormaPagamento SET AdministradoraCartao__Ide = CAST(HASHBYTES(''MD5'', ''administradoracartao'' + CAST(AdministradoraCartao__Codigo AS varchar(50))) AS UNIQUEIDENTIFIER) WHERE AdministradoraCartao__Codigo > 0')\r\n" +
                                   "END";
            // The prefix must stay 'administradoracartao' in lowercase. HASHBYTES works on the
            // bytes of the text, so any other spelling or case would produce GUIDs that match no
            // AdministradoraCartao.Ide.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion

            #region Adicionando o campo de AdministradoraCartao__Ide na tabela Movimento_Financeiro
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de AdministradoraCartao__Ide na tabela Movimento_Financeiro");
            UpdateAutomaticUI.updateLog();
            // Movimento_Financeiro is the third table that refers to AdministradoraCartao, and it
            // gets the same column and default.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS\r\n" +
                            "WHERE TABLE_NAME = 'Movimento_Financeiro' AND COLUMN_NAME = 'AdministradoraCartao__Ide')\r\n" +
                            "BEGIN\r\n" +
                                "ALTER TABLE Movimento_Financeiro ADD AdministradoraCartao__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);\r\n" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            sql = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS \r\n" +
                                       " WHERE TABLE_NAME = 'Movimento_Financeiro' AND COLUMN_NAME = 'AdministradoraCartao__Ide')\r\n" +
                                       "AND EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS \r\n" +
                                       " WHERE TABLE_NAME = 'Movimento_Financeiro' AND COLUMN_NAME = 'AdministradoraCartao__Codigo')\r\n" +
                                   "BEGIN\r\n" +
                                       "EXEC('UPDATE Movimento_Financeiro SET AdministradoraCartao__Ide = CAST(HASHBYTES(''MD5'', ''administradoracartao'' + CAST(AdministradoraCartao__Codigo AS varchar(50))) AS UNIQUEIDENTIFIER) WHERE AdministradoraCartao__Codigo > 0')\r\n" +
                                   "END";
            // As in the other two tables, rows with a code of 0 or below keep the default GUID,
            // because the WHERE only takes positive codes.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion

            #region Removendo o campo AdministradoraCartao__Codigo na tabela Financeiro_Conta, FormaPagamento, Movimento_Financeiro
            // These drops must come after the three copies above. Once a column is gone, its code
            // cannot be turned into a GUID again.
            UpdateAutomaticUI.logHistory.Add("          > Removendo o campo AdministradoraCartao__Codigo na tabela Financeiro_Conta");
            UpdateAutomaticUI.updateLog();
            // After these three drops, the EXISTS checks on AdministradoraCartao__Codigo in the
            // copy steps above come out false, so none of those UPDATEs run again on later calls.
            BLL.AtualizaBancoBLL.dropColumn("Financeiro_Conta", "AdministradoraCartao__Codigo");
            UpdateAutomaticUI.logHistory.Add("          > Removendo o campo AdministradoraCartao__Codigo na tabela FormaPagamento");
            UpdateAutomaticUI.updateLog();
            // The FormaPagamento column is dropped only after its copy has run earlier in this
            // same call.
            BLL.AtualizaBancoBLL.dropColumn("FormaPagamento", "AdministradoraCartao__Codigo");
            UpdateAutomaticUI.logHistory.Add("          > Removendo o campo AdministradoraCartao__Codigo na tabela Movimento_Financeiro");
            UpdateAutomaticUI.updateLog();
            // The Movimento_Financeiro drop is the last of the three. From here on, only the GUID
            // columns link these tables to AdministradoraCartao.
            BLL.AtualizaBancoBLL.dropColumn("Movimento_Financeiro", "AdministradoraCartao__Codigo");
            #endregion

            #region Criando tabela AdministradoraCartaoParcela
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela AdministradoraCartaoParcela");
            // AdministradoraCartaoParcela uses the layout shared by every table created in this
            // file: an Ide GUID as the nonclustered primary key and an IDENTITY Id that holds the
            // clustered index.
            UpdateAutomaticUI.updateLog();
            // Checking COLUMNS by table name alone is true as soon as the table has any column, so
            // it works as a test for whether the table exists.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS \r\n" +
                            "WHERE TABLE_NAME = 'AdministradoraCartaoParcela')\r\n" +
                        "BEGIN\r\n" +
                            "CREATE TABLE AdministradoraCartaoParcela (\r\n" +
                                    "Ide UNIQUEIDENTIFIER NOT NULL,\r\n" +
                                    "Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,\r\n" +
                                    "Filial__Codigo INT NOT NULL,\r\n" +
                                    "AdministradoraCartao__Ide UNIQUEIDENTIFIER NOT NULL,\r\n" +
                                    "ContaBancaria__Ide UNIQUEIDENTIFIER NOT NULL,\r\n" +
                                    "ParcelaDe INT NOT NULL,\r\n" +
                                    "ParcelaAte INT NOT NULL,\r\n" +
                                    "Taxa DECIMAL (18,2) NOT NULL,\r\n" +
                                    "TaxaFixa DECIMAL (18,2) NOT NULL,\r\n" +
                                    "DataAlteracao DATETIME NOT NULL,\r\n" +
                                    "SaveWeb BIT NOT NULL,\r\n" +
                                    "Status INT NOT NULL,\r\n" +
                                    "CONSTRAINT [PK_Ide_AdministradoraCartaoParcela] PRIMARY KEY NONCLUSTERED ([Ide] ASC)\r\n" +
                                        "WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])\r\n" +
                                    "ON [PRIMARY]\r\n" +
                        "END";

            // The CREATE runs only when no column of that name exists. The seed below therefore
            // depends on the CREATE having worked, either now or on an earlier run.
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // Seeds only an empty table, so a rerun adds no duplicates. It must run after
            // AdministradoraCartao.Ide is filled, because that value becomes the foreign key here.
            sql = "IF NOT EXISTS (SELECT * FROM AdministradoraCartaoParcela)\r\n" +
                        "BEGIN\r\n" +
                            "INSERT INTO AdministradoraCartaoParcela (Ide, Filial__Codigo, AdministradoraCartao__Ide, ContaBancaria__Ide, ParcelaDe, ParcelaAte, Taxa, TaxaFixa, DataAlteracao, SaveWeb, Status) \r\n" +
                                "SELECT NEWID(), 0, Ide, ContaBancaria__Ide, 1, 99, Taxa, Taxafixa, GETDATE(), 0, 0 from AdministradoraCartao\r\n " +
                        "END;";

            // Each AdministradoraCartao row yields one seeded row. NEWID gives it a random Ide,
            // and Filial__Codigo, SaveWeb and Status start at 0. ParcelaDe is set to 1 and
            // ParcelaAte to 99, and Taxa, TaxaFixa and ContaBancaria__Ide are copied from the
            // source row. Id is left out of the column list because IDENTITY fills it. With three
            // administrators the new table gets three rows.
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            #endregion
        }

        /// <summary>
        /// Adds the TelriBex fields to Cli_For and Movimento, the GarcomNotificacao table, and the
        /// notification date on Mesa. Every step is skipped if its column or table already exists.
        /// </summary>
        public static void upVersion562()
        {
            // The five steps below are independent. None reads data written by another, and each
            // is skipped when its column or table is already there.
            string sql = "";


            #region Adicionando o campo de CodigoTelriBex na tabela de Cli_For
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CodigoTelriBex na tabela de Cli_For");
            UpdateAutomaticUI.updateLog();
            // The default of 0 fills the column in existing rows, which NOT NULL requires.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  \r\n" +
                            "WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'CodigoTelriBex')\r\n" +
                            "BEGIN\r\n" +
                                "ALTER TABLE Cli_For ADD CodigoTelriBex INT NOT NULL DEFAULT(0);\r\n" +
                            "END";

            // Existing Cli_For rows all end with CodigoTelriBex 0 after this runs for the first
            // time.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion

            #region Adicionando o campo de NroPedidoTelriBex na tabela de Movimento
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de NroPedidoTelriBex na tabela de Movimento");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  \r\n" +
                            "WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'NroPedidoTelriBex')\r\n" +
                            "BEGIN\r\n" +
                                "ALTER TABLE Movimento ADD NroPedidoTelriBex INT NOT NULL DEFAULT(0);\r\n" +
                            "END";

            // NroPedidoTelriBex starts at 0 on every existing Movimento row, through the default.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion

            #region Adicionando campo PendenteTelriBex na tabela Movimento
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo PendenteTelriBex na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE\r\n" +
                                    "TABLE_NAME = 'Movimento'\r\n" +
                                    "AND COLUMN_NAME = 'PendenteTelriBex')\r\n" +
                            "BEGIN\r\n" +
                                "ALTER TABLE Movimento ADD PendenteTelriBex BIT NOT NULL DEFAULT (0);\r\n" +
                            "END";

            // PendenteTelriBex starts at 0 on existing rows. The check puts table and column on
            // separate lines but works the same as the other checks.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion

            #region Criando tabela GarcomNotificacao
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela GarcomNotificacao");
            UpdateAutomaticUI.updateLog();
            // Checking COLUMNS by table name alone is true if the table has any column, so the
            // table is created only once.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS \r\n" +
            "WHERE TABLE_NAME = 'GarcomNotificacao')\r\n" +
            "BEGIN\r\n" +
                "CREATE TABLE GarcomNotificacao (\r\n" +
                        "Ide UNIQUEIDENTIFIER NOT NULL,\r\n" +
                        "Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,\r\n" +
                        "Mesa__Ide UNIQUEIDENTIFIER NOT NULL,\r\n" +
                        "SolicitacaoData DATETIME NOT NULL,\r\n" +
                        "SolicitacaoAtendida BIT NOT NULL,\r\n" +
                        "SolicitacaoAtendidaData DATETIME NOT NULL,\r\n" +
                        "SolicitacaoAtendidaPor__Ide UNIQUEIDENTIFIER NOT NULL,\r\n" +
                        "DataAlteracao DATETIME NOT NULL,\r\n" +
                        "Status INT NOT NULL,\r\n" +
                        "CONSTRAINT [PK_Ide_GarcomNotificacao] PRIMARY KEY NONCLUSTERED ([Ide] ASC)\r\n" +
                            "WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])\r\n" +
                        "ON [PRIMARY]\r\n" +
            "END";

            // GarcomNotificacao is created empty. Every column is NOT NULL with no default, so
            // inserts must supply each value except Id, which IDENTITY fills.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion

            #region Adicionando o campo de GarcomNotificacaoData na tabela de Mesa
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de GarcomNotificacaoData na tabela de Mesa");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  \r\n" +
                            "WHERE TABLE_NAME = 'Mesa' AND COLUMN_NAME = 'GarcomNotificacaoData')\r\n" +
                            "BEGIN\r\n" +
                                "ALTER TABLE Mesa ADD GarcomNotificacaoData DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00');\r\n" +
                            "END";

            // Existing Mesa rows get the fixed date from the DEFAULT, because NOT NULL needs a
            // value for them. SQL Server converts the string literal to DATETIME.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion
        }

        /// <summary>
        /// Creates CampanhaPromocional and adds its link columns to ProdutoPromocao. Every step is
        /// skipped if the table or column already exists.
        /// </summary>
        public static void upVersion561()
        {
            // The table is created before the ProdutoPromocao columns are added. Those columns
            // declare no foreign key to it, so the database itself does not enforce the link.
            string sql = "";

            #region Criando tabela CampanhaPromocional
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela CampanhaPromocional");
            UpdateAutomaticUI.updateLog();
            // Checking COLUMNS by table name alone tests whether the table exists.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS \r\n" +
            "WHERE TABLE_NAME = 'CampanhaPromocional')\r\n" +
                    "BEGIN\r\n" +
                        "CREATE TABLE CampanhaPromocional (\r\n" +
                                "Ide UNIQUEIDENTIFIER NOT NULL,\r\n" +
                                "Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,\r\n" +
                                "Sequencia INT NOT NULL,\r\n" +
                                "Nome VARCHAR(100) NOT NULL,\r\n" +
                                "Tipo INT NOT NULL,\r\n" +
                                "TipoPromocao INT NOT NULL,\r\n" +
                                "Classe__Ide UNIQUEIDENTIFIER NOT NULL,\r\n" +
                                "DataIn DATETIME NOT NULL,\r\n" +
                                "DataFn DATETIME NOT NULL,\r\n" +
                                "DataAlteracao DATETIME NOT NULL,\r\n" +
                                "Status INT NOT NULL,\r\n" +
                                "Encerrado BIT NOT NULL,\r\n" +
                                "CONSTRAINT [PK_Ide_CampanhaPromocional] PRIMARY KEY NONCLUSTERED ([Ide] ASC)\r\n" +
                                    "WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])\r\n" +
                                "ON [PRIMARY]\r\n" +
                    "END";

            // CampanhaPromocional has no column defaults, so inserts must give every column except
            // Id.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion

            #region Adicionando campo de CampanhaPromocional__Ide na tabela de ProdutoPromocao
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de CampanhaPromocional__Ide na tabela de ProdutoPromocao");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE\r\n" +
                                "TABLE_NAME = 'ProdutoPromocao'\r\n" +
                                "AND COLUMN_NAME = 'CampanhaPromocional__Ide')\r\n" +
                            "BEGIN\r\n" +
                                "ALTER TABLE ProdutoPromocao ADD \r\n" +
                                    "CampanhaPromocional__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')\r\n" +
                            "END";

            // The default is written as a GUID string literal, which SQL Server converts to
            // UNIQUEIDENTIFIER. Existing ProdutoPromocao rows all receive that value, and nothing
            // in this method changes it afterwards.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion

            #region Adicionando campo de IdentificadorDaPromocaoParaCampanhaPromocional na tabela de ProdutoPromocao
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de IdentificadorDaPromocaoParaCampanhaPromocional na tabela de ProdutoPromocao");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE\r\n" +
                                "TABLE_NAME = 'ProdutoPromocao'\r\n" +
                                "AND COLUMN_NAME = 'IdentificadorDaPromocaoParaCampanhaPromocional')\r\n" +
                            "BEGIN\r\n" +
                                "ALTER TABLE ProdutoPromocao ADD \r\n" +
                                    "IdentificadorDaPromocaoParaCampanhaPromocional UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')\r\n" +
                            "END";

            // IdentificadorDaPromocaoParaCampanhaPromocional is added the same way: existing rows
            // get the default and are not filled any further here.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion

            #region Adicionando campo de EncerradoCampanhaPromocional na tabela de ProdutoPromocao
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de EncerradoCampanhaPromocional na tabela de ProdutoPromocao");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE\r\n" +
                                "TABLE_NAME = 'ProdutoPromocao'\r\n" +
                                "AND COLUMN_NAME = 'EncerradoCampanhaPromocional')\r\n" +
                            "BEGIN\r\n" +
                                "ALTER TABLE ProdutoPromocao ADD \r\n" +
                                    "EncerradoCampanhaPromocional BIT NOT NULL DEFAULT(0)\r\n" +
                            "END";

            // EncerradoCampanhaPromocional starts at 0 on existing ProdutoPromocao rows.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion

        }

        /// <summary>
        /// Creates the Analytics table only if it does not exist yet.
        /// </summary>
        public static void upVersion560()
        {
            string sql = "";

            #region Criando tabela Analytics
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela Analytics");
            UpdateAutomaticUI.updateLog();
            // Checking COLUMNS by table name alone tests whether the table exists.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS \r\n" +
            "WHERE TABLE_NAME = 'Analytics')\r\n" +
                    "BEGIN\r\n" +
                        "CREATE TABLE Analytics (\r\n" +
                                "Ide UNIQUEIDENTIFIER NOT NULL,\r\n" +
                                "Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,\r\n" +
                                "Filial__Codigo INT NOT NULL,\r\n" +
                                "TokenBridge UNIQUEIDENTIFIER NOT NULL,\r\n" +
                                "Tela INT NOT NULL,\r\n" +
                                "Data DATETIME NOT NULL,\r\n" +
                                "Views INT NOT NULL,\r\n" +
                                "DataAlteracao DATETIME NOT NULL,\r\n" +
                                "Status INT NOT NULL,\r\n" +
                                "CONSTRAINT [PK_Ide_Analytics] PRIMARY KEY NONCLUSTERED (Ide)\r\n" +
                                    "WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])\r\n" +
                                "ON [PRIMARY]\r\n" +
                    "END";

            // Analytics keeps its clustered index on the IDENTITY Id and its primary key on Ide.
            // Nothing is inserted here, so the table starts empty.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion
        }

        /// <summary>
        /// Migrates Grupo to a GUID key and fills Grupo__Ide in Produto and
        /// Classificacao_Mercadologica. Grupo.Ide must be filled before the copies into those
        /// tables, and the key change at the end needs Ide already set on every row.
        /// </summary>
        public static void upVersion559()
        {
            // Grupo goes through the same key migration as AdministradoraCartao in upVersion563.
            // The difference is that its referencing tables copy Grupo.Ide through a join instead
            // of hashing a code column of their own.
            string sql = "";

            #region Adicionando o campo Ide na tabela Grupo
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Ide na tabela Grupo");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS \r\n" +
                            "WHERE TABLE_NAME = 'Grupo' AND COLUMN_NAME = 'Ide')\r\n" +
                        "BEGIN\r\n" +
                            "ALTER TABLE Grupo ADD Ide UNIQUEIDENTIFIER DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER) NOT NULL\r\n" +
                        "END";
            // All existing Grupo rows get the column default. Writing DEFAULT before NOT NULL has
            // the same effect as writing it after.
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            sql = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS\r\n" +
                            "WHERE TABLE_NAME = 'Grupo' AND COLUMN_NAME = 'Ide')\r\n" +
                        "BEGIN\r\n" +
                            "EXEC ('UPDATE Grupo SET Ide = CAST(HASHBYTES(''MD5'', ''grupo'' + CAST(Codigo AS varchar(50))) AS UNIQUEIDENTIFIER)\r\n" +
                                    "WHERE Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')\r\n" +
                        "END";
            // The prefix here is 'grupo', so Grupo 5 hashes 'grupo5'. Because the prefixes differ,
            // a Grupo and an AdministradoraCartao with the same Codigo hash different texts. EXEC
            // delays compiling the UPDATE until the IF has confirmed that Ide exists.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion

            #region Adicionando o campo SaveWeb na tabela Grupo
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo SaveWeb na tabela Grupo");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS\r\n" +
                            "WHERE TABLE_NAME = 'Grupo' AND COLUMN_NAME = 'SaveWeb')\r\n" +
                            "BEGIN\r\n" +
                                "ALTER TABLE Grupo ADD SaveWeb BIT NOT NULL DEFAULT(0);\r\n" +
                            "END";
            // SaveWeb starts at 0 on every existing Grupo row.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion

            #region Adicionando o campo Grupo__Ide na tabela Produto
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Grupo__Ide na tabela Produto");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE\r\n" +
                                "TABLE_NAME = 'Produto'\r\n" +
                                "AND COLUMN_NAME = 'Grupo__Ide')\r\n" +
                            "BEGIN\r\n" +
                                "ALTER TABLE Produto ADD Grupo__Ide UniqueIdentifier NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);\r\n" +
                            "END";
            // Produto.Grupo__Ide is added with the default so the join below can pick out rows
            // that have not been copied yet.
            BLL.AtualizaBancoBLL.runCommandDB(sql);


            sql = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS\r\n" +
                            "WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'Grupo__Ide')\r\n" +
                        "BEGIN\r\n" +
                            "EXEC ('UPDATE Produto SET Grupo__Ide = Grupo.Ide FROM Grupo\r\n" +
                                   "WHERE Grupo.Codigo = Produto.Grupo\r\n" +
                                   "AND Grupo__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)\r\n" +
                                   "AND Grupo.Codigo <> 0')\r\n" +
                        "END";
            // Produto rows are matched on Grupo.Codigo = Produto.Grupo. A product with Grupo 5
            // gets the Ide of the Grupo row whose Codigo is 5. Rows with no matching Grupo, or
            // with group code 0, keep the default. Only rows still at the default are updated, so
            // a rerun skips rows already copied.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion

            #region Adicionando o campo de Grupo__Ide na tabela Classificacao_Mercadologica
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Grupo__Ide na tabela Classificacao_Mercadologica");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE\r\n" +
                                "TABLE_NAME = 'Classificacao_Mercadologica'\r\n" +
                                "AND COLUMN_NAME = 'Grupo__Ide')\r\n" +
                            "BEGIN\r\n" +
                                "ALTER TABLE Classificacao_Mercadologica ADD Grupo__Ide UniqueIdentifier NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);\r\n" +
                            "END";
            // Classificacao_Mercadologica gets the same GUID column and default as Produto.
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            sql = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS\r\n" +
                                       " WHERE TABLE_NAME = 'Classificacao_Mercadologica'\r\n" +
                                       " AND COLUMN_NAME = 'Grupo__Ide')\r\n" +
                                   "BEGIN\r\n" +
                                       "EXEC ('UPDATE Classificacao_Mercadologica SET Grupo__Ide = Grupo.Ide FROM Grupo\r\n" +
                                              "WHERE Grupo.Codigo = Classificacao_Mercadologica.GrupoId\r\n" +
                                              "AND Grupo__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)\r\n" +
                                              "AND Grupo.Codigo <> 0')\r\n" +
                                   "END";

            // This table links through its GrupoId column rather than a Grupo column. Otherwise
            // the matching, the skip of Codigo 0 and the rerun behavior are the same as for
            // Produto.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion

            #region Adicionando o campo Id na tabela Grupo
            // precisa excluir a chave principal da tabela, se existir
            BLL.AtualizaBancoBLL.verifyAndDropClusteredKey("Grupo");

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Id na tabela Grupo");
            UpdateAutomaticUI.updateLog();

            // The clustered index was dropped just above, because a table can have only one
            // clustered index and this column takes it.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS\r\n" +
                                          "WHERE TABLE_NAME = 'Grupo' AND COLUMN_NAME = 'Id')\r\n" +
                            "BEGIN\r\n" +
                                "ALTER TABLE Grupo ADD Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED\r\n" +
                            "END";
            // This runs after the Grupo__Ide copies. Those copies read Grupo.Ide and not Id, so
            // adding Id here does not affect them.
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // The old primary key on Codigo must be dropped first, since a table can have only one
            // primary key.
            UpdateAutomaticUI.logHistory.Add("          > Setando primary key Ide para a tabela Grupo");
            // alterar a primary key da tabela caso exista.
            if (BLL.AtualizaBancoBLL.HasPrimaryKey("Grupo", "Codigo"))
                BLL.AtualizaBancoBLL.dropPrimaryKey("Grupo", "Codigo");

            if (!BLL.AtualizaBancoBLL.HasPrimaryKey("Grupo", "Ide"))
            {
                // NONCLUSTERED because the clustered index is on Id. This relies on every Grupo
                // row having a distinct Ide from the update above.
                sql = "ALTER TABLE Grupo ADD CONSTRAINT PK_Ide_Grupo PRIMARY KEY NONCLUSTERED (Ide)";
                // The constraint name PK_Ide_Grupo follows the PK_Ide_ prefix used for every
                // primary key created in this file.
                BLL.AtualizaBancoBLL.runCommandDB(sql);
            }
            #endregion
        }
    }
}
