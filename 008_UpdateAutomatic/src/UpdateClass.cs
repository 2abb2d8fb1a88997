/*
 * Brings a SQL Server schema forward through a chain of static steps, each named by a version
 * number, that add columns, widen columns, rename tables and columns, create indexes and backfill
 * values. Each step builds T-SQL text in a local cmdSql string and passes it to
 * AtualizaBancoBLL.runCommandDB, or calls its renameTable and renameColumn helpers, one command at
 * a time in source order. Most batches guard their change with an existence test against
 * INFORMATION_SCHEMA.COLUMNS or sys.indexes, so running a step again on a database that already
 * has the change leaves it as it is. Progress text goes into the shared
 * UpdateAutomaticUI.logHistory list, usually followed by a call to UpdateAutomaticUI.updateLog,
 * before the command it describes runs.
 */
using BLL;

namespace UpdateAutomatic
{
    public partial class Update
    {

        /// <summary>
        /// Adds the CFe-related columns to Operacao, Filial, Movimento, Movimento_NFe and
        /// Usuarios_Ativos_Log, and widens Movimento_NFe.Digest_Value, in twenty guarded steps. No
        /// step reads what an earlier step created, so their order only shapes the log; if
        /// runCommandDB throws, the steps after it in this method do not run.
        /// </summary>
        public static void upVersion259()
        {
            // cmdSql is reused for every batch, and each assignment replaces the whole text, so
            // nothing from one step carries into the next.
            string cmdSql = string.Empty;

            // The message goes into logHistory before its batch runs, so if the batch throws, the
            // last entry in the list names the step that was in progress.
            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo permitir emitir CF na tabela Operacao");
            UpdateAutomaticUI.updateLog();
            // The INFORMATION_SCHEMA test lets the ALTER run only while the column is missing, so
            // the method can run again on a database that already has it. Because the new column
            // is NOT NULL with a default, SQL Server fills every existing Operacao row with 0
            // instead of rejecting the change.
            cmdSql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Operacao'
                            AND COLUMN_NAME = 'PermiteEmitirCfe')
                        BEGIN
                            ALTER TABLE Operacao ADD PermiteEmitirCfe BIT NOT NULL DEFAULT 0;
                        END";
            // The whole IF ... BEGIN ... END text is sent as one command, so the existence check
            // and the ALTER are evaluated together on the server.
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo CFeModeloEquipamento na tabela Filial");
            UpdateAutomaticUI.updateLog();
            cmdSql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'CFeModeloEquipamento')
                        BEGIN
                            ALTER TABLE Filial ADD CFeModeloEquipamento INT NOT NULL DEFAULT 0;
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo CodigoVinculacaoSat na tabela Filial");
            UpdateAutomaticUI.updateLog();
            // The existence test and the ALTER both use the name CFeCodigoVinculacaoSat, while the
            // log text says something shorter; only the two names inside the SQL decide what is
            // checked and added, so both must change together if the column is renamed.
            cmdSql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'CFeCodigoVinculacaoSat')
                        BEGIN
                            ALTER TABLE Filial ADD CFeCodigoVinculacaoSat VARCHAR(344) NOT NULL DEFAULT '';
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo CFeCodigoAtivacao na tabela Filial");
            UpdateAutomaticUI.updateLog();
            // CFeCodigoAtivacao is VARCHAR(20), and existing Filial rows take the declared default
            // instead of NULL.
            cmdSql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'CFeCodigoAtivacao')
                        BEGIN
                            ALTER TABLE Filial ADD CFeCodigoAtivacao VARCHAR(20) NOT NULL DEFAULT '';
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo CFeNumeroSessaoSat na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // The check and the ALTER must name the same table and column, otherwise the guard
            // would test one place while the change lands in another; here both name Filial and
            // CFeNumeroSessaoSat.
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'CFeNumeroSessaoSat')
                        BEGIN
                            ALTER TABLE Filial ADD CFeNumeroSessaoSat INT NOT NULL DEFAULT 0;
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo CFeNumero na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // CFeNumero and CFeSerie are added to Filial here and again to Usuarios_Ativos_Log at
            // the end of the method; each guard filters on TABLE_NAME, so a column in one table
            // never makes the other table's check true.
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'CFeNumero')
                        BEGIN
                            ALTER TABLE Filial ADD CFeNumero INT NOT NULL DEFAULT 0;
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo CFeSerie na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'CFeSerie')
                        BEGIN
                            ALTER TABLE Filial ADD CFeSerie INT NOT NULL DEFAULT 0;
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo CFeIdentificador na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // CFeIdentificador is a NOT NULL UNIQUEIDENTIFIER with a constant default, so every
            // existing Movimento row receives that same single value rather than a distinct
            // identifier.
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento'
                            AND COLUMN_NAME = 'CFeIdentificador')
                        BEGIN
                            ALTER TABLE Movimento ADD CFeIdentificador UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Aumentando tamanho da coluna Digest_Value da tabela Movimento_NFe");
            UpdateAutomaticUI.updateLog();
            // Unlike the ADD steps, this guard tests the current size: the column is widened only
            // when CHARACTER_MAXIMUM_LENGTH is exactly 35. For example, a VARCHAR(35) column
            // becomes VARCHAR(50); one already at 50, or at any other length such as 40, is
            // skipped, so a rerun changes nothing.
            cmdSql = @"IF EXISTS(SELECT *    
                            FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Movimento_NFe' AND COLUMN_NAME = 'Digest_Value' AND CHARACTER_MAXIMUM_LENGTH = 35)
                        BEGIN
                            ALTER TABLE Movimento_NFe ALTER COLUMN Digest_Value VARCHAR(50) NOT NULL
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            // NumeroCupomCancelamento and the two NumeroSerieSat columns that follow are INT NOT
            // NULL defaulting to 0, so existing Movimento_NFe rows read 0 in all three after the
            // update.
            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo NumeroCupomCancelamento na tabela Movimento_NFe");
            UpdateAutomaticUI.updateLog();
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_NFe'
                            AND COLUMN_NAME = 'NumeroCupomCancelamento')
                        BEGIN
                            ALTER TABLE Movimento_NFe ADD NumeroCupomCancelamento INT NOT NULL DEFAULT 0;
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo NumeroSerieSatEmissao na tabela Movimento_NFe");
            UpdateAutomaticUI.updateLog();
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_NFe'
                            AND COLUMN_NAME = 'NumeroSerieSatEmissao')
                        BEGIN
                            ALTER TABLE Movimento_NFe ADD NumeroSerieSatEmissao INT NOT NULL DEFAULT 0;
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo NumeroSerieSatCancelamento na tabela Movimento_NFe");
            UpdateAutomaticUI.updateLog();
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_NFe'
                            AND COLUMN_NAME = 'NumeroSerieSatCancelamento')
                        BEGIN
                            ALTER TABLE Movimento_NFe ADD NumeroSerieSatCancelamento INT NOT NULL DEFAULT 0;
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo ChaveAcessoCancelamento na tabela Movimento_NFe");
            UpdateAutomaticUI.updateLog();
            // ChaveAcessoCancelamento is sized VARCHAR(44); existing rows take the declared
            // default rather than NULL because the column is NOT NULL.
            cmdSql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Movimento_NFe'
                            AND COLUMN_NAME = 'ChaveAcessoCancelamento')
                        BEGIN
                            ALTER TABLE Movimento_NFe ADD ChaveAcessoCancelamento VARCHAR(44) NOT NULL DEFAULT '';
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo DigestValueCFeCancelamento na tabela Movimento_NFe");
            UpdateAutomaticUI.updateLog();
            // This and the two following VARCHAR(344) columns use the same guarded pattern; each
            // check is limited to Movimento_NFe, so a column of the same name in any other table
            // does not block the add.
            cmdSql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Movimento_NFe'
                            AND COLUMN_NAME = 'DigestValueCFeCancelamento')
                        BEGIN
                            ALTER TABLE Movimento_NFe ADD DigestValueCFeCancelamento VARCHAR(344) NOT NULL DEFAULT '';
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo AssinaturaQRCodeCupom na tabela Movimento_NFe");
            UpdateAutomaticUI.updateLog();
            cmdSql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Movimento_NFe'
                            AND COLUMN_NAME = 'AssinaturaQRCodeCupom')
                        BEGIN
                            ALTER TABLE Movimento_NFe ADD AssinaturaQRCodeCupom VARCHAR(344) NOT NULL DEFAULT '';
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo AssinaturaQRCodeCupomCancelado na tabela Movimento_NFe");
            UpdateAutomaticUI.updateLog();
            cmdSql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Movimento_NFe'
                            AND COLUMN_NAME = 'AssinaturaQRCodeCupomCancelado')
                        BEGIN
                            ALTER TABLE Movimento_NFe ADD AssinaturaQRCodeCupomCancelado VARCHAR(344) NOT NULL DEFAULT '';
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            // CFeTamQrCode and the CFeModeloImpressao column below are INT NOT NULL, so every
            // existing Filial row starts with 0 in both.
            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo CFeTamQrCode na tabela Filial");
            UpdateAutomaticUI.updateLog();
            cmdSql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'CFeTamQrCode')
                        BEGIN
                            ALTER TABLE Filial ADD CFeTamQrCode INT NOT NULL DEFAULT 0;
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo CFeModeloImpressao na tabela Filial");
            UpdateAutomaticUI.updateLog();
            cmdSql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'CFeModeloImpressao')
                        BEGIN
                            ALTER TABLE Filial ADD CFeModeloImpressao INT NOT NULL DEFAULT 0;
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo CFe Número na tabela Usuarios Ativos Log");
            UpdateAutomaticUI.updateLog();
            // The TABLE_NAME filter keeps this check apart from the Filial.CFeNumero column added
            // earlier in this method; without it, that column would make the test true and
            // Usuarios_Ativos_Log would never get its own.
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Usuarios_Ativos_Log' 
                            AND COLUMN_NAME = 'CFeNumero')
                        BEGIN
                            ALTER TABLE Usuarios_Ativos_Log ADD CFeNumero INT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo CFe Serie na tabela Usuarios Ativos Log");
            UpdateAutomaticUI.updateLog();
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Usuarios_Ativos_Log' 
                            AND COLUMN_NAME = 'CFeSerie')
                        BEGIN
                            ALTER TABLE Usuarios_Ativos_Log ADD CFeSerie INT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

        }


        /// <summary>
        /// Adds the TotalSomaComissao BIT flag to Operacao, guarded so it is created once, with 0
        /// for every existing row.
        /// </summary>
        public static void upVersion258()
        {
            string cmdSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de comissão no total na tabela de Operacao");
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Operacao'
                            AND COLUMN_NAME = 'TotalSomaComissao')
                        BEGIN
                            ALTER TABLE Operacao ADD TotalSomaComissao  BIT NOT NULL DEFAULT (0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

        }

        /// <summary>
        /// Adds the ImprimeDataEmbalagem BIT flag to the product table with 0 for existing rows.
        /// </summary>
        public static void upVersion257()
        {
            string cmdSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo ImprimeDataEmbalagem na tabela de Produtos");
            UpdateAutomaticUI.updateLog();
            // The check accepts a match in a table named either Produtos or Produto, while the
            // ALTER always targets Produtos; the column is therefore added only when neither table
            // already has ImprimeDataEmbalagem.
            cmdSql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE (TABLE_NAME = 'Produtos' OR TABLE_NAME = 'Produto')
                            AND COLUMN_NAME = 'ImprimeDataEmbalagem')
                        BEGIN
                            ALTER TABLE Produtos ADD ImprimeDataEmbalagem BIT NOT NULL DEFAULT 0;
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

        }


        /// <summary>
        /// Adds Compra_Por_Preco as a BIT defaulting to 0, using the same two-name Produtos/Produto
        /// existence test as the other product steps, with the ALTER on Produtos.
        /// </summary>
        public static void upVersion256()
        {
            string cmdSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo Compra por preço na tabela de Produtos");
            UpdateAutomaticUI.updateLog();
            cmdSql = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        (TABLE_NAME = 'Produtos' OR TABLE_NAME = 'Produto')
                        AND (COLUMN_NAME = 'Compra_Por_Preco'))
                        BEGIN
                        ALTER TABLE Produtos ADD Compra_Por_Preco BIT NOT NULL DEFAULT (0)
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

        }


        /// <summary>
        /// Adds three Filial settings under one log entry: ForcarEnvioLink as a BIT defaulting to
        /// 0, and XmlPathBackup and XmlBackupUrl as VARCHAR(MAX) NOT NULL columns that existing
        /// rows fill with their declared default.
        /// </summary>
        public static void upVersion255()
        {
            string cmdSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campos para backup de Xml na tabela de Filial");
            UpdateAutomaticUI.updateLog();
            cmdSql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'ForcarEnvioLink')
                        BEGIN
                            ALTER TABLE Filial ADD ForcarEnvioLink BIT NOT NULL DEFAULT 0;
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            // No log entry precedes this batch or the next one, so a failure in either is reported
            // under the single message written for the whole group.
            cmdSql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'XmlPathBackup')
                        BEGIN
                            ALTER TABLE Filial ADD XmlPathBackup VARCHAR(MAX) NOT NULL DEFAULT '';
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            cmdSql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'XmlBackupUrl')
                        BEGIN
                            ALTER TABLE Filial ADD XmlBackupUrl VARCHAR(MAX) NOT NULL DEFAULT '';
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

        }


        /// <summary>
        /// Creates twelve nonclustered single-column indexes, four on Movimento and eight on
        /// Movimento_NFe, each under a fixed name and each guarded on its own, so one existing
        /// index does not stop the rest from being created.
        /// </summary>
        public static void upVersion254()
        {
            string cmdSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Otimizando campos de pesquisa de Movimentos e NFs");
            UpdateAutomaticUI.updateLog();
            // The guard matches both the index name and the table's object_id from OBJECT_ID, so
            // an index with the same name on another table does not block this one. The test is by
            // name only: an index on filial__codigo under a different name would not prevent a
            // second index on that column.
            cmdSql = @"IF NOT EXISTS( SELECT *
                                   FROM sys.indexes 
                                   WHERE name='idx_NF__Filial' AND object_id = OBJECT_ID('Movimento'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_NF__Filial ON Movimento (filial__codigo)
                        END;";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            // The idx_NF__ prefix is used on both Movimento (idx_NF__Filial) and Movimento_NFe, so
            // when adding an index the sys.indexes check must name the same table as the CREATE
            // INDEX, as each batch here does.
            cmdSql = @"IF NOT EXISTS( SELECT *
                                   FROM sys.indexes 
                                   WHERE name='idx_NF__Modelo' AND object_id = OBJECT_ID('Movimento_NFe'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_NF__Modelo ON Movimento_NFe (modelo)
                        END;";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            cmdSql = @"IF NOT EXISTS( SELECT *
                                   FROM sys.indexes 
                                   WHERE name='idx_NF__autorizacao' AND object_id = OBJECT_ID('Movimento_NFe'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_NF__autorizacao ON Movimento_NFe (data_autorizacao)
                        END;";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            cmdSql = @"IF NOT EXISTS( SELECT *
                                   FROM sys.indexes 
                                   WHERE name='idx_NF__emissao' AND object_id = OBJECT_ID('Movimento_NFe'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_NF__emissao ON Movimento_NFe (data_emissao)
                        END;";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            cmdSql = @"IF NOT EXISTS( SELECT *
                                   FROM sys.indexes 
                                   WHERE name='idx_NF__tipo_emissao' AND object_id = OBJECT_ID('Movimento_NFe'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_NF__tipo_emissao ON Movimento_NFe (tipo_emissao)
                        END;";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            cmdSql = @"IF NOT EXISTS( SELECT *
                                   FROM sys.indexes 
                                   WHERE name='idx_NF__codStatus' AND object_id = OBJECT_ID('Movimento_NFe'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_NF__codStatus ON Movimento_NFe (codigo_status)
                        END;";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            cmdSql = @"IF NOT EXISTS( SELECT *
                                   FROM sys.indexes 
                                   WHERE name='idx_NF__cancelado' AND object_id = OBJECT_ID('Movimento_NFe'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_NF__cancelado ON Movimento_NFe (cancelado)
                        END;";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            // idx_Movimento__Tipo is on Movimento, not Movimento_NFe, which is why its guard
            // passes OBJECT_ID('Movimento').
            cmdSql = @"IF NOT EXISTS( SELECT *
                                   FROM sys.indexes 
                                   WHERE name='idx_Movimento__Tipo' AND object_id = OBJECT_ID('Movimento'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_Movimento__Tipo ON Movimento (tipo)
                        END;";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            cmdSql = @"IF NOT EXISTS( SELECT *
                                   FROM sys.indexes 
                                   WHERE name='idx_NF__Inutilizada' AND object_id = OBJECT_ID('Movimento_NFe'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_NF__Inutilizada ON Movimento_NFe (inutilizada)
                        END;";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            // idx_Mov_NFe and the idx_Mov_NFCe index after it cover NFe_Identificador and
            // NFCe_Identificador as two separate single-column indexes, not one composite key.
            cmdSql = @"IF NOT EXISTS( SELECT *
                                   FROM sys.indexes 
                                   WHERE name='idx_Mov_NFe' AND object_id = OBJECT_ID('Movimento'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_Mov_NFe ON Movimento (NFe_Identificador)
                        END;";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            cmdSql = @"IF NOT EXISTS( SELECT *
                                   FROM sys.indexes 
                                   WHERE name='idx_Mov_NFCe' AND object_id = OBJECT_ID('Movimento'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_Mov_NFCe ON Movimento (NFCe_Identificador)
                        END;";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            cmdSql = @"IF NOT EXISTS( SELECT *
                                   FROM sys.indexes 
                                   WHERE name='idx_NFe_NumeroNota' AND object_id = OBJECT_ID('Movimento_NFe'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_NFe_NumeroNota ON Movimento_NFe (Numero_Nota)
                        END;";
            AtualizaBancoBLL.runCommandDB(cmdSql);

        }


        /// <summary>
        /// Renames Administradoras_Cartao and the columns that refer to it, adds Dias, Taxa and
        /// Status, backfills Dias, then adds and fills Financeiro_Conta.ValorLiquido. Order
        /// matters: every later statement uses the new table name AdministradoraCartao, and each
        /// UPDATE runs only after the ALTER that creates the columns it reads and writes.
        /// </summary>
        public static void upVersion253()
        {
            string cmdSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Renomeando a tabela Administradoras Cartao");
            UpdateAutomaticUI.updateLog();
            // The table rename comes first because the renameColumn call below and every later
            // batch address the table by its new name AdministradoraCartao.
            AtualizaBancoBLL.renameTable("Administradoras_Cartao", "AdministradoraCartao");

            UpdateAutomaticUI.logHistory.Add("          > Renomeando coluna Data_Alteracao em AdministradoraCartao");
            UpdateAutomaticUI.updateLog();
            AtualizaBancoBLL.renameColumn("AdministradoraCartao", "Data_Alteracao", "DataAlteracao");

            UpdateAutomaticUI.logHistory.Add("          > Renomeando colunas relacionadas a AdministradoraCartao");
            UpdateAutomaticUI.updateLog();
            // The two old names differ and sit in two different tables, Movimento_Financeiro and
            // Financeiro_Conta, yet both end up with the same name AdministradoraCartao__Codigo.
            AtualizaBancoBLL.renameColumn("Movimento_Financeiro", "Admin_Cartao__Codigo", "AdministradoraCartao__Codigo");
            AtualizaBancoBLL.renameColumn("Financeiro_Conta", "Cartao_Administradora__Codigo", "AdministradoraCartao__Codigo");

            UpdateAutomaticUI.logHistory.Add("          > Adicionando colunas para controle de taxas nos cartões");
            UpdateAutomaticUI.updateLog();

            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'AdministradoraCartao'
                            AND COLUMN_NAME = 'Dias')
                        BEGIN
                            ALTER TABLE AdministradoraCartao ADD Dias INT NOT NULL DEFAULT 0
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'AdministradoraCartao'
                            AND COLUMN_NAME = 'Taxa')
                        BEGIN
                            ALTER TABLE AdministradoraCartao ADD Taxa DECIMAL(18,2) NOT NULL DEFAULT 0
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'AdministradoraCartao'
                            AND COLUMN_NAME = 'Status')
                        BEGIN
                            ALTER TABLE AdministradoraCartao ADD Status INT NOT NULL DEFAULT 0
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            // Runs as its own command after Dias and Taxa have been added, since it reads Tipo,
            // Dias and Taxa. Only rows with both Dias = 0 and Taxa = 0 change: Tipo 'D' gets Dias
            // 1, and any other Tipo, NULL included, gets 30. A row with Dias 0 and Taxa 2.50 is
            // left alone, and on a rerun rows whose Dias is no longer 0 are skipped.
            cmdSql = @"IF EXISTS(
                            SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'AdministradoraCartao' 
                            AND COLUMN_NAME = 'Dias')
                        BEGIN
                            UPDATE AdministradoraCartao
                                SET Dias = (CASE WHEN Tipo = 'D' THEN 1 ELSE 30 END)
                                WHERE (Dias = 0 AND Taxa = 0)
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando valor liquido no Financeiro Conta");
            UpdateAutomaticUI.updateLog();
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Financeiro_Conta'
                            AND COLUMN_NAME = 'ValorLiquido')
                        BEGIN
                            ALTER TABLE Financeiro_Conta ADD ValorLiquido DECIMAL(18,2) NOT NULL DEFAULT 0
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Ajustando valor liquido no Financeiro Conta");
            UpdateAutomaticUI.updateLog();
            // Copies Valor into ValorLiquido wherever ValorLiquido is 0, which on the first run is
            // every existing row because of the column default. For example, Valor 150.00 gives
            // ValorLiquido 150.00; the same filter means any row still holding 0 at a later run
            // takes Valor again.
            cmdSql = @"IF EXISTS(
                            SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Financeiro_Conta' 
                            AND COLUMN_NAME = 'ValorLiquido')
                        BEGIN
                            UPDATE Financeiro_Conta
                                SET ValorLiquido = Valor
                                WHERE (ValorLiquido = 0)
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);
        }


        /// <summary>
        /// Widens Movimento_TEF.Rede_Adquirente and adds the ModeloTEF INT setting to Filial with 0
        /// for existing rows.
        /// </summary>
        public static void upVersion252()
        {
            string cmdSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Alterando campo na tabela de Movimento_TEF");

            // Widens the column only when its declared length is exactly 8: VARCHAR(8) becomes
            // VARCHAR(15) NOT NULL, while a column already at 15, or at any other length, is
            // skipped, so a rerun does nothing.
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_TEF'
                            AND COLUMN_NAME = 'Rede_Adquirente' AND CHARACTER_MAXIMUM_LENGTH = 8)
                        BEGIN
                            ALTER TABLE Movimento_TEF ALTER COLUMN Rede_Adquirente VARCHAR(15) NOT NULL;
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Criando campo Modelo TEF na tabela de Filial");
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'ModeloTEF')
                        BEGIN
                            ALTER TABLE Filial ADD ModeloTEF INT NOT NULL DEFAULT (0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);
        }


        /// <summary>
        /// Adds four text columns to Produtos for medicine data, each NOT NULL with its declared
        /// default, and each checked against a table named either Produtos or Produto before the
        /// ALTER on Produtos.
        /// </summary>
        public static void upVersion251()
        {
            string cmdSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campos para cadastro de Medicamentos");
            UpdateAutomaticUI.updateLog();
            // The columns are fixed-size: MedAbc 9, MedNegPos 3, MedRegIms 13 and
            // MedPrincipioAtivo 130 characters.
            cmdSql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE (TABLE_NAME = 'Produtos' OR TABLE_NAME = 'Produto')
                            AND COLUMN_NAME = 'MedAbc')
                        BEGIN
                            ALTER TABLE Produtos ADD MedAbc VARCHAR(9) NOT NULL DEFAULT '';
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            cmdSql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            (TABLE_NAME = 'Produtos' OR TABLE_NAME = 'Produto')
                            AND COLUMN_NAME = 'MedNegPos')
                        BEGIN
                            ALTER TABLE Produtos ADD MedNegPos VARCHAR(3) NOT NULL DEFAULT '';
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            // Both conditions must hold: neither MedRegIms nor MedCodigoAnvisa may exist in
            // Produtos or Produto. A database that already has MedCodigoAnvisa therefore never
            // gets MedRegIms, even though this ALTER adds only MedRegIms.
            cmdSql = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE (TABLE_NAME = 'Produtos' OR TABLE_NAME = 'Produto') AND COLUMN_NAME = 'MedRegIms')
                        AND NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE (TABLE_NAME = 'Produtos' OR TABLE_NAME = 'Produto') AND COLUMN_NAME = 'MedCodigoAnvisa')
                        BEGIN
                            ALTER TABLE Produtos ADD MedRegIms VARCHAR(13) NOT NULL DEFAULT '';
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);


            cmdSql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            (TABLE_NAME = 'Produtos' OR TABLE_NAME = 'Produto')
                            AND COLUMN_NAME = 'MedPrincipioAtivo')
                        BEGIN
                            ALTER TABLE Produtos ADD MedPrincipioAtivo VARCHAR(130) NOT NULL DEFAULT '';
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);
        }
    }
}
