/*
 * Applies the schema changes for database versions 453 through 459, with one public static method
 * per version, each running a fixed list of steps in order. Every step first adds an indented
 * message to UpdateAutomaticUI.logHistory and calls updateLog, then either sends a T-SQL batch to
 * AtualizaBancoBLL.runCommandDB or asks AtualizaBancoBLL.dropColumn to remove a column. Each batch
 * built here checks INFORMATION_SCHEMA.COLUMNS first and only creates or alters when the target is
 * missing, so running a method a second time skips those batches. The methods share nothing but
 * the static log and their own local sql string, which is reused for every batch.
 */
using BLL;
using DevExpress.Xpf.Core;

namespace UpdateAutomatic
{
    public partial class Update
    {
        #region Versões

        /// <summary>
        /// Runs in this order: drops QtdeDiasMedicao from Movimento_Produto, creates the
        /// MedicaoItem table, then adds thirteen columns to MovimentoEmprestimo and one to
        /// MovimentoEmprestimoAcerto. Each step is a separate batch, so a failure part way through
        /// leaves the earlier steps applied, and a re-run skips them through their guards.
        /// </summary>
        public static void upVersion459()
        {
            // Every runCommandDB call below gets a freshly assigned batch, so this empty start
            // value is never sent to the database.
            string sql = string.Empty;

            #region 27-02-2025 - Movimento_Produto: Removido QtdeDiasMedicao

            // The message is added before the step runs, so the newest log entry always names the
            // step being attempted, including one that then fails.
            UpdateAutomaticUI.logHistory.Add("          > Removendo campo QtdeDiasMedicao da tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();

            // Unlike the batches below, this step has no IF NOT EXISTS guard in this method; it
            // passes only the table and column name to dropColumn.
            BLL.AtualizaBancoBLL.dropColumn("Movimento_Produto", "QtdeDiasMedicao");
            #endregion

            #region 27-02-2025 - Criado tabela de MedicaoItem

            UpdateAutomaticUI.logHistory.Add("          > Criando tabela MediaoItem");
            UpdateAutomaticUI.updateLog();

            // The existence test reads INFORMATION_SCHEMA.COLUMNS with only a table name. Any
            // table has at least one column row, so a match means a table or view of that name
            // already exists and the CREATE is skipped. Id is an IDENTITY column with the
            // clustered unique index, so rows are stored in Id order, while Ide carries the
            // nonclustered primary key. The two __Ide columns have no foreign key constraint, so
            // the database does not check that they point at real rows.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'MedicaoItem')
                        BEGIN
                            CREATE TABLE MedicaoItem (
                                    Ide UNIQUEIDENTIFIER NOT NULL,
                                    Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                    MovimentoEmprestimo__Ide UNIQUEIDENTIFIER NOT NULL,
                                    MovimentoProduto__Ide UNIQUEIDENTIFIER NOT NULL,
                                    Periodo VARCHAR(20) NOT NULL,
                                    DataInicial DATETIME NOT NULL,
                                    DataFinal DATETIME NOT NULL,
                                    Qtde DECIMAL(18,2) NOT NULL,
                                    Dias INT NOT NULL,
                                    ValorUnitario DECIMAL(18,2) NOT NULL,
                                    ValorTotal DECIMAL(18,2) NOT NULL,
                                    DataAlteracao DATETIME NOT NULL,
                                    Status INT NOT NULL,
                                    CONSTRAINT [PK_Ide_MedicaoItem] PRIMARY KEY NONCLUSTERED ([Ide] ASC)
                                        WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])
                                    ON [PRIMARY]
                        END";

            // Qtde, ValorUnitario and ValorTotal are DECIMAL(18,2), so for example 3.456 is stored
            // as 3.46. The schema has no computed column or check that ties ValorTotal to the
            // other two.
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            #endregion

            #region 10-03-2025 - Movimento Emprestimo

            // The log text names only MovimentoMedicao__Ide, but the guard in the batch below
            // looks at two column names.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de MovimentoMedicao__Ide na tabela de Movimento Emprestimo");
            UpdateAutomaticUI.updateLog();

            // The guard is true only when neither MovimentoMedicao__Ide nor PessoaMedicao__Ide
            // exists on MovimentoEmprestimo, so a table that already has PessoaMedicao__Ide gets
            // no new column from this step. Because the column is NOT NULL with a DEFAULT, SQL
            // Server fills every existing row with the default. The default constraint has no name
            // here, so SQL Server generates one, and dropping the column later means finding that
            // generated name first.
            sql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'MovimentoEmprestimo'
                            AND (COLUMN_NAME = 'MovimentoMedicao__Ide' OR COLUMN_NAME = 'PessoaMedicao__Ide'))
                        BEGIN
                            ALTER TABLE MovimentoEmprestimo ADD MovimentoMedicao__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);


            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Tipo na tabela de Movimento Emprestimo");
            UpdateAutomaticUI.updateLog();

