/*
 * Brings a SQL Server database schema forward through a series of update steps. Each step is a
 * public static method of the partial class Update that creates tables, adds columns or widens a
 * column. Every step follows the same pattern: it adds a message to UpdateAutomaticUI.logHistory,
 * calls UpdateAutomaticUI.updateLog, builds a T-SQL batch in a local SQL string and passes it to
 * BLL.AtualizaBancoBLL.runCommandDB. One step calls BLL.AtualizaBancoBLL.renameColumn instead.
 * Every batch except one first checks INFORMATION_SCHEMA.COLUMNS, so running a step again skips
 * work already done; the Configuracao batch uses IF EXISTS and repeats on each run. None of these
 * methods calls another.
 */
namespace UpdateAutomatic
{
    public partial class Update
    {
        #region Versão 4.0.0

        /// <summary>
        /// Creates one table and adds two columns whose names refer to it, in three separate
        /// guarded batches. No foreign key links them, so each batch can succeed on its own. If
        /// runCommandDB throws, the statements after it are not reached in this call. A later call
        /// redoes only what the guards still find missing.
        /// </summary>
        public static void upVersion496()
        {
            // This variable is reused for every batch in the method, and the initial value is
            // always overwritten before the first runCommandDB call.
            string SQL = string.Empty;

            #region Criando tabela do Movimento_Conferencia_Pedido

            // Each step logs and calls updateLog before it touches the database. When a batch
            // fails, the latest entry in logHistory therefore names the step that was running.
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela de MovimentoConferenciaPedido");
            UpdateAutomaticUI.updateLog();
            // The guard looks up INFORMATION_SCHEMA.COLUMNS by TABLE_NAME alone. Any existing
            // table with this name has column rows, so it makes the whole CREATE TABLE skip, and
            // the schema is not filtered. The GUID Ide carries the nonclustered primary key, while
            // the IDENTITY Id, which starts at 1 and steps by 1, carries the clustered unique
            // index. Rows are therefore stored in Id order, not in GUID order.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'MovimentoConferenciaPedido')
                        BEGIN
                           CREATE TABLE MovimentoConferenciaPedido (
                                Ide UNIQUEIDENTIFIER NOT NULL,
                                Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                Movimento__Ide UNIQUEIDENTIFIER NOT NULL,
                                Pedido__Ide UNIQUEIDENTIFIER NOT NULL,
                                ConferidoPor__Ide UNIQUEIDENTIFIER NOT NULL,
                                MargemQtde DECIMAL(18,2) NOT NULL,
                                MargemValor DECIMAL(18,2) NOT NULL,
                                TipoCalculoImposto INT NOT NULL,
                                Status INT NOT NULL,
                                DataAlteracao DATETIME NOT NULL
                                
                                CONSTRAINT[PK_Ide_MovimentoConferenciaPedido] PRIMARY KEY NONCLUSTERED
                                   ([Ide] ASC)
                                    WITH(PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON[PRIMARY])
                                    ON[PRIMARY]
                        END";
            // Once the table exists, every column except the IDENTITY Id is NOT NULL with no
            // default. Any insert into MovimentoConferenciaPedido must supply Ide, the three __Ide
            // values, both margins, TipoCalculoImposto, Status and DataAlteracao.
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            #endregion

            #region Adicionando o campo de QtdeConferenciaPedido na tabela Movimento_Produto

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de QtdeConferenciaPedido na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // DECIMAL(18,5) keeps 13 digits before the point and 5 after, so a quantity of
            // 12.345678 is stored rounded to 12.34568. NOT NULL with DEFAULT(0) makes SQL Server
            // fill every existing Movimento_Produto row with 0 when the column is added.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'QtdeConferenciaPedido')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD QtdeConferenciaPedido DECIMAL(18,5) NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            #endregion

            #region Adicionando o campo de MovimentoConferenciaPedido__Ide na tabela Movimento

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo MovimentoConferenciaPedido__Ide na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // A NOT NULL column can only be added to a table that already has rows when a default
            // supplies the value, so every existing Movimento row receives this default. No
            // foreign key ties the column to MovimentoConferenciaPedido, so the database does not
            // check that a value matches a row there.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'MovimentoConferenciaPedido__Ide')
                        BEGIN
                            ALTER TABLE Movimento ADD MovimentoConferenciaPedido__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            #endregion
        }

        #endregion

        #region Versão 3.9.9

        /// <summary>
        /// Adds two columns to Financeiro_Conta in two separate guarded batches. Each guard checks
        /// its own column, so a database that already has one of them still gets the other.
        /// </summary>
        public static void upVersion495()
        {
            string SQL = string.Empty;

            #region Adicionando campo de FuncionarioEstorno__Ide na tabela Financeiro_Conta

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de FuncionarioEstorno__Ide na tabela Financeiro_Conta");
            UpdateAutomaticUI.updateLog();
            // This default is written as a cast from a binary literal, while some other steps give
            // a GUID column a quoted GUID string. In either form, the default is what existing
            // Financeiro_Conta rows receive when the column is added.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Financeiro_Conta' AND COLUMN_NAME = 'FuncionarioEstorno__Ide')
                            BEGIN
                                ALTER TABLE Financeiro_Conta ADD FuncionarioEstorno__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            #endregion

            #region Adicionando o campo de DataEstorno na tabela Financeiro_Conta

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de DataEstorno na tabela Financeiro_Conta");
            UpdateAutomaticUI.updateLog();
            // DATETIME NOT NULL needs a default for existing rows. The quoted literal is converted
            // to DATETIME, so every account row that predates the column gets that same fixed
            // date.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Financeiro_Conta' AND COLUMN_NAME = 'DataEstorno')
                            BEGIN
                                ALTER TABLE Financeiro_Conta ADD DataEstorno DATETIME NOT NULL DEFAULT ('1900-01-01 00:00:00');
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            #endregion

        }

        #endregion

        #region Versão 3.9.8

        /// <summary>
        /// The largest step: 23 guarded ALTER TABLE ADD batches, each adding one NOT NULL column
        /// with DEFAULT(0). Fourteen go to Movimento_Produto, six to ClasseImpostoOperacao and
        /// three to Movimento. Several names repeat across tables, and each guard filters by
        /// TABLE_NAME as well as COLUMN_NAME. Finding a name on Movimento_Produto therefore does
        /// not stop the same name being added to ClasseImpostoOperacao or Movimento.
        /// </summary>
        public static void upVersion494()
        {
            string SQL = string.Empty;

            #region Adicionando campos de InformarIcmsStDesonerado, ValorIcmsStDesonerado e MotDesIcmsSt na tabela Movimento Produto

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de InformarIcmsStDesonerado na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // BIT with DEFAULT(0) leaves every existing line with the flag at 0, and a later
            // insert that omits the column also gets 0.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'InformarIcmsStDesonerado')
                            BEGIN
                                ALTER TABLE Movimento_Produto ADD InformarIcmsStDesonerado BIT NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ValorIcmsStDesonerado na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // DECIMAL(13,2) holds up to 11 digits before the point, so its ceiling is
            // 99,999,999,999.99. The PIS/COFINS value columns further down use DECIMAL(18,2),
            // which allows 16 digits before the point.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'ValorIcmsStDesonerado')
                            BEGIN
                                ALTER TABLE Movimento_Produto ADD ValorIcmsStDesonerado DECIMAL(13,2) NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de MotDesIcmsSt na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // An INT with default 0; this step adds only the storage and assigns no meaning to its
            // values.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'MotDesIcmsSt')
                            BEGIN
                                ALTER TABLE Movimento_Produto ADD MotDesIcmsSt INT NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            #endregion

            #region Adicionando campos do Icms de Uso Consumo na tabela Movimento Produto

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de PercFcpDif na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // PercFcpDif keeps only two decimal places, so a rate of 2.125 is stored rounded to
            // 2.13. The matching FcpDiferimentoPerc on ClasseImpostoOperacao uses the same
            // DECIMAL(13,2).
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'PercFcpDif')
                            BEGIN
                                ALTER TABLE Movimento_Produto ADD PercFcpDif DECIMAL(13,2) NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ValorFcpDif na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // ValorFcpDif and ValorFcpEfet below share the DECIMAL(13,2) type of PercFcpDif, so
            // all three FCP columns have the same range and rounding.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'ValorFcpDif')
                            BEGIN
                                ALTER TABLE Movimento_Produto ADD ValorFcpDif DECIMAL(13,2) NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ValorFcpEfet na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'ValorFcpEfet')
                            BEGIN
                                ALTER TABLE Movimento_Produto ADD ValorFcpEfet DECIMAL(13,2) NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);
            #endregion

