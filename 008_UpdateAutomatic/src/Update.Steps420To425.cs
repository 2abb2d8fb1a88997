/*
 * Schema steps for database versions 420 through 425, each a static method of the partial Update
 * class. For every change a method appends a progress line to UpdateAutomaticUI.logHistory,
 * refreshes it with updateLog, then hands one T-SQL batch to BLL.AtualizaBancoBLL.runCommandDB.
 * Every batch first checks INFORMATION_SCHEMA.COLUMNS: new tables and columns are created only
 * when absent, and resized columns are altered only when present. Because of these checks, a step
 * that stopped partway can be run again without failing on what it already did. The methods share
 * no state besides the log; each reuses one local string for its statements, which run in the
 * order written.
 */
using Newtonsoft.Json;
using System;
using System.CodeDom;
using System.Data.SqlClient;
using System.Security.Policy;
using System.ServiceProcess;
using System.Windows;
using UpdateAutomatic;

namespace UpdateAutomatic
{
    public partial class Update
    {
        #region Lançamentos de Melhorias.

        /// <summary>
        /// Creates the EnderecoPessoa table and adds three Ide columns and TransportadoraCep to
        /// Movimento. It then resizes the address columns of Cli_For, adds two columns to
        /// Cli_For_Contato, renames one of its columns and resizes four. Each change is its own
        /// batch with its own guard, so a rerun skips the additions already made and repeats only
        /// the resizes.
        /// </summary>
        public static void upVersion425()
        {
            // Reassigned before each call, so the empty start value is never sent to the database.
            string sql = String.Empty;

            // Every change follows the same order: the line is appended to logHistory, updateLog
            // is called, and only then is the batch built and run. As a result, the last logged
            // line names the change in progress if its batch throws.
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela de EnderecoPessoa");
            UpdateAutomaticUI.updateLog();
            // The table counts as present when INFORMATION_SCHEMA.COLUMNS lists any column under
            // its name. Id is an IDENTITY column that carries the unique clustered index, while
            // the Ide primary key is nonclustered, so rows are stored in Id order rather than by
            // Ide. Every column is NOT NULL with no default, so an insert must supply all of them
            // except Id.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS " +
                            "WHERE TABLE_NAME = 'EnderecoPessoa')" +
                        "BEGIN" +
                           " CREATE TABLE EnderecoPessoa (" +
                                "Ide UNIQUEIDENTIFIER NOT NULL," +
                                "Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED," +
                                "Pessoa__Ide UNIQUEIDENTIFIER NOT NULL," +
                                "Descricao VARCHAR(50) NOT NULL," +
                                "Logradouro VARCHAR(255) NOT NULL," +
                                "Numero VARCHAR(60) NOT NULL," +
                                "Complemento VARCHAR(60) NOT NULL," +
                                "Bairro VARCHAR(60) NOT NULL," +
                                "PontoReferencia VARCHAR(60) NOT NULL," +
                                "Cidade VARCHAR(60) NOT NULL," +
                                "Uf VARCHAR(2) NOT NULL," +
                                "Cep VARCHAR(10) NOT NULL," +
                                "Pais__Ide UNIQUEIDENTIFIER NOT NULL," +
                                "Inativo BIT NOT NULL," +
                                "DataAlteracao DATETIME NOT NULL," +
                                "Status INT NOT NULL," +
                                "CONSTRAINT [PK_Ide_EnderecoPessoa] PRIMARY KEY NONCLUSTERED ([Ide] ASC)" +
                                    "WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])" +
                                    "ON [PRIMARY]" +
                        "END";

            // When the table already exists, the IF makes this batch do nothing.
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // The three Ide columns and TransportadoraCep are added to Movimento one at a time,
            // each behind its own existence check, so a rerun adds only those still missing.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo EntregaEndereco__Ide na tabela de Movimento");
            UpdateAutomaticUI.updateLog();
            // A NOT NULL column added to a table that already has rows needs a default, which SQL
            // Server writes into those rows. EntregaEndereco__Ide, PessoaContatoRecebedor__Ide and
            // CobrancaEndereco__Ide all use this same CAST default.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                            "WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'EntregaEndereco__Ide')" +
                        "BEGIN" +
                            " ALTER TABLE Movimento ADD EntregaEndereco__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo PessoaContatoRecebedor__Ide na tabela de Movimento");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                            "WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'PessoaContatoRecebedor__Ide')" +
                        "BEGIN" +
                            " ALTER TABLE Movimento ADD PessoaContatoRecebedor__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo CobrancaEndereco__Ide na tabela de Movimento");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                            "WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'CobrancaEndereco__Ide')" +
                        "BEGIN" +
                            " ALTER TABLE Movimento ADD CobrancaEndereco__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo TransportadoraCep na tabela de Movimento");
            UpdateAutomaticUI.updateLog();
            // TransportadoraCep gets an empty-string default and the same VARCHAR(10) size as the
            // Cep column of EnderecoPessoa.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                            "WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'TransportadoraCep')" +
                        "BEGIN" +
                            " ALTER TABLE Movimento ADD TransportadoraCep VARCHAR(10) NOT NULL DEFAULT('');" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Ajustando tamanho do campo Endereco na tabela de Cli_For");
            UpdateAutomaticUI.updateLog();
            // The guard only checks that the column exists, so this ALTER COLUMN runs on every run
            // of the step. It sets the length and NOT NULL together, and SQL Server rejects it if
            // any row holds NULL or a value longer than the new size.
            sql = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE " +
                            "TABLE_NAME = 'Cli_For'" +
                            "AND COLUMN_NAME = 'Endereco')" +
                        "BEGIN" +
                            " ALTER TABLE Cli_For ALTER COLUMN Endereco VARCHAR(255) NOT NULL;" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Ajustando tamanho do campo Numero na tabela de Cli_For");
            UpdateAutomaticUI.updateLog();
            // Numero here, and Complemento, Bairro and Cidade after it, are set to VARCHAR(60),
            // the sizes of their EnderecoPessoa counterparts, just as Endereco matches Logradouro
            // at 255.
            sql = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE " +
                            "TABLE_NAME = 'Cli_For'" +
                            "AND COLUMN_NAME = 'Numero')" +
                        "BEGIN" +
                            " ALTER TABLE Cli_For ALTER COLUMN Numero VARCHAR(60) NOT NULL;" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Ajustando tamanho do campo Complemento na tabela de Cli_For");
            UpdateAutomaticUI.updateLog();
            sql = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE " +
                            "TABLE_NAME = 'Cli_For'" +
                            "AND COLUMN_NAME = 'Complemento')" +
                        "BEGIN" +
                            " ALTER TABLE Cli_For ALTER COLUMN Complemento VARCHAR(60) NOT NULL;" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Ajustando tamanho do campo Bairro na tabela de Cli_For");
            UpdateAutomaticUI.updateLog();
            sql = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE " +
                            "TABLE_NAME = 'Cli_For'" +
                            "AND COLUMN_NAME = 'Bairro')" +
                        "BEGIN" +
                            " ALTER TABLE Cli_For ALTER COLUMN Bairro VARCHAR(60) NOT NULL;" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Ajustando tamanho do campo Cidade na tabela de Cli_For");
            UpdateAutomaticUI.updateLog();
            sql = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE " +
                            "TABLE_NAME = 'Cli_For'" +
                            "AND COLUMN_NAME = 'Cidade')" +
                        "BEGIN" +
                            " ALTER TABLE Cli_For ALTER COLUMN Cidade VARCHAR(60) NOT NULL;" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo TipoFisicaOuJuridica na tabela de Cli_For_Contato");
            UpdateAutomaticUI.updateLog();
            // Existing contacts all receive 0 in TipoFisicaOuJuridica through the column default.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE " +
                            "TABLE_NAME = 'Cli_For_Contato'" +
                            "AND COLUMN_NAME = 'TipoFisicaOuJuridica')" +
                        "BEGIN" +
                            " ALTER TABLE Cli_For_Contato ADD TipoFisicaOuJuridica INT NOT NULL DEFAULT 0;" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Cnpj na tabela de Cli_For_Contato");
            UpdateAutomaticUI.updateLog();
            // Cnpj is added at VARCHAR(30), the same size the renamed InscricaoEstadual column is
            // given below.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE " +
                            "TABLE_NAME = 'Cli_For_Contato'" +
                            "AND COLUMN_NAME = 'Cnpj')" +
                        "BEGIN" +
                            " ALTER TABLE Cli_For_Contato ADD Cnpj VARCHAR(30) NOT NULL DEFAULT '';" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // This log line is the only one written for the rename and the four Cli_For_Contato
            // resizes that follow; those statements run without lines of their own.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Conta na tabela Funcionario");
            UpdateAutomaticUI.updateLog();

            // Runs before the resize below, which looks for InscricaoEstadual. If no column of
            // that name exists yet, the IF EXISTS guard makes the resize do nothing instead of
            // failing.
            BLL.AtualizaBancoBLL.renameColumn("Cli_For_Contato", "Documento", "InscricaoEstadual");

            // Sets InscricaoEstadual to VARCHAR(30) NOT NULL, which fails on rows holding NULL or
            // a longer value.
            sql = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE " +
                            "TABLE_NAME = 'Cli_For_Contato'" +
                            "AND COLUMN_NAME = 'InscricaoEstadual')" +
                        "BEGIN" +
                            " ALTER TABLE Cli_For_Contato ALTER COLUMN InscricaoEstadual VARCHAR(30) NOT NULL;" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // Telefone, Email and Nome follow the same pattern: each is altered only when present
            // and set to a fixed size and NOT NULL on every run.
            sql = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE " +
                            "TABLE_NAME = 'Cli_For_Contato'" +
                            "AND COLUMN_NAME = 'Telefone')" +
                        "BEGIN" +
                            " ALTER TABLE Cli_For_Contato ALTER COLUMN Telefone VARCHAR(30) NOT NULL;" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            sql = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE " +
                            "TABLE_NAME = 'Cli_For_Contato'" +
                            "AND COLUMN_NAME = 'Email')" +
                        "BEGIN" +
                            " ALTER TABLE Cli_For_Contato ALTER COLUMN Email VARCHAR(60) NOT NULL;" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // upVersion422 makes this same Nome resize, and running it again with the same
            // definition leaves the column as it is.
            sql = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE " +
                            "TABLE_NAME = 'Cli_For_Contato'" +
                            "AND COLUMN_NAME = 'Nome')" +
                        "BEGIN" +
                            " ALTER TABLE Cli_For_Contato ALTER COLUMN Nome VARCHAR(60) NOT NULL;" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);
        }

        /// <summary>
        /// Adds nineteen columns to Funcionario, one guarded ALTER TABLE ADD per column, each
        /// logged before it runs. Every column is NOT NULL with a default, so existing rows get an
        /// empty string, zero or a fixed date, and a second run adds nothing.
        /// </summary>
        public static void upVersion424()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Sexo na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            //Cria o campo de Sexo
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'Sexo')" +
                            "BEGIN" +
                                " ALTER TABLE Funcionario ADD Sexo INT NOT NULL DEFAULT (0);" +
                            "END";

            // Sexo is an INT defaulting to 0, so every existing row reads 0 until it is changed.
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de PIS na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'Pis')" +
                        "BEGIN" +
                            " ALTER TABLE Funcionario ADD Pis VARCHAR(20) NOT NULL DEFAULT ('');" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de TituloEleitor na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'TituloEleitor')" +
                            "BEGIN" +
                                " ALTER TABLE Funcionario ADD TituloEleitor VARCHAR(20) NOT NULL DEFAULT ('');" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Cnh na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'Cnh')" +
                            "BEGIN" +
                                " ALTER TABLE Funcionario ADD Cnh VARCHAR(20) NOT NULL DEFAULT ('');" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de CnhCategoria na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'CnhCategoria')" +
                            "BEGIN" +
                                " ALTER TABLE Funcionario ADD CnhCategoria VARCHAR(5) NOT NULL DEFAULT ('');" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de CnhValidade na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            // CnhValidade is DATETIME with a fixed literal default instead of NULL, so existing
            // rows get that literal value; Nascimento in upVersion421 uses the same default.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'CnhValidade')" +
                            "BEGIN" +
                                " ALTER TABLE Funcionario ADD CnhValidade DATETIME NOT NULL DEFAULT ('1900-01-01 00:00:00');" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Ctps na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'Ctps')" +
                            "BEGIN" +
                                " ALTER TABLE Funcionario ADD Ctps VARCHAR(10) NOT NULL DEFAULT ('');" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de CtpsSerie na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'CtpsSerie')" +
                            "BEGIN" +
                                " ALTER TABLE Funcionario ADD CtpsSerie VARCHAR(10) NOT NULL DEFAULT ('');" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);


            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de CtpsUf na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'CtpsUf')" +
                            "BEGIN" +
                                " ALTER TABLE Funcionario ADD CtpsUf VARCHAR(2) NOT NULL DEFAULT ('');" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Email na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'Email')" +
                            "BEGIN" +
                                " ALTER TABLE Funcionario ADD Email VARCHAR(100) NOT NULL DEFAULT ('');" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de FormaPagamentoSalario na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            // FormaPagamentoSalario and TipoContaSalario are INT with default 0, while
            // BancoSalario, AgenciaSalario and ContaSalario are VARCHAR with an empty-string
            // default.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'FormaPagamentoSalario')" +
                            "BEGIN" +
                                " ALTER TABLE Funcionario ADD FormaPagamentoSalario INT NOT NULL DEFAULT (0);" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de BancoSalario na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'BancoSalario')" +
                            "BEGIN" +
                                " ALTER TABLE Funcionario ADD BancoSalario VARCHAR(50) NOT NULL DEFAULT ('');" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de TipoContaSalario na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'TipoContaSalario')" +
                            "BEGIN" +
                                " ALTER TABLE Funcionario ADD TipoContaSalario INT NOT NULL DEFAULT (0);" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de AgenciaSalario na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'AgenciaSalario')" +
                            "BEGIN" +
                                " ALTER TABLE Funcionario ADD AgenciaSalario VARCHAR(5) NOT NULL DEFAULT ('');" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de ContaSalario na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'ContaSalario')" +
                            "BEGIN" +
                                " ALTER TABLE Funcionario ADD ContaSalario VARCHAR(10) NOT NULL DEFAULT ('');" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de CartaoPonto na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'CartaoPonto')" +
                            "BEGIN" +
                                " ALTER TABLE Funcionario ADD CartaoPonto VARCHAR(10) NOT NULL DEFAULT ('');" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de HoraMes na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            // HoraMes, HoraSemana and HoraDia are DECIMAL(18,2), keeping two places after the
            // point, so 7.5 is stored as 7.50; existing rows start at 0.
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'HoraMes')" +
                            "BEGIN" +
                                " ALTER TABLE Funcionario ADD HoraMes DECIMAL(18,2) NOT NULL DEFAULT(0);" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de HoraSemana na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'HoraSemana')" +
                            "BEGIN" +
                                " ALTER TABLE Funcionario ADD HoraSemana DECIMAL(18,2) NOT NULL DEFAULT(0);" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de HoraDia na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'HoraDia')" +
                            "BEGIN" +
                                " ALTER TABLE Funcionario ADD HoraDia DECIMAL(18,2) NOT NULL DEFAULT(0);" +
                            "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);
        }

        /// <summary>
        /// Adds one column, NfseTokenTerceiro, to Filial, with an empty-string default for existing
        /// rows; a rerun finds it and skips the ALTER.
        /// </summary>
        public static void upVersion423()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo NfseTokenTerceiro na tabela Filial");
            UpdateAutomaticUI.updateLog();
            //Cria o campo de NfseTokenTerceiro
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'NfseTokenTerceiro')" +
                        "BEGIN" +
                            " ALTER TABLE Filial ADD NfseTokenTerceiro VARCHAR(50) NOT NULL DEFAULT ('');" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);
        }

        /// <summary>
        /// Adds the NaoConsiderarDre bit to PlanoConta1 with default 0, so every existing row reads
        /// as false. It then resizes Cli_For_Contato.Nome to VARCHAR(60), and that second statement
        /// writes no log line of its own.
        /// </summary>
        public static void upVersion422()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo 'NaoConsiderarDre na tabela PlanoConta1'");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'PlanoConta1' AND COLUMN_NAME = 'NaoConsiderarDre')" +
                        "BEGIN" +
                            " ALTER TABLE PlanoConta1 ADD NaoConsiderarDre BIT NOT NULL DEFAULT (0);" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // This is the same statement as the last one in upVersion425; if the column is absent,
            // IF EXISTS makes it do nothing.
            sql = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE " +
                            "TABLE_NAME = 'Cli_For_Contato'" +
                            "AND COLUMN_NAME = 'Nome')" +
                        "BEGIN" +
                            " ALTER TABLE Cli_For_Contato ALTER COLUMN Nome VARCHAR(60) NOT NULL;" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);
        }

        /// <summary>
        /// Adds Nascimento to Funcionario as DATETIME NOT NULL with a fixed literal default, the
        /// same default upVersion424 gives CnhValidade.
        /// </summary>
        public static void upVersion421()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Nascimento na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'Nascimento')" +
                        "BEGIN" +
                            " ALTER TABLE Funcionario ADD Nascimento DATETIME NOT NULL DEFAULT ('1900-01-01 00:00:00');" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);
        }

        /// <summary>
        /// Adds Descricao as VARCHAR(50) to Operacao. Existing rows get an empty string, and a
        /// second run finds the column and skips the ALTER.
        /// </summary>
        public static void upVersion420()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Descricao na tabela Operacao");
            UpdateAutomaticUI.updateLog();
            sql = "IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  " +
                               "WHERE TABLE_NAME = 'Operacao' AND COLUMN_NAME = 'Descricao')" +
                        "BEGIN" +
                            " ALTER TABLE Operacao ADD Descricao VARCHAR(50) NOT NULL DEFAULT ('');" +
                        "END";

            BLL.AtualizaBancoBLL.runCommandDB(sql);
        }
        #endregion
    }
}
