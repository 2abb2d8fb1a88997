/*
 * Moves an SQL Server schema forward through a series of numbered upgrade steps, one static method
 * per step, each adding or changing columns and keys on business tables. Each step appends a
 * message to the shared UpdateAutomaticUI.logHistory list, calls updateLog, and then sends a T-SQL
 * batch to AtualizaBancoBLL.runCommandDB. Most batches check INFORMATION_SCHEMA.COLUMNS or an
 * AtualizaBancoBLL key test before acting, so repeating such a step skips the work already done.
 * Inside upVersion597 the statements depend on one another and must keep their order, because the
 * child tables copy the Ide values that are filled into Operacao first.
 */
using BLL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        /// <summary>
        /// Makes a GUID column Ide the primary key of Operacao in place of Codigo, adds Status, and
        /// gives Movimento and ClasseImpostoOperacao an Operacao__Ide column filled from Operacao.
        /// The order is: add Ide, fill it, swap the primary key, then copy it into the child
        /// tables. The fill has to come before the key because until then every row holds the same
        /// default, and a primary key on Ide would be rejected for duplicates.
        /// </summary>
        public static void upVersion597()
        {
            string cmd = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Ide na tabela Operacao");
            UpdateAutomaticUI.updateLog();

            // The DEFAULT is what lets a NOT NULL column be added to a table that already has
            // rows. SQL Server writes the default into every existing row, while adding a NOT NULL
            // column without one fails on a non-empty table.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Operacao' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            ALTER TABLE Operacao ADD Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            // The UPDATE is wrapped in EXEC because SQL Server compiles a whole batch before it
            // runs. A direct reference to Ide would then fail to compile on a database without the
            // column, even though the IF guard would have skipped it. Ide is derived from Codigo:
            // for Codigo 42 the hashed string is 'operacao42', and the 16-byte MD5 result fills
            // the 16-byte uniqueidentifier exactly, so the same Codigo gives the same Ide on every
            // database. The WHERE limits the update to rows still holding the placeholder, so a
            // rerun leaves filled rows as they are.
            cmd = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Operacao' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            EXEC ('UPDATE Operacao SET Ide = CAST(HASHBYTES(''MD5'', ''operacao'' + CAST(Codigo AS varchar(50))) AS UNIQUEIDENTIFIER)
                                   WHERE Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Setando primary key Ide para a tabela Operacao");
            // A table can hold only one primary key, so the key on Codigo has to be dropped before
            // Ide can take its place. The HasPrimaryKey test skips the drop on databases where
            // that key is already gone.
            if (AtualizaBancoBLL.HasPrimaryKey("Operacao", "Codigo"))
                AtualizaBancoBLL.dropPrimaryKey("Operacao", "Codigo");

            // This guard keeps a rerun from trying to add a second primary key once the swap is
            // done. NONCLUSTERED builds the key as a separate index, so the table's rows are not
            // ordered by the GUID values.
            if (!AtualizaBancoBLL.HasPrimaryKey("Operacao", "Ide"))
            {
                cmd = @"ALTER TABLE Operacao ADD CONSTRAINT PK_Ide_Operacao PRIMARY KEY NONCLUSTERED (Ide)";
                AtualizaBancoBLL.runCommandDB(cmd);
            }

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Status na tabela Operacao");
            UpdateAutomaticUI.updateLog();

            // Existing Operacao rows all receive Status 0 through the default, so code that reads
            // Status sees a number on old rows.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Operacao' AND COLUMN_NAME = 'Status')
                        BEGIN
                            ALTER TABLE Operacao ADD Status INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);


            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Operacao__Ide na tabela Movimento");
            UpdateAutomaticUI.updateLog();

            // The column is added and filled in the same batch, so the UPDATE goes through EXEC
            // and is compiled only after the ALTER has run. The join copies each row's
            // Operacao.Ide by matching the old Operacao__Codigo, which is why this step must
            // follow the Ide fill above. Rows whose Operacao__Codigo matches no Operacao keep the
            // default. The fill sits inside IF NOT EXISTS, so it runs only in the batch that
            // creates the column and is not repeated on later runs.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'Operacao__Ide')
                        BEGIN 
                            ALTER TABLE Movimento ADD Operacao__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                            EXEC ('UPDATE Movimento SET Operacao__Ide = Operacao.Ide FROM Movimento JOIN Operacao ON Movimento.Operacao__Codigo = Operacao.Codigo 
							WHERE Movimento.Operacao__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Operacao__Ide na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();

            // This is the same add-and-backfill as for Movimento, joining
            // ClasseImpostoOperacao.Operacao__Codigo to Operacao.Codigo. It also depends on
            // Operacao.Ide having been filled earlier in this method, and it likewise fills only
            // in the batch that creates the column.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'Operacao__Ide')
                        BEGIN 
                            ALTER TABLE ClasseImpostoOperacao ADD Operacao__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                            EXEC ('UPDATE ClasseImpostoOperacao SET Operacao__Ide = Operacao.Ide FROM ClasseImpostoOperacao JOIN Operacao ON ClasseImpostoOperacao.Operacao__Codigo = Operacao.Codigo 
							WHERE ClasseImpostoOperacao.Operacao__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);
        }

        /// <summary>
        /// Adds the BIT column Inativo to OS_Situacao; every existing row gets 0 from the default.
        /// </summary>
        public static void upVersion596()
        {
            string cmd = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Inativo na tabela OS_Situacao");
            UpdateAutomaticUI.updateLog();

            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'OS_Situacao' AND COLUMN_NAME = 'Inativo')
                        BEGIN 
                            ALTER TABLE OS_Situacao ADD Inativo BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

        }

        /// <summary>
        /// Adds the Vendedor2 reference and commission columns to Movimento, Movimento_Produto,
        /// Funcionario, Produto, Financeiro_Conta and Produto_Comissao. Each addition is a separate
        /// guarded batch, so repeating the method adds only the columns still missing. The
        /// UNIQUEIDENTIFIER columns default to the cast placeholder, and the DECIMAL(18,2) columns
        /// default to 0 on existing rows.
        /// </summary>
        public static void upVersion595()
        {
            string cmd = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Vendedor2__Ide na tabela Movimento");
            UpdateAutomaticUI.updateLog();

            // The column is created only when INFORMATION_SCHEMA shows no column of that name on
            // Movimento; otherwise the batch does nothing.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' 
                            AND COLUMN_NAME = 'Vendedor2__Ide')
                        BEGIN
                            ALTER TABLE Movimento ADD Vendedor2__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT (CAST(0x0 AS UNIQUEIDENTIFIER));
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Vendedor2__Ide na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();

            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' 
                            AND COLUMN_NAME = 'Vendedor2__Ide')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Vendedor2__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT (CAST(0x0 AS UNIQUEIDENTIFIER));
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ComissaoVendedor2 na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();

            // DECIMAL(18,2) keeps two decimal places, so a value such as 5.125 is stored rounded
            // to 5.13.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' 
                            AND COLUMN_NAME = 'ComissaoVendedor2')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD ComissaoVendedor2 DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando a coluna de ComissaoVendaVendedor2 na tabela Funcionario");
            UpdateAutomaticUI.updateLog();

            // The Funcionario batches follow the same guard-then-ALTER pattern as the rest; the
            // ALTER needs no trailing semicolon because it is the last statement in the
            // BEGIN...END block.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Funcionario' 
                            AND COLUMN_NAME = 'ComissaoVendaVendedor2')
                        BEGIN
                            ALTER TABLE Funcionario ADD ComissaoVendaVendedor2 DECIMAL(18,2) NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando a coluna de ComissaoServicoVendedor2 na tabela Funcionario");
            UpdateAutomaticUI.updateLog();

            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Funcionario' 
                            AND COLUMN_NAME = 'ComissaoServicoVendedor2')
                        BEGIN
                            ALTER TABLE Funcionario ADD ComissaoServicoVendedor2 DECIMAL(18,2) NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando a coluna de Vendedor2Preferencial__Ide na tabela Funcionario");
            UpdateAutomaticUI.updateLog();

            // The new Funcionario reference column is NOT NULL, so existing employees start with
            // the placeholder from the default rather than with NULL.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Funcionario' 
                            AND COLUMN_NAME = 'Vendedor2Preferencial__Ide')
                        BEGIN
                            ALTER TABLE Funcionario ADD Vendedor2Preferencial__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT (CAST(0x0 AS UNIQUEIDENTIFIER));
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando a coluna de ComissaoPercVendedor2 na tabela Produto");
            UpdateAutomaticUI.updateLog();

            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Produto' 
                            AND COLUMN_NAME = 'ComissaoPercVendedor2')
                        BEGIN
                            ALTER TABLE Produto ADD ComissaoPercVendedor2 DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando a coluna de ComissaoValorVendedor2 na tabela Produto");
            UpdateAutomaticUI.updateLog();

            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Produto' 
                            AND COLUMN_NAME = 'ComissaoValorVendedor2')
                        BEGIN
                            ALTER TABLE Produto ADD ComissaoValorVendedor2 DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Vendedor2__Ide na tabela Financeiro_Conta");
            UpdateAutomaticUI.updateLog();

            // Financeiro_Conta gets the same Vendedor2__Ide column and placeholder default as
            // Movimento and Movimento_Produto above.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Conta' 
                            AND COLUMN_NAME = 'Vendedor2__Ide')
                        BEGIN
                            ALTER TABLE Financeiro_Conta ADD Vendedor2__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT (CAST(0x0 AS UNIQUEIDENTIFIER));
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ComissaoPercVendedor2 na tabela Produto_Comissao");
            UpdateAutomaticUI.updateLog();

            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto_Comissao' 
                            AND COLUMN_NAME = 'ComissaoPercVendedor2')
                        BEGIN
                            ALTER TABLE Produto_Comissao ADD ComissaoPercVendedor2 DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ComissaoValorVendedor2 na tabela Produto_Comissao");
            UpdateAutomaticUI.updateLog();

            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto_Comissao' 
                            AND COLUMN_NAME = 'ComissaoValorVendedor2')
                        BEGIN
                            ALTER TABLE Produto_Comissao ADD ComissaoValorVendedor2 DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);
        }

        /// <summary>
        /// Adds the BIT flag ExigeSenha to Produto; existing products get 0 through the default.
        /// </summary>
        public static void upVersion594()
        {
            string cmd = string.Empty;

            UpdateAutomaticUI.logHistory.Add("           > Adicionando o campo de ExigeSenha na tabela Produto");
            UpdateAutomaticUI.updateLog();

            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'ExigeSenha')
                          BEGIN 
                            ALTER TABLE Produto ADD ExigeSenha BIT NOT NULL DEFAULT(0);
                          END";
            AtualizaBancoBLL.runCommandDB(cmd);

        }

        /// <summary>
        /// Adds the VARCHAR(3) column ExTipi to Produto, which caps its stored value at three
        /// characters.
        /// </summary>
        public static void upVersion593()
        {
            string cmd = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ExTipi na tabela Produto");
            UpdateAutomaticUI.updateLog();

            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'ExTipi')
                        BEGIN 
                            ALTER TABLE Produto ADD ExTipi VARCHAR(3) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);
        }

        /// <summary>
        /// Adds the UNIQUEIDENTIFIER column ClienteComissionadoPadrao__Ide to Cli_For; existing
        /// rows get the placeholder through the default.
        /// </summary>
        public static void upVersion592()
        {
            string cmd = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ClienteComissionadoPadrao__Ide na tabela Cli_For");
            UpdateAutomaticUI.updateLog();

            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'ClienteComissionadoPadrao__Ide')
                        BEGIN 
                            ALTER TABLE Cli_For ADD ClienteComissionadoPadrao__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT(CAST(0x0 AS UNIQUEIDENTIFIER));
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);
        }

        /// <summary>
        /// Adds the BIT flag SaveWeb to Setor with 0 for existing rows; steps 586, 589 and 590 add
        /// the same column to other tables.
        /// </summary>
        public static void upVersion591()
        {
            string cmd = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Setor");
            UpdateAutomaticUI.updateLog();

            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Setor' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN 
                            ALTER TABLE Setor ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);
        }

        /// <summary>
        /// Adds SaveWeb to Movimento_Mesa with the same definition as in the other SaveWeb steps.
        /// </summary>
        public static void upVersion590()
        {
            string cmd = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Movimento_Mesa");
            UpdateAutomaticUI.updateLog();

            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Mesa' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN 
                            ALTER TABLE Movimento_Mesa ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);
        }

        /// <summary>
        /// Adds SaveWeb to Classificacao_Mercadologica with the same definition as in the other
        /// SaveWeb steps.
        /// </summary>
        public static void upVersion589()
        {
            string cmd = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Classificacao_Mercadologica");
            UpdateAutomaticUI.updateLog();

            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Classificacao_Mercadologica' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN 
                            ALTER TABLE Classificacao_Mercadologica ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);
        }

        /// <summary>
        /// Adds CreditoPresumidoCodigoBenef, CreditoPresumidoPerc and CodigoBenefRbc to both
        /// ClasseImpostoOperacao and Movimento_Produto, and adds CreditoPresumidoValor only to
        /// Movimento_Produto. Each column has its own guarded batch, so a rerun creates only the
        /// ones still missing.
        /// </summary>
        public static void upVersion588()
        {
            string cmd = string.Empty;

            UpdateAutomaticUI.logHistory.Add("           > Adicionando o campo de CreditoPresumidoCodigoBenef na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();

            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'CreditoPresumidoCodigoBenef')
                          BEGIN 
                            ALTER TABLE ClasseImpostoOperacao ADD CreditoPresumidoCodigoBenef VARCHAR(10) NOT NULL DEFAULT('');
                          END";
            AtualizaBancoBLL.runCommandDB(cmd);


            UpdateAutomaticUI.logHistory.Add("           > Adicionando o campo de CreditoPresumidoPerc na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();

            // CreditoPresumidoPerc uses DECIMAL(18,4), so a value such as 12.3456 keeps four
            // decimals. CreditoPresumidoValor below keeps only two.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'CreditoPresumidoPerc')
                          BEGIN 
                            ALTER TABLE ClasseImpostoOperacao ADD CreditoPresumidoPerc DECIMAL(18,4) NOT NULL DEFAULT(0);
                          END";
            AtualizaBancoBLL.runCommandDB(cmd);


            UpdateAutomaticUI.logHistory.Add("           > Adicionando o campo de CodigoBenefRbc na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();

            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'CodigoBenefRbc')
                          BEGIN 
                            ALTER TABLE ClasseImpostoOperacao ADD CodigoBenefRbc VARCHAR(10) NOT NULL DEFAULT('');
                          END";
            AtualizaBancoBLL.runCommandDB(cmd);


            UpdateAutomaticUI.logHistory.Add("           > Adicionando o campo de CreditoPresumidoCodigoBenef na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();

            // The three columns shared with ClasseImpostoOperacao are declared here with the same
            // types and defaults.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'CreditoPresumidoCodigoBenef')
                          BEGIN 
                            ALTER TABLE Movimento_Produto ADD CreditoPresumidoCodigoBenef VARCHAR(10) NOT NULL DEFAULT('');
                          END";
            AtualizaBancoBLL.runCommandDB(cmd);


            UpdateAutomaticUI.logHistory.Add("           > Adicionando o campo de CreditoPresumidoPerc na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();

            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'CreditoPresumidoPerc')
                          BEGIN 
                            ALTER TABLE Movimento_Produto ADD CreditoPresumidoPerc DECIMAL(18,4) NOT NULL DEFAULT(0);
                          END";
            AtualizaBancoBLL.runCommandDB(cmd);


            UpdateAutomaticUI.logHistory.Add("           > Adicionando o campo de CreditoPresumidoValor na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();

            // CreditoPresumidoValor exists only on Movimento_Produto; ClasseImpostoOperacao
            // receives no such column in this step.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'CreditoPresumidoValor')
                          BEGIN 
                            ALTER TABLE Movimento_Produto ADD CreditoPresumidoValor DECIMAL(18,2) NOT NULL DEFAULT(0);
                          END";
            AtualizaBancoBLL.runCommandDB(cmd);


            UpdateAutomaticUI.logHistory.Add("           > Adicionando o campo de CodigoBenefRbc na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();

            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'CodigoBenefRbc')
                          BEGIN 
                            ALTER TABLE Movimento_Produto ADD CodigoBenefRbc VARCHAR(10) NOT NULL DEFAULT('');
                          END";
            AtualizaBancoBLL.runCommandDB(cmd);

        }

        /// <summary>
        /// Changes the type of Movimento_NFe.Exportada to INT NOT NULL.
        /// </summary>
        public static void upVersion587()
        {
            string cmd = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Alterando o campo de Exportada na tabela Movimento_NFe");
            UpdateAutomaticUI.updateLog();

            // dropConstraint takes the column name first and the table second, the reverse of the
            // table-then-column order used by HasPrimaryKey. It runs before the ALTER because SQL
            // Server refuses ALTER COLUMN while a dependent constraint, such as a default, is
            // bound to the column.
            BLL.AtualizaBancoBLL.dropConstraint("Exportada", "Movimento_NFe");

            // The guard checks only that the column exists, not its current type, so a rerun
            // issues the same ALTER again. ALTER COLUMN to INT NOT NULL fails if any row holds
            // NULL or a value that cannot convert to INT.
            cmd = @"IF EXISTS(SELECT *    
                            FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Movimento_NFe' AND COLUMN_NAME = 'Exportada')
                        BEGIN
                            ALTER TABLE Movimento_NFe ALTER COLUMN Exportada INT NOT NULL;
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);
        }

        /// <summary>
        /// Adds SaveWeb to CentroCusto with the same BIT NOT NULL DEFAULT(0) definition as the
        /// other SaveWeb steps.
        /// </summary>
        public static void upVersion586()
        {
            string cmd = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela CentroCusto");
            UpdateAutomaticUI.updateLog();

            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'CentroCusto' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN 
                            ALTER TABLE CentroCusto ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);
        }

        /// <summary>
        /// Adds the UNIQUEIDENTIFIER column LayoutTicketPosDroid__Ide to Operacao; existing rows
        /// get the cast placeholder through the default.
        /// </summary>
        public static void upVersion585()
        {
            string cmd = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de LayoutTicketPosDroid__Ide na tabela Operacao");
            UpdateAutomaticUI.updateLog();

            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Operacao' AND COLUMN_NAME = 'LayoutTicketPosDroid__Ide')
                        BEGIN
                            ALTER TABLE Operacao ADD LayoutTicketPosDroid__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT (CAST(0x0 AS UNIQUEIDENTIFIER));
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);
        }
    }
}