            #region Adicionando campos do Pis/Confins de Uso Consumo na tabela Movimento Produto

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SomaPisSt na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // SomaPisSt and SomaCofinsSt are also added to ClasseImpostoOperacao later in this
            // method, with the same BIT type and default. Both tables therefore start with 0 in
            // every existing row.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'SomaPisSt')
                            BEGIN
                                ALTER TABLE Movimento_Produto ADD SomaPisSt BIT NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SomaCofinsSt na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'SomaCofinsSt')
                            BEGIN
                                ALTER TABLE Movimento_Produto ADD SomaCofinsSt BIT NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de BasePisSt na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // The base columns use DECIMAL(18,2), not the DECIMAL(13,2) of the ICMS and FCP
            // columns above, so they accept larger amounts.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'BasePisSt')
                            BEGIN
                                ALTER TABLE Movimento_Produto ADD BasePisSt DECIMAL(18,2) NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de BaseCofinsSt na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'BaseCofinsSt')
                            BEGIN
                                ALTER TABLE Movimento_Produto ADD BaseCofinsSt DECIMAL(18,2) NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de PisPercSt na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // The rate columns use DECIMAL(18,4), two more decimal places than the base and value
            // columns around them. A rate of 7.6 is held as 7.6000 and 1.65 as 1.6500, while
            // 123.456 written to a DECIMAL(18,2) column becomes 123.46.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'PisPercSt')
                            BEGIN
                                ALTER TABLE Movimento_Produto ADD PisPercSt DECIMAL(18,4) NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CofinsPercSt na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'CofinsPercSt')
                            BEGIN
                                ALTER TABLE Movimento_Produto ADD CofinsPercSt DECIMAL(18,4) NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ValorPisSt na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'ValorPisSt')
                            BEGIN
                                ALTER TABLE Movimento_Produto ADD ValorPisSt DECIMAL(18,2) NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ValorCofinsSt na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'ValorCofinsSt')
                            BEGIN
                                ALTER TABLE Movimento_Produto ADD ValorCofinsSt DECIMAL(18,2) NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            #endregion

            #region Adicionando campos de Icms de Uso Consumo na tabela Imposto Operacao

            // From here the columns go on ClasseImpostoOperacao. Some names differ from their
            // Movimento_Produto counterparts: IcmsStPercDesonerado against ValorIcmsStDesonerado,
            // MotivoIcmsStDesonerado against MotDesIcmsSt, and FcpDiferimentoPerc against
            // PercFcpDif. The two tables do not pair up column by column through names.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de IcmsStPercDesonerado na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'IcmsStPercDesonerado')
                            BEGIN
                                ALTER TABLE ClasseImpostoOperacao ADD IcmsStPercDesonerado DECIMAL(13,2) NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de MotivoIcmsStDesonerado na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'MotivoIcmsStDesonerado')
                            BEGIN
                                ALTER TABLE ClasseImpostoOperacao ADD MotivoIcmsStDesonerado INT NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de InformarIcmsStDesonerado na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            // The guard includes TABLE_NAME, so the InformarIcmsStDesonerado column already added
            // to Movimento_Produto does not cause this batch to be skipped.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'InformarIcmsStDesonerado')
                            BEGIN
                                ALTER TABLE ClasseImpostoOperacao ADD InformarIcmsStDesonerado BIT NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de FcpDiferimentoPerc na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'FcpDiferimentoPerc')
                            BEGIN
                                ALTER TABLE ClasseImpostoOperacao ADD FcpDiferimentoPerc DECIMAL(13,2) NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            #endregion

            #region Adicionando campos de Pis/Confins de Uso Consumo na tabela Imposto Operacao

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SomaPisSt na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            // These two flags repeat the Movimento_Produto names and types; the table filter in
            // each guard keeps them independent of the earlier additions.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'SomaPisSt')
                            BEGIN
                                ALTER TABLE ClasseImpostoOperacao ADD SomaPisSt BIT NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SomaCofinsSt na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'SomaCofinsSt')
                            BEGIN
                                ALTER TABLE ClasseImpostoOperacao ADD SomaCofinsSt BIT NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            #endregion

            #region Adicionando campos de Icms de Uso Consumo na tabela Movimento

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ValorIcmsStDesonerado na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // On Movimento, ValorIcmsStDesonerado is DECIMAL(13,2), as on Movimento_Produto.
            // ValorPisSt and ValorCofinsSt below are DECIMAL(18,2), also as on Movimento_Produto,
            // so the document-level and line-level columns share precision.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'ValorIcmsStDesonerado')
                            BEGIN
                                ALTER TABLE Movimento ADD ValorIcmsStDesonerado DECIMAL(13,2) NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            #endregion

            #region Adicionando campos de Pis/Confins de Uso Consumo na tabela Movimento

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ValorPisSt na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'ValorPisSt')
                            BEGIN
                                ALTER TABLE Movimento ADD ValorPisSt DECIMAL(18,2) NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ValorCofinsSt na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'ValorCofinsSt')
                            BEGIN
                                ALTER TABLE Movimento ADD ValorCofinsSt DECIMAL(18,2) NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);
            #endregion
        }

        #endregion
       
        #region Versão 3.9.7

        /// <summary>
        /// A single guarded ALTER on Caixas; any later run finds the column and does nothing.
        /// </summary>
        public static void upVersion493()
        {
            string SQL = string.Empty;

            #region Adicionando campo FundoTrocoNaoAbateCaixaDestino na tabela de Caixas

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo FundoTrocoNaoAbateCaixaDestino na tabela de Caixas");
            UpdateAutomaticUI.updateLog();
            // Existing Caixas rows get the flag as 0 when the column is added.
            SQL = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'FundoTrocoNaoAbateCaixaDestino')
                        BEGIN
                            ALTER TABLE Caixas ADD FundoTrocoNaoAbateCaixaDestino BIT NOT NULL DEFAULT (0);
                END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            #endregion
        }

        #endregion

        #region Versão 3.9.2
        /// <summary>
        /// Adds two amount columns to Movimento as DECIMAL(18,2) with default 0, so rows saved
        /// before this step read as zero for both totals.
        /// </summary>
        public static void upVersion492()
        {
            string SQL = string.Empty;

            #region Adicionando Valor do servico na tabela Movimento

            UpdateAutomaticUI.logHistory.Add("          > Adicionado o o campo TotalServico a tabela Movimento");
            UpdateAutomaticUI.updateLog();
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'TotalServico')
                            BEGIN
                                ALTER TABLE Movimento ADD TotalServico DECIMAL(18,2) NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);
            #endregion

            #region Adicionando Comissao do servico na tabela Movimento

            UpdateAutomaticUI.logHistory.Add("          > Adicionado o o campo TotalComissaoServico a tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // This is a separate batch with its own guard, so TotalComissaoServico is still added
            // when TotalServico already exists.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'TotalComissaoServico')
                            BEGIN
                                ALTER TABLE Movimento ADD TotalComissaoServico DECIMAL(18,2) NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);
            #endregion
        }

        #endregion

        #region Versão 3.9.1
        /// <summary>
        /// Adds one GUID column to Filial, using the same binary-cast default form as the
        /// FuncionarioEstorno__Ide and PessoaContato__Ide steps.
        /// </summary>
        public static void upVersion491()
        {
            string SQL = string.Empty;
            
            #region Adicionar campo  IdRestauranteIFood Na Tabela Filiais

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de IdRestauranteIFood na tabela Filial");
            UpdateAutomaticUI.updateLog();
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'IdRestauranteIFood')
                        BEGIN
                            ALTER TABLE Filial ADD IdRestauranteIFood UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);
            #endregion
        }

        #endregion

        #region Versão 3.9.0
        public static void upVersion490()
        {
            string SQL = string.Empty;
            
            #region Adicionando o campo GeradoEntrada na tabela ManifestoDestinatario

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de GeradoEntrada na tabela ManifestoDestinatario");
            UpdateAutomaticUI.updateLog();
            // A BIT flag on ManifestoDestinatario, with default 0 for every row already there.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ManifestoDestinatario' AND COLUMN_NAME = 'GeradoEntrada')
                        BEGIN
                            ALTER TABLE ManifestoDestinatario ADD GeradoEntrada BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);
            #endregion
        }

        #endregion

        #region Versão 3.8.8
        /// <summary>
        /// Unlike the other steps, this batch is guarded by IF EXISTS. It acts whenever the column
        /// is present and repeats the ALTER on every call instead of skipping after the first run.
        /// </summary>
        public static void upVersion489()
        {
            string SQL = string.Empty;


            #region Aumentando o tamanho do campo Valor na tabela Configuracao

            UpdateAutomaticUI.logHistory.Add("          > Aumentando o tamanho do campo Valor da tabela Configuracao");
            UpdateAutomaticUI.updateLog();
            // ALTER COLUMN replaces the whole column definition, so NOT NULL must be restated;
            // without it, the column would take the session's default nullability. With NOT NULL,
            // the change fails if any row holds NULL in Valor. VARCHAR(max) lets a value grow past
            // the 8,000-character limit of a sized VARCHAR.
            SQL = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Configuracao' AND COLUMN_NAME = 'Valor' )
                        BEGIN
                            ALTER TABLE Configuracao ALTER COLUMN Valor VARCHAR(max) NOT NULL
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);
            #endregion
        }

        #endregion

        #region Versão 3.8.7
        /// <summary>
        /// Adds one GUID column to Operacao with a quoted GUID string default, which SQL Server
        /// converts to UNIQUEIDENTIFIER for the existing rows.
        /// </summary>
        public static void upVersion488()
        {
            string SQL = string.Empty;


            #region Adicionando o campo LayoutNFeCancelamento__Ide

            UpdateAutomaticUI.logHistory.Add("          > Criamos o campo LayoutNFeCancelamento__Ide na tabela Operacao");
            UpdateAutomaticUI.updateLog();
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Operacao' AND COLUMN_NAME = 'LayoutNFeCancelamento__Ide')
                        BEGIN
                           ALTER TABLE Operacao ADD LayoutNFeCancelamento__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);
            #endregion
        }

        #endregion

        #region Versão 3.8.6

        /// <summary>
        /// Creates BandeiraCartao and then adds Bandeira__Ide to AdministradoraCartao. The column
        /// is a plain UNIQUEIDENTIFIER with no foreign key, so the two batches would also succeed
        /// in the reverse order.
        /// </summary>
        public static void upVersion487()
        {
            string SQL = string.Empty;

            #region Adicionando tabela Bandeira Cartao

            UpdateAutomaticUI.logHistory.Add("          > Criando tabela de BandeiraCartao");
            UpdateAutomaticUI.updateLog();
            // Uses the same layout as MovimentoConferenciaPedido: GUID Ide as nonclustered primary
            // key and IDENTITY Id as clustered unique index. Every other column is NOT NULL
            // without a default, so inserts must supply Ide, Codigo, Nome (up to 50 characters),
            // Status and DataAlteracao.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'BandeiraCartao')
                        BEGIN
                           CREATE TABLE BandeiraCartao (
                                Ide UNIQUEIDENTIFIER NOT NULL,
                                Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                Codigo INT NOT NULL,
                                Nome VARCHAR(50) NOT NULL,
                                Status INT NOT NULL,
                                DataAlteracao DATETIME NOT NULL
                                
                                CONSTRAINT[PK_Ide_BandeiraCartao] PRIMARY KEY NONCLUSTERED
                                   ([Ide] ASC)
                                    WITH(PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON[PRIMARY])
                                    ON[PRIMARY]
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);

            #endregion

            #region Adicionando campo Bandeira__Ide na Tabela AdministradoraCartao

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Bandeira__Ide na tabela AdministradoraCartao");
            UpdateAutomaticUI.updateLog();
            // The guard and the ALTER are packed onto fewer lines, but they follow the same
            // check-then-add rule as the other batches.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'AdministradoraCartao' AND COLUMN_NAME = 'Bandeira__Ide')
                            BEGIN
                                ALTER TABLE AdministradoraCartao ADD Bandeira__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);
            #endregion
        }

        #endregion

        #region Versão 3.8.5
        /// <summary>
        /// Renames a Bancos column through renameColumn and then adds Status to Bancos. Only the
        /// Status addition carries its own IF NOT EXISTS batch in this method.
        /// </summary>
        public static void upVersion486()
        {
            string SQL = string.Empty;
             
            #region Renomeando campo para Data_Alteracao => DataAlteracao

            UpdateAutomaticUI.logHistory.Add("          > Renomeando os campos Bancos Data_Alteracao para DataAlteracao");
            UpdateAutomaticUI.updateLog();
            // The arguments are the table name followed by the old and the new column names. This
            // step goes through a dedicated helper rather than a runCommandDB batch.
            BLL.AtualizaBancoBLL.renameColumn("Bancos", "Data_Alteracao", "DataAlteracao");
            #endregion

            #region Criando campo status na tabela Banco

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo status na tabela Bancos");
            UpdateAutomaticUI.updateLog();
            // Status is added as INT with default 0, so every Bancos row already present reads 0.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Bancos'
                        AND COLUMN_NAME = 'Status'
                        )
                        BEGIN
                            ALTER TABLE Bancos ADD Status INT NOT NULL DEFAULT (0)
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);
            #endregion



        }

        #endregion

        #region Versão 3.8.4
        public static void upVersion485()
        {
            string SQL = string.Empty;

            #region Adicionando campo Impressora na tabela EtiquetaReport

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Impressora na tabela EtiquetaReport");
            UpdateAutomaticUI.updateLog();
            // VARCHAR(50) NOT NULL with a literal default: existing EtiquetaReport rows receive
            // that default, and a printer name longer than 50 characters does not fit.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'EtiquetaReport' AND COLUMN_NAME = 'Impressora')
                        BEGIN
                            ALTER TABLE EtiquetaReport ADD Impressora VARCHAR(50) NOT NULL DEFAULT ('');
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);
            #endregion
        }

        #endregion

        #region Versão 3.8.3
        /// <summary>
        /// Three independent guarded additions: a GUID on Movimento, an INT on Cli_For_Contato and
        /// a BIT on Cli_For. Each gives existing rows its default, and the three could run in any
        /// order.
        /// </summary>
        public static void upVersion484()
        {
            string SQL = string.Empty;

            #region Adicionando o campo PessoaContato__Ide na tabela Movimento

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de PessoaContato__Ide na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'PessoaContato__Ide')
                        BEGIN
                            ALTER TABLE Movimento ADD PessoaContato__Ide  UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);
            #endregion

            #region Adicionando o campo de Parentesco na tabela Cli_For_Contato

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Parentesco na tabela Cli_For_Contato");
            UpdateAutomaticUI.updateLog();
            // Parentesco is an INT with default 0; this step assigns no meaning to its values.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Cli_For_Contato' AND COLUMN_NAME = 'Parentesco')
                        BEGIN
                            ALTER TABLE Cli_For_Contato ADD Parentesco INT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);
            #endregion

            #region Adicionando o campo de SolicitaContatoSaida na tabela Cli_For

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SolicitaContatoSaida na tabela Cli_For");
            UpdateAutomaticUI.updateLog();
            // This ALTER has no trailing semicolon, unlike most batches here. The statement still
            // ends at END, so the batch runs the same way.
            SQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'SolicitaContatoSaida')
                        BEGIN
                            ALTER TABLE Cli_For ADD SolicitaContatoSaida BIT NOT NULL DEFAULT (0)
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(SQL);
            #endregion
        }

        #endregion
    }
}