            // Existing rows get Tipo 0 from the default; new inserts that leave out Tipo also get
            // 0.
            sql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'MovimentoEmprestimo'
                            AND COLUMN_NAME = 'Tipo')
                        BEGIN
                            ALTER TABLE MovimentoEmprestimo ADD Tipo INT NOT NULL DEFAULT(0);
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);


            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Data Inicial na tabela Movimento Emprestimo");
            UpdateAutomaticUI.updateLog();

            // DataInicial and DataFinal are NOT NULL, so rows that existed before this step hold
            // the fixed default literal rather than NULL, and code that reads them sees that
            // value.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'MovimentoEmprestimo' AND COLUMN_NAME = 'DataInicial')
                            BEGIN
                                ALTER TABLE MovimentoEmprestimo ADD DataInicial DATETIME NOT NULL DEFAULT ('1900-01-01 00:00:00');
                            END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);


            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Data Final na tabela Movimento Emprestimo");
            UpdateAutomaticUI.updateLog();

            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'MovimentoEmprestimo' AND COLUMN_NAME = 'DataFinal')
                            BEGIN
                                ALTER TABLE MovimentoEmprestimo ADD DataFinal DATETIME NOT NULL DEFAULT ('1900-01-01 00:00:00');
                            END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);


            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Obra na tabela Movimento Emprestimo");
            UpdateAutomaticUI.updateLog();

            // Obra holds at most 100 characters. Existing rows get the default string literal.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                           WHERE TABLE_NAME = 'MovimentoEmprestimo' AND COLUMN_NAME = 'Obra')
                        BEGIN
                            ALTER TABLE MovimentoEmprestimo ADD Obra VARCHAR(100) NOT NULL DEFAULT ('');
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);


            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Observacao na tabela Movimento Emprestimo");
            UpdateAutomaticUI.updateLog();

            // VARCHAR(MAX) puts no practical length limit on Observacao, unlike Obra above.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                           WHERE TABLE_NAME = 'MovimentoEmprestimo' AND COLUMN_NAME = 'Observacao')
                        BEGIN
                            ALTER TABLE MovimentoEmprestimo ADD Observacao VARCHAR(MAX) NOT NULL DEFAULT ('');
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo TotalFinal na tabela Movimento Emprestimo");
            UpdateAutomaticUI.updateLog();

            // TotalFinal, Desconto and OutroValor use DECIMAL(18,2), which allows up to 16 digits
            // before the decimal point; for example 1234.567 is stored as 1234.57.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'MovimentoEmprestimo' AND COLUMN_NAME = 'TotalFinal')
                            BEGIN
                                ALTER TABLE MovimentoEmprestimo ADD TotalFinal DECIMAL(18,2) NOT NULL DEFAULT(0);
                            END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);


            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Desconto na tabela Movimento Emprestimo");
            UpdateAutomaticUI.updateLog();

            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'MovimentoEmprestimo' AND COLUMN_NAME = 'Desconto')
                            BEGIN
                                ALTER TABLE MovimentoEmprestimo ADD Desconto DECIMAL(18,2) NOT NULL DEFAULT(0);
                            END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);


            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Outro Texto na tabela Movimento Emprestimo");
            UpdateAutomaticUI.updateLog();

            // OutroTexto follows the same pattern as Observacao: unbounded VARCHAR with a NOT NULL
            // default so existing rows are filled.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                           WHERE TABLE_NAME = 'MovimentoEmprestimo' AND COLUMN_NAME = 'OutroTexto')
                        BEGIN
                            ALTER TABLE MovimentoEmprestimo ADD OutroTexto VARCHAR(MAX) NOT NULL DEFAULT ('');
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);


            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Outro Valor na tabela Movimento Emprestimo");
            UpdateAutomaticUI.updateLog();

            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'MovimentoEmprestimo' AND COLUMN_NAME = 'OutroValor')
                            BEGIN
                                ALTER TABLE MovimentoEmprestimo ADD OutroValor DECIMAL(18,2) NOT NULL DEFAULT(0);
                            END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);


            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo A Vista na tabela Movimento Emprestimo");
            UpdateAutomaticUI.updateLog();

            // AVista is a BIT, so existing rows get 0 and the column can hold only 0 or 1.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'MovimentoEmprestimo' AND COLUMN_NAME = 'AVista')
                            BEGIN
                                ALTER TABLE MovimentoEmprestimo ADD AVista BIT NOT NULL DEFAULT(0);
                            END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // This step sits among the MovimentoEmprestimo changes but targets a different table,
            // MovimentoEmprestimoAcerto.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Data Acerto na tabela Movimento Emprestimo Acerto");
            UpdateAutomaticUI.updateLog();

            // Like every ALTER here, the guard checks only for the column, so the table must
            // already exist; if it does not, the guard is true and the ALTER fails.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                               WHERE TABLE_NAME = 'MovimentoEmprestimoAcerto' AND COLUMN_NAME = 'DataAcerto')
                            BEGIN
                                ALTER TABLE MovimentoEmprestimoAcerto ADD DataAcerto DATETIME NOT NULL DEFAULT ('1900-01-01 00:00:00');
                            END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);


            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Data Vencimento na tabela Movimento Emprestimo");
            UpdateAutomaticUI.updateLog();

            // DataVencimento and DataEmissao repeat the DataInicial pattern, getting a NOT NULL
            // DATETIME with the same default literal for existing rows.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'MovimentoEmprestimo' AND COLUMN_NAME = 'DataVencimento')
                            BEGIN
                                ALTER TABLE MovimentoEmprestimo ADD DataVencimento DATETIME NOT NULL DEFAULT ('1900-01-01 00:00:00');
                            END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);


            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Data Emissão na tabela Movimento Emprestimo");
            UpdateAutomaticUI.updateLog();

            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'MovimentoEmprestimo' AND COLUMN_NAME = 'DataEmissao')
                            BEGIN
                                ALTER TABLE MovimentoEmprestimo ADD DataEmissao DATETIME NOT NULL DEFAULT ('1900-01-01 00:00:00');
                            END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            #endregion
        }

        /// <summary>
        /// Single step: adds LayoutNFe__Ide to Operacao if that column is not already there.
        /// </summary>
        public static void upVersion458()
        {
            string sql = string.Empty;

            #region 27-01-2025 - Operacao: Adicionado campos para NFSe

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo LayoutNFe__Ide na tabela de Operacao");
            UpdateAutomaticUI.updateLog();

            // The default is a string literal that SQL Server converts to UNIQUEIDENTIFIER when it
            // applies the default. Other steps write their UNIQUEIDENTIFIER defaults as a CAST of
            // a binary literal instead.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Operacao'
                            AND COLUMN_NAME = 'LayoutNFe__Ide')
                        BEGIN
                            ALTER TABLE Operacao ADD LayoutNFe__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            #endregion
        }

        /// <summary>
        /// Single step: adds AvisoDiasValidadeCertificado to Filial, guarded so that a re-run does
        /// nothing.
        /// </summary>
        public static void upVersion457()
        {
            string sql = string.Empty;

            #region 23-01-2025 - Filiais: Adicionado campo para aviso de Certificado Expirado

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo AvisoDiasValidadeCertificado na tabela de Filial");
            UpdateAutomaticUI.updateLog();

            // Existing Filial rows receive 7 through the default, and inserts that leave out the
            // column get the same value.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'AvisoDiasValidadeCertificado')
                        BEGIN
                            ALTER TABLE Filial ADD AvisoDiasValidadeCertificado INT NOT NULL DEFAULT(7);
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            #endregion
        }

        /// <summary>
        /// Single step: adds the ImprimeAgrupadoCozinha flag to Operacao.
        /// </summary>
        public static void upVersion456()
        {
            string sql = string.Empty;

            #region 13-01-2025 - Operacao: Campo de ImprimeAgrupadoCozinha

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de ImprimeAgrupadoCozinha na tabela Operacao");
            UpdateAutomaticUI.updateLog();

            // As a NOT NULL BIT with DEFAULT(0), every existing Operacao row starts with the flag
            // at 0.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Operacao'
                            AND COLUMN_NAME = 'ImprimeAgrupadoCozinha')
                        BEGIN
                            ALTER TABLE Operacao ADD ImprimeAgrupadoCozinha BIT NOT NULL DEFAULT(0)
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            #endregion
        }

        /// <summary>
        /// Single step: adds TipoDataRelatorio to Filial.
        /// </summary>
        public static void upVersion455()
        {
            string sql = string.Empty;

            #region 23-12-2024 - Filial - Coluna TipoDataRelatorio NOT NULL DEFAULT(2)

            UpdateAutomaticUI.logHistory.Add("          > Adicionando a coluna TipoDataRelatorio na tabela Filial");
            UpdateAutomaticUI.updateLog();

            // Existing Filial rows get 2 from the default rather than 0, so code that treats 0 as
            // unset will not see that here.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'TipoDataRelatorio')
                            BEGIN
                                ALTER TABLE Filial ADD TipoDataRelatorio INT NOT NULL DEFAULT(2);
                            END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            #endregion
        }

        /// <summary>
        /// Runs in this order: creates TipoJornadaTrabalho, creates JornadaTrabalho, adds
        /// JornadaTrabalho__Ide to Funcionario, then drops HoraMes, HoraSemana and HoraDia from
        /// Funcionario. No foreign keys are declared, so the database itself does not need the
        /// tables to be created in this order.
        /// </summary>
        public static void upVersion454()
        {
            string sql = string.Empty;

            #region 15-12-2024 - Funcionario - Jornada de Trabalho

            UpdateAutomaticUI.logHistory.Add("          > Criando tabela TipoJornadaTrabalho");
            UpdateAutomaticUI.updateLog();

            // The same table-existence test as for MedicaoItem: any column row for
            // TipoJornadaTrabalho means the table exists and CREATE is skipped.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'TipoJornadaTrabalho')
                        BEGIN
                           CREATE TABLE TipoJornadaTrabalho (
                                Ide UNIQUEIDENTIFIER NOT NULL,
                                Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                Codigo INT NOT NULL,
                                Tipo INT NOT NULL,
                                Descricao VARCHAR(50) NOT NULL,
                                DataAlteracao DATETIME NOT NULL,
                                Status INT NOT NULL,
                                CONSTRAINT [PK_Ide_TipoJornadaTrabalho] PRIMARY KEY NONCLUSTERED ([Ide] ASC)
                                    WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])
                                    ON [PRIMARY]
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Criando tabela JornadaTrabalho");
            UpdateAutomaticUI.updateLog();

            // The table has six columns for each of the seven weekdays (entry, exit, interval
            // start and end, and two DECIMAL totals), which makes 42 columns, plus nine others,
            // for 51 in all. DECIMAL(9,2) totals can hold up to 9999999.99. Every column is NOT
            // NULL with no default, so inserts must supply all of them.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'JornadaTrabalho')
                        BEGIN
                           CREATE TABLE JornadaTrabalho (
                                Ide UNIQUEIDENTIFIER NOT NULL,
                                Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                Codigo INT NOT NULL,
                                Descricao VARCHAR(100) NOT NULL,

                                EntradaDomingo DATETIME NOT NULL,
                                SaidaDomingo DATETIME NOT NULL,
                                IntervaloInicioDomingo DATETIME NOT NULL,
                                IntervaloFimDomingo DATETIME NOT NULL,
                                TotalHorasDomingo DECIMAL(9,2) NOT NULL,
                                TotalIntervaloDomingo DECIMAL(9,2) NOT NULL,

                                EntradaSegunda DATETIME NOT NULL,
                                SaidaSegunda DATETIME NOT NULL,
                                IntervaloInicioSegunda DATETIME NOT NULL,
                                IntervaloFimSegunda DATETIME NOT NULL,
                                TotalHorasSegunda DECIMAL(9,2) NOT NULL,
                                TotalIntervaloSegunda DECIMAL(9,2) NOT NULL,

                                EntradaTerca DATETIME NOT NULL,
                                SaidaTerca DATETIME NOT NULL,
                                IntervaloInicioTerca DATETIME NOT NULL,
                                IntervaloFimTerca DATETIME NOT NULL,
                                TotalHorasTerca DECIMAL(9,2) NOT NULL,
                                TotalIntervaloTerca DECIMAL(9,2) NOT NULL,

                                EntradaQuarta DATETIME NOT NULL,
                                SaidaQuarta DATETIME NOT NULL,
                                IntervaloInicioQuarta DATETIME NOT NULL,
                                IntervaloFimQuarta DATETIME NOT NULL,
                                TotalHorasQuarta DECIMAL(9,2) NOT NULL,
                                TotalIntervaloQuarta DECIMAL(9,2) NOT NULL,

                                EntradaQuinta DATETIME NOT NULL,
                                SaidaQuinta DATETIME NOT NULL,
                                IntervaloInicioQuinta DATETIME NOT NULL,
                                IntervaloFimQuinta DATETIME NOT NULL,
                                TotalHorasQuinta DECIMAL(9,2) NOT NULL,
                                TotalIntervaloQuinta DECIMAL(9,2) NOT NULL,

                                EntradaSexta DATETIME NOT NULL,
                                SaidaSexta DATETIME NOT NULL,
                                IntervaloInicioSexta DATETIME NOT NULL,
                                IntervaloFimSexta DATETIME NOT NULL,
                                TotalHorasSexta DECIMAL(9,2) NOT NULL,
                                TotalIntervaloSexta DECIMAL(9,2) NOT NULL,

                                EntradaSabado DATETIME NOT NULL,
                                SaidaSabado DATETIME NOT NULL,
                                IntervaloInicioSabado DATETIME NOT NULL,
                                IntervaloFimSabado DATETIME NOT NULL,
                                TotalHorasSabado DECIMAL(9,2) NOT NULL,
                                TotalIntervaloSabado DECIMAL(9,2) NOT NULL,

                                Periodicidade INT NOT NULL,
                                TipoIntervalo INT NOT NULL,
                                
                                JornadaTipo__Ide UNIQUEIDENTIFIER NOT NULL,

                                DataAlteracao DATETIME NOT NULL,
                                Status INT NOT NULL,

                                CONSTRAINT [PK_Ide_JornadaTrabalho] PRIMARY KEY NONCLUSTERED ([Ide] ASC)
                                    WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])
                                    ON [PRIMARY]
                        END";

            // JornadaTipo__Ide is a plain UNIQUEIDENTIFIER with no constraint linking it to
            // TipoJornadaTrabalho.
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo JornadaTrabalho__Ide na tabela Funcionario");
            UpdateAutomaticUI.updateLog();

            // The new column is NOT NULL with a default, so every existing Funcionario row gets
            // the default value until something assigns a real JornadaTrabalho.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                           WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'JornadaTrabalho__Ide')
                        BEGIN
                            ALTER TABLE Funcionario ADD JornadaTrabalho__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Removendo campo HoraMes da tabela Funcionario");
            UpdateAutomaticUI.updateLog();

            // The three removals are separate dropColumn calls, each logged first, so the log
            // shows which column was being dropped if one of them fails.
            BLL.AtualizaBancoBLL.dropColumn("Funcionario", "HoraMes");

            UpdateAutomaticUI.logHistory.Add("          > Removendo campo HoraSemana da tabela Funcionario");
            UpdateAutomaticUI.updateLog();

            BLL.AtualizaBancoBLL.dropColumn("Funcionario", "HoraSemana");

            UpdateAutomaticUI.logHistory.Add("          > Removendo campo HoraDia da tabela Funcionario");
            UpdateAutomaticUI.updateLog();

            BLL.AtualizaBancoBLL.dropColumn("Funcionario", "HoraDia");

            #endregion
        }

        /// <summary>
        /// Single step: creates the HorarioFuncionamento table if no table of that name exists.
        /// </summary>
        public static void upVersion453()
        {
            string sql = string.Empty;

            #region 10-12-2024 - HorarioFuncionamento

            UpdateAutomaticUI.logHistory.Add("          > Criando tabela de HorarioFuncionamento");
            UpdateAutomaticUI.updateLog();

            // Rows refer to their branch through the integer Filial__Codigo rather than a
            // UNIQUEIDENTIFIER, and no foreign key is declared for it. The layout with a clustered
            // IDENTITY Id and a nonclustered Ide primary key matches the other tables created
            // here.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'HorarioFuncionamento')
                        BEGIN
                           CREATE TABLE HorarioFuncionamento (
                                Ide UNIQUEIDENTIFIER NOT NULL,
                                Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                Filial__Codigo INT NOT NULL,
                                DiaSemana INT NOT NULL,
                                HorarioAbertura DATETIME NOT NULL,
                                HorarioFechamento DATETIME NOT NULL,
                                Modulo INT NOT NULL,
                                Status INT NOT NULL,
                                DataAlteracao DATETIME NOT NULL,
                                CONSTRAINT [PK_Ide_HorarioFuncionamento] PRIMARY KEY NONCLUSTERED
                                    ([Ide] ASC)
                                    WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])
                                    ON [PRIMARY]
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            #endregion
        }

        #endregion
    }
}
