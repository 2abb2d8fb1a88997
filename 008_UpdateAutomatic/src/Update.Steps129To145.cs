/*
 * Applies numbered database schema upgrades, one static method per step, all in the same partial
 * Update class. Each step writes a progress message to UpdateAutomaticUI.logHistory and calls
 * updateLog. It then builds a T-SQL batch as a concatenated string and hands it to
 * AtualizaBancoBLL.runCommandDB, then writes a completion message and passes
 * UpdateAutomaticUI.stepVersion to Version_UABLL.upLastVersion. Every query string begins with an
 * IF EXISTS or IF NOT EXISTS test against INFORMATION_SCHEMA, so running a step again skips
 * statements whose effect is already present. The version recorded comes from the shared
 * stepVersion field, not from the number in the method name, so stepVersion must hold the intended
 * version when a step is called.
 */
using BLL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        /// <summary>
        /// upVersion145 creates the Veiculo table when INFORMATION_SCHEMA.TABLES does not list it.
        /// Only Id is filled by the database. Ide, Codigo, Tipo, Placa, Placa_UF, RNTC,
        /// Combustivel, Data_Alteracao and Status are NOT NULL with no default, so every insert
        /// must supply them. Marca, Modelo, both year columns and the five DECIMAL measures may be
        /// left null. DECIMAL(10,2) allows eight digits before the point, so the largest Peso_Bruto
        /// is 99999999.99.
        /// </summary>
        public static void upVersion145()
        {
            // Every statement below overwrites query before runCommandDB receives it, so the empty
            // initial value is never sent to the database.
            string query = string.Empty;

            // The log entry is added before the statement runs. If runCommandDB throws, the last
            // entry in logHistory therefore names the statement that was being executed.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando tabela de Veículos");
            UpdateAutomaticUI.updateLog();
            // The pieces are joined with no separator, so each one carries leading spaces to keep
            // tokens such as WHERE and TABLE_NAME apart; removing that whitespace fuses keywords
            // and breaks the batch. Id gets IDENTITY(1,1) with a unique clustered index, so the
            // first row gets 1 and the next 2, and rows are stored in Id order. The primary key on
            // the GUID Ide is declared NONCLUSTERED, which leaves room for that single clustered
            // index.
            query = "IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES " +
                    "               WHERE TABLE_NAME = 'Veiculo')" +
                    "           BEGIN" +
                    "           CREATE TABLE Veiculo(" +
                    "               Ide UNIQUEIDENTIFIER NOT NULL," +
                    "               Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED," +
                    "               Codigo INT NOT NULL," +
                    "               Tipo INT NOT NULL," +
                    "               Marca VARCHAR(30)," +
                    "               Modelo VARCHAR(50)," +
                    "               Ano_Modelo VARCHAR(4), " +
                    "               Ano_Fabricacao VARCHAR(4), " +
                    "               Placa VARCHAR(8) NOT NULL," +
                    "               Placa_UF VARCHAR(2) NOT NULL," +
                    "               RNTC VARCHAR(20) NOT NULL," +
                    "               Combustivel INT NOT NULL," +
                    "               Peso_Bruto DECIMAL(10,2)," +
                    "               Peso_Liquido DECIMAL(10,2)," +
                    "               Largura DECIMAL(10,2)," +
                    "               Altura DECIMAL(10,2)," +
                    "               Comprimento DECIMAL(10,2)," +
                    "               Data_Alteracao DATETIME NOT NULL," +
                    "               Status INT NOT NULL," +
                    "           CONSTRAINT [PK_Ide_Veiculo] PRIMARY KEY NONCLUSTERED" +
                    "           (" +
                    "               [Ide] ASC" +
                    "           )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]" +
                    "           ) ON [PRIMARY]" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            // The completion message and upLastVersion come after all of the step's statements. If
            // any runCommandDB call throws, neither line is reached, so stepVersion is not passed
            // on for a step that stopped partway.
            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// upVersion144 drops Produtos_Precos and then Tabela_Preco. Each DROP runs only when
        /// INFORMATION_SCHEMA.TABLES lists that table, so a table that is already gone is skipped
        /// instead of raising an error.
        /// </summary>
        public static void upVersion144()
        {
            string query = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Removendo tabela Produtos_Precos");
            UpdateAutomaticUI.updateLog();
            // SQL Server refuses to drop a table that a foreign key still references. Should
            // Produtos_Precos hold such a key to Tabela_Preco, dropping it first is what lets the
            // second DROP succeed, so keep this order.
            query = "IF EXISTS(" +
                    "           SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE " +
                    "           TABLE_NAME = 'Produtos_Precos')" +
                    "           BEGIN" +
                    "           DROP TABLE Produtos_Precos" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Removendo tabela Tabela_Preco");
            UpdateAutomaticUI.updateLog();
            // DROP TABLE removes the rows together with the table, and this step copies them
            // nowhere beforehand.
            query = "IF EXISTS(" +
                    "           SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE " +
                    "           TABLE_NAME = 'Tabela_Preco')" +
                    "           BEGIN" +
                    "           DROP TABLE Tabela_Preco" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// upVersion143 adds three columns, each under its own column check, so a partly applied
        /// run resumes cleanly. For example, if Status already exists but Efetivado does not, only
        /// the two Fuel_Abastecimento ALTERs take effect.
        /// </summary>
        public static void upVersion143()
        {
            string query = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando coluna Status na tabela Canal Abastecimento");
            UpdateAutomaticUI.updateLog();
            // Adding a NOT NULL column to a table that already has rows requires a DEFAULT, and
            // SQL Server fills every existing row with it. Without DEFAULT(0) this ALTER fails on
            // a populated Canal_Abastecimento; with it, each current row gets Status 0.
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Canal_Abastecimento'" +
                    "               AND COLUMN_NAME = 'Status')" +
                    "           BEGIN" +
                    "               ALTER TABLE Canal_Abastecimento ADD Status INT NOT NULL DEFAULT(0)" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando coluna Efetivado na tabela Fuel Abastecimento");
            UpdateAutomaticUI.updateLog();
            // The BIT default gives every existing Fuel_Abastecimento row Efetivado = 0. The
            // default stays on the column, so later inserts that omit Efetivado get 0 as well.
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Fuel_Abastecimento'" +
                    "               AND COLUMN_NAME = 'Efetivado')" +
                    "           BEGIN" +
                    "               ALTER TABLE Fuel_Abastecimento ADD Efetivado BIT NOT NULL DEFAULT(0)" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando coluna Canal__Ide na tabela Fuel Abastecimento");
            UpdateAutomaticUI.updateLog();
            // Existing rows receive the literal GUID from the DEFAULT clause. Inserts that leave
            // Canal__Ide out receive the same literal, since the default constraint remains on the
            // column.
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Fuel_Abastecimento'" +
                    "               AND COLUMN_NAME = 'Canal__Ide')" +
                    "           BEGIN" +
                    "               ALTER TABLE Fuel_Abastecimento ADD Canal__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// upVersion142 adds four columns to Movimento and one to Movimento_Produto, each guarded
        /// separately. Only two progress lines are written, one before each table's group, so a
        /// failure in the Movimento group is logged under the first message.
        /// </summary>
        public static void upVersion142()
        {
            string query = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de NF-e na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // Existing Movimento rows get Nota_Entrada_Serie 0 through the default; without it the
            // NOT NULL add would fail on a table that has rows.
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Movimento'" +
                    "               AND COLUMN_NAME = 'Nota_Entrada_Serie')" +
                    "           BEGIN" +
                    "               ALTER TABLE Movimento ADD [Nota_Entrada_Serie] [int] NOT NULL DEFAULT(0)" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Movimento'" +
                    "               AND COLUMN_NAME = 'Nota_Entrada_Modelo')" +
                    "           BEGIN" +
                    "               ALTER TABLE Movimento ADD [Nota_Entrada_Modelo] [int] NOT NULL DEFAULT(0)" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            // DEFAULT'' with no parentheses is accepted as the same constant default as
            // DEFAULT(''). varchar(60) caps the stored value at 60 characters.
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Movimento'" +
                    "               AND COLUMN_NAME = 'Nota_Entrada_Chave_Acesso')" +
                    "           BEGIN" +
                    "               ALTER TABLE Movimento ADD [Nota_Entrada_Chave_Acesso] [varchar](60) NOT NULL DEFAULT''" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            // Pedido_Numero is checked by its own guard, so it is added even when the three
            // Nota_Entrada columns were already present.
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Movimento'" +
                    "               AND COLUMN_NAME = 'Pedido_Numero')" +
                    "           BEGIN" +
                    "               ALTER TABLE Movimento ADD [Pedido_Numero] [int] NOT NULL DEFAULT(0)" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de NF-e na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // CFOP_Original is added to Movimento_Produto, not Movimento; existing item rows get
            // 0.
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Movimento_Produto'" +
                    "               AND COLUMN_NAME = 'CFOP_Original')" +
                    "           BEGIN" +
                    "               ALTER TABLE Movimento_Produto ADD [CFOP_Original] [int] NOT NULL DEFAULT(0)" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// upVersion141 adds Total_Comissao to Movimento. DECIMAL(18,2) leaves sixteen digits
        /// before the point, so values up to 9999999999999999.99 fit, and existing rows get 0.00
        /// from the default.
        /// </summary>
        public static void upVersion141()
        {
            string query = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Total de comissões na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Movimento'" +
                    "               AND COLUMN_NAME = 'Total_Comissao')" +
                    "           BEGIN" +
                    "               ALTER TABLE Movimento ADD Total_Comissao DECIMAL(18,2) NOT NULL DEFAULT(0)" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// upVersion140 adds Data_Alteracao to both Canal_Abastecimento and
        /// Canal_Abastecimento_Bico, and adds Filial__Codigo to Canal_Abastecimento. Three
        /// independent guarded statements are written under two log lines.
        /// </summary>
        public static void upVersion140()
        {
            string query = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando coluna Data_Alteracao nas tabelas do Módulo Fuel");
            UpdateAutomaticUI.updateLog();
            // Existing rows receive the timestamp 1900-01-01 00:00:00, which is the base date of
            // SQL Server's DATETIME type. New inserts that omit the column get it too.
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Canal_Abastecimento'" +
                    "               AND COLUMN_NAME = 'Data_Alteracao')" +
                    "           BEGIN" +
                    "               ALTER TABLE Canal_Abastecimento ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            // The guard looks only for the column. If Canal_Abastecimento_Bico itself does not
            // exist, the NOT EXISTS test passes and the ALTER TABLE then fails, so this table must
            // already be present when the step runs.
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Canal_Abastecimento_Bico'" +
                    "               AND COLUMN_NAME = 'Data_Alteracao')" +
                    "           BEGIN" +
                    "               ALTER TABLE Canal_Abastecimento_Bico ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando coluna Filial__Codigo na tabela Canal_Abastecimento");
            UpdateAutomaticUI.updateLog();
            // Existing rows get Filial__Codigo 1 rather than 0, unlike most integer columns added
            // in these steps.
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Canal_Abastecimento'" +
                    "               AND COLUMN_NAME = 'Filial__Codigo')" +
                    "           BEGIN" +
                    "               ALTER TABLE Canal_Abastecimento ADD Filial__Codigo INT NOT NULL DEFAULT(1)" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// upVersion139 creates Fuel_Abastecimento and adds Abastecimento__Ide to Movimento. The
        /// new table has Data_Alteracao and Status but no Efetivado or Canal__Ide; upVersion143
        /// adds those two later under column guards, so they apply whether or not the table already
        /// holds them.
        /// </summary>
        public static void upVersion139()
        {
            string query = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando tabela de Histórico Abastecimentos do módulo Fuel");
            UpdateAutomaticUI.updateLog();
            // Volume and Valor use DECIMAL(18,3), which keeps three decimal places and fifteen
            // integer digits. A volume of 40.125, for example, is stored exactly. Unlike the other
            // CREATE TABLE batches, the WITH clause piece has no leading spaces; it still parses
            // because the preceding piece ends with a closing parenthesis.
            query = "IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES " +
                    "               WHERE TABLE_NAME = 'Fuel_Abastecimento')" +
                    "           BEGIN" +
                    "           CREATE TABLE Fuel_Abastecimento(" +
                    "               Ide UNIQUEIDENTIFIER NOT NULL," +
                    "               Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED," +
                    "               Data DATETIME NOT NULL," +
                    "               Filial__Codigo INT NOT NULL," +
                    "               Canal INT NOT NULL," +
                    "               Bico VARCHAR(2) NOT NULL," +
                    "               Volume DECIMAL(18,3) NOT NULL," +
                    "               Valor DECIMAL(18,3) NOT NULL," +
                    "               Data_Alteracao DATETIME NOT NULL," +
                    "               Status INT NOT NULL," +
                    "           CONSTRAINT [PK_Ide_Fuel_Abastecimento] PRIMARY KEY NONCLUSTERED" +
                    "           ([Ide] ASC)" +
                    "WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]) " +
                    "ON [PRIMARY]" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Abastecimento__Ide na tabela de Movimento");
            UpdateAutomaticUI.updateLog();
            // The column is NOT NULL with a literal GUID default. That lets the ALTER succeed on a
            // Movimento table that already has rows, and each existing row receives that value.
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Movimento '" +
                    "               AND COLUMN_NAME = 'Abastecimento__Ide') " +
                    "                   BEGIN" +
                    "                       ALTER TABLE Movimento ADD Abastecimento__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')" +
                    "                   END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// upVersion138 adds Caixa_Com to Produto_Fornecedores as DECIMAL(18,2) with default 1, so
        /// every existing supplier row reads 1.00 after the step.
        /// </summary>
        public static void upVersion138()
        {
            string query = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Caixas Com em Fornecedor do Produto");
            UpdateAutomaticUI.updateLog();
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Produto_Fornecedores'" +
                    "               AND COLUMN_NAME = 'Caixa_Com')" +
                    "           BEGIN" +
                    "               ALTER TABLE Produto_Fornecedores ADD Caixa_Com DECIMAL(18, 2) NOT NULL DEFAULT(1)" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// upVersion137 creates Entregador. Apart from the identity Id, every column is NOT NULL
        /// with no default, so inserts must supply Ide, Codigo, Nome, Apelido, Tipo_Veiculo,
        /// Data_Alteracao and Status. Apelido holds at most 10 characters and Nome at most 50.
        /// </summary>
        public static void upVersion137()
        {
            string query = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando tabela de Entregadores");
            UpdateAutomaticUI.updateLog();
            query = "IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES " +
                    "           WHERE TABLE_NAME = 'Entregador')" +
                    "           BEGIN" +
                    "           CREATE TABLE Entregador(" +
                    "               Ide UNIQUEIDENTIFIER NOT NULL," +
                    "               Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED," +
                    "               Codigo INT NOT NULL," +
                    "               Nome VARCHAR(50) NOT NULL," +
                    "               Apelido VARCHAR(10) NOT NULL," +
                    "               Tipo_Veiculo INT NOT NULL," +
                    "               Data_Alteracao DATETIME NOT NULL," +
                    "               Status INT NOT NULL," +
                    "           CONSTRAINT [PK_Ide_Entregador] PRIMARY KEY NONCLUSTERED" +
                    "           (" +
                    "               [Ide] ASC" +
                    "           )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]" +
                    "           ) ON [PRIMARY]" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// upVersion136 creates Area_Entrega with UF, Cidade, Bairro and a DECIMAL(18,2) Valor.
        /// Status defaults to 0, while Data_Alteracao has no default and must be supplied on
        /// insert.
        /// </summary>
        public static void upVersion136()
        {
            string query = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando tabela de Áreas de Entrega");
            UpdateAutomaticUI.updateLog();
            // The guard reads INFORMATION_SCHEMA.COLUMNS instead of TABLES. Because any existing
            // table lists at least one column there, the test amounts to neither Area_Entrega nor
            // AreaEntrega existing. When only AreaEntrega exists, this step creates nothing.
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS " +
                    "               WHERE TABLE_NAME = 'Area_Entrega') AND NOT EXISTS " +
                    "               (SELECT * FROM INFORMATION_SCHEMA.COLUMNS " +
                    "               WHERE TABLE_NAME = 'AreaEntrega')" +
                    "           BEGIN" +
                    "              CREATE TABLE Area_Entrega(" +
                    "                   Ide UNIQUEIDENTIFIER NOT NULL," +
                    "                   Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED," +
                    "                   UF VARCHAR(2) NOT NULL," +
                    "                   Cidade VARCHAR(50) NOT NULL," +
                    "                   Bairro VARCHAR(50) NOT NULL," +
                    "                   Valor DECIMAL(18,2) NOT NULL," +
                    "                   Status INT NOT NULL DEFAULT(0)," +
                    "                   Data_Alteracao DATETIME NOT NULL," +
                    "                   CONSTRAINT Pk_Ide_Area_Entrega PRIMARY KEY NONCLUSTERED (Ide))" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// upVersion135 adds six Filial columns, each with its own guard and a default: Bot_Ativo
        /// 1, Bot_Periodo 0, Bot_Comportamento 0, and empty text for Email_CC, Contador_Email3 and
        /// Contador_Email4. A single progress line covers all six.
        /// </summary>
        public static void upVersion135()
        {
            string query = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campos para o Bot na Filial");
            UpdateAutomaticUI.updateLog();
            // Bot_Ativo defaults to 1, so every existing Filial row starts with the flag set once
            // this runs.
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Filial'" +
                    "               AND COLUMN_NAME = 'Bot_Ativo')" +
                    "           BEGIN" +
                    "               ALTER TABLE Filial ADD Bot_Ativo BIT NOT NULL DEFAULT(1)" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Filial'" +
                    "               AND COLUMN_NAME = 'Bot_Periodo')" +
                    "           BEGIN" +
                    "               ALTER TABLE Filial ADD Bot_Periodo INT NOT NULL DEFAULT(0)" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Filial'" +
                    "               AND COLUMN_NAME = 'Bot_Comportamento')" +
                    "           BEGIN" +
                    "               ALTER TABLE Filial ADD Bot_Comportamento INT NOT NULL DEFAULT(0)" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            // The semicolon inside BEGIN...END only terminates the ALTER statement and does not
            // affect the IF test. VARCHAR(50) limits each address field to 50 characters.
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Filial'" +
                    "               AND COLUMN_NAME = 'Email_CC')" +
                    "           BEGIN" +
                    "               ALTER TABLE Filial ADD Email_CC VARCHAR(50) NOT NULL DEFAULT(''); " +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Filial'" +
                    "               AND COLUMN_NAME = 'Contador_Email3')" +
                    "           BEGIN" +
                    "               ALTER TABLE Filial ADD Contador_Email3 VARCHAR(50) NOT NULL DEFAULT(''); " +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Filial'" +
                    "               AND COLUMN_NAME = 'Contador_Email4')" +
                    "           BEGIN" +
                    "               ALTER TABLE Filial ADD Contador_Email4 VARCHAR(50) NOT NULL DEFAULT(''); " +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// upVersion134 creates Fuel_Abastecimento_Online with only Ide, Id, Bico, Volume and
        /// Valor. Unlike Fuel_Abastecimento, it has no Data, Filial__Codigo, Canal, Data_Alteracao
        /// or Status columns.
        /// </summary>
        public static void upVersion134()
        {
            string query = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando tabela de Abastecimentos Ocorrendo do módulo Fuel");
            UpdateAutomaticUI.updateLog();
            // Bico is VARCHAR(2), and Volume and Valor are DECIMAL(18,3). These widths match the
            // same columns in Fuel_Abastecimento, so values copied between the two tables fit
            // without conversion loss.
            query = "IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES " +
                    "               WHERE TABLE_NAME = 'Fuel_Abastecimento_Online')" +
                    "           BEGIN" +
                    "           CREATE TABLE Fuel_Abastecimento_Online(" +
                    "               Ide UNIQUEIDENTIFIER NOT NULL," +
                    "               Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED," +
                    "               Bico VARCHAR(2) NOT NULL," +
                    "               Volume DECIMAL(18,3) NOT NULL," +
                    "               Valor DECIMAL(18,3) NOT NULL," +
                    "           CONSTRAINT [PK_Ide_Fuel_Abastecimento_Online] PRIMARY KEY NONCLUSTERED" +
                    "           (" +
                    "               [Ide] ASC" +
                    "           )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]" +
                    "           ) ON [PRIMARY]" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// upVersion133 adds four columns across three tables under one progress line. Each ALTER
        /// has its own guard, so any subset already present is skipped.
        /// </summary>
        public static void upVersion133()
        {
            string query = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Pedidos na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Movimento'" +
                    "               AND COLUMN_NAME = 'Pedido_Filial')" +
                    "           BEGIN" +
                    "               ALTER TABLE Movimento ADD Pedido_Filial INT NOT NULL DEFAULT(0)" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            // Pedido_Previsao is NOT NULL DATETIME. Existing Movimento rows get 1900-01-01
            // 00:00:00 from the default.
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Movimento'" +
                    "               AND COLUMN_NAME = 'Pedido_Previsao')" +
                    "           BEGIN" +
                    "               ALTER TABLE Movimento ADD Pedido_Previsao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            // Pedido_Filial is added to both Movimento and Movimento_Produto. The guards check
            // each table separately, so one can receive it while the other already has it.
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Movimento_Produto'" +
                    "               AND COLUMN_NAME = 'Pedido_Filial')" +
                    "           BEGIN" +
                    "               ALTER TABLE Movimento_Produto ADD Pedido_Filial INT NOT NULL DEFAULT(0)" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            // Imprime_Agrupado is added to Operacao as a BIT defaulting to 0.
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Operacao'" +
                    "               AND COLUMN_NAME = 'Imprime_Agrupado')" +
                    "           BEGIN" +
                    "               ALTER TABLE Operacao ADD Imprime_Agrupado BIT NOT NULL DEFAULT(0)" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// upVersion132 gives ContaBancariaCarteira an identity Id column with a unique clustered
        /// index. To make room for it, the step first calls a helper named for dropping a clustered
        /// key.
        /// </summary>
        public static void upVersion132()
        {
            string query = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Id na tabela Conta Corrente Carteira");
            UpdateAutomaticUI.updateLog();
            // A table can hold only one clustered index, and the ALTER below creates one. This
            // call therefore runs before the ALTER; while another clustered index remained, the
            // UNIQUE CLUSTERED constraint could not be added.
            AtualizaBancoBLL.verifyAndDropClusteredKey("ContaBancariaCarteira");
            // The guard skips the ALTER when an Id column exists in either ContaBancariaCarteira
            // or Conta_Corrente_Carteira. When an IDENTITY column is added to a table with rows,
            // SQL Server numbers the existing rows too, so three rows receive 1, 2 and 3.
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               (TABLE_NAME = 'ContaBancariaCarteira' OR TABLE_NAME = 'Conta_Corrente_Carteira')" +
                    "               AND COLUMN_NAME = 'Id')" +
                    "           BEGIN" +
                    "               ALTER TABLE ContaBancariaCarteira ADD [Id] [int] NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// upVersion131 adds NumeroPedido to Movimento_Mesa as NOT NULL INT, and existing rows get
        /// 0 from the default.
        /// </summary>
        public static void upVersion131()
        {
            string query = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando campo de pedido no Movimento Mesa");
            UpdateAutomaticUI.updateLog();
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Movimento_Mesa'" +
                    "               AND COLUMN_NAME = 'NumeroPedido') " +
                    "               BEGIN" +
                    "                   ALTER TABLE Movimento_Mesa ADD NumeroPedido INT NOT NULL DEFAULT(0)" +
                    "               END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// upVersion130 adds Adicional__Tipo to Movimento_Produto, then renames the column
        /// FabricadoIde to Relacionado__Ide. The two statements are guarded independently.
        /// </summary>
        public static void upVersion130()
        {
            string query = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando campo de Adicional Tipo na tabela Movimento Produto");
            UpdateAutomaticUI.updateLog();
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Movimento_Produto'" +
                    "               AND COLUMN_NAME = 'Adicional__Tipo') " +
                    "               BEGIN" +
                    "                   ALTER TABLE Movimento_Produto ADD Adicional__Tipo INT NOT NULL DEFAULT(0)" +
                    "               END";
            AtualizaBancoBLL.runCommandDB(query);

            // The guard tests only the old name. After the rename, FabricadoIde no longer appears,
            // so a rerun skips this batch. If Relacionado__Ide already existed alongside
            // FabricadoIde, sp_rename would raise an error, because the new name is not checked.
            query = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE " +
                    "               TABLE_NAME = 'Movimento_Produto' " +
                    "               AND COLUMN_NAME = 'FabricadoIde')" +
                    "           BEGIN" +
                    "               EXEC sp_rename 'Movimento_Produto.FabricadoIde', 'Relacionado__Ide';" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// upVersion129 adds PontoReferencia to Cli_For as VARCHAR(50) NOT NULL. The default lets
        /// the ALTER run on a populated table and fills every existing row.
        /// </summary>
        public static void upVersion129()
        {
            string query = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Ponto de referencia na tabela Cli For");
            UpdateAutomaticUI.updateLog();
            query = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE" +
                    "               TABLE_NAME = 'Cli_For'" +
                    "               AND COLUMN_NAME = 'PontoReferencia')" +
                    "           BEGIN" +
                    "               ALTER TABLE Cli_For ADD PontoReferencia VARCHAR(50) NOT NULL DEFAULT''" +
                    "           END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }
    }
}
