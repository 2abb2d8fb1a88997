/*
 * Schema-migration steps numbered 541 to 554 for a SQL Server database, each a public static
 * method on the partial Update class. The steps add or alter columns, seed reference rows or
 * create an index. Most steps follow one pattern: add a progress message to
 * UpdateAutomaticUI.logHistory, call updateLog, build a T-SQL batch in the local sql string, and
 * pass it to AtualizaBancoBLL.runCommandDB. Each batch checks INFORMATION_SCHEMA.COLUMNS or the
 * target rows before changing anything, so a step run again on a database that already holds its
 * change leaves that database as it is. The methods share no fields; within a method, later
 * batches rely only on columns that earlier batches of the same method add.
 */
using BLL;
using Entity;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel.Design;
using System.Data.SqlClient;
using System.Diagnostics.Eventing.Reader;
using System.Diagnostics.Tracing;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Dynamic;
using System.IO.Ports;
using System.Linq.Expressions;
using System.Management;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters;
using System.Security;
using System.ServiceProcess;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Text;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using TIMER = System.Timers.Timer;
using Util.Extensions;
using System.Windows.Media.Media3D;
using DevExpress.Xpf.Core;
using static System.Runtime.CompilerServices.RuntimeHelpers;
using ColorConverter = System.Windows.Media.ColorConverter;
using Color = System.Windows.Media.Color;
using Font = System.Drawing.Font;

namespace UpdateAutomatic
{
    public partial class Update
    {
        #region versao 37.35.531

        /// <summary>
        /// Adds the columns for single-phase fuel taxation to Produto, Movimento_Produto and
        /// ClasseImpostoOperacao, and seeds four CST rows of the monofasico type. Each change is a
        /// separate runCommandDB call with its own existence guard. If a run stops partway, running
        /// it again skips what is already there and finishes the rest.
        /// </summary>
        public static void upVersion554()
        {
            string sql = string.Empty;
            // The enum value is turned into an int once and then interpolated into the CST batch
            // below. The batch's existence checks and its inserts therefore use the same Tipo
            // number, so the check and the insert cannot drift apart.
            int tipoCstMonofasico = Entity.Cst.TIPO_CST.MONOFASICO.toInt();

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de PercentualBiodiesel na tabela Produto");
            UpdateAutomaticUI.updateLog();
            // Adding a NOT NULL column with a DEFAULT makes SQL Server fill every existing Produto
            // row with 0. DECIMAL(18,4) keeps four decimal places, so a value of 12.34567 is
            // stored as 12.3457.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'PercentualBiodiesel')
                        BEGIN
                            ALTER TABLE Produto ADD PercentualBiodiesel DECIMAL(18,4) NOT NULL DEFAULT (0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de OrigemCombustivel na tabela Produto");
            UpdateAutomaticUI.updateLog();
            // VARCHAR(MAX) NOT NULL with DEFAULT ('') gives existing rows an empty string rather
            // than NULL, so code that reads this column never meets a NULL on old data.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'OrigemCombustivel')
                        BEGIN
                            ALTER TABLE Produto ADD OrigemCombustivel VARCHAR(MAX) NOT NULL DEFAULT ('');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Inserindo os registros de CST monofasicos na tabela Cst");
            UpdateAutomaticUI.updateLog();
            // Inserts CST codes 02, 15, 53 and 61 for the monofasico type. Each code is inserted
            // only when no row with that Codigo and that Tipo exists. The Ide is an MD5 hash of a
            // fixed text such as 'cst02'. MD5 yields 16 bytes, which is exactly the size of a
            // uniqueidentifier, so the cast succeeds and every database gets the same Ide for the
            // same code. A duplicate check that matched on Codigo alone would skip these rows
            // whenever a CST of another type already used the same code.
            sql = $@"IF NOT EXISTS(SELECT * FROM Cst WHERE Codigo = '02' AND Tipo = {tipoCstMonofasico})
                        BEGIN
                            INSERT INTO Cst (Ide, Codigo, Descricao, Tipo, DataAlteracao, Status, ClasseImposto__Ide, CstMov) VALUES 
                                (CAST(HASHBYTES('MD5', 'cst02') AS UNIQUEIDENTIFIER), '02', 'Tributação monofásica própria sobre combustíveis', {tipoCstMonofasico}, '1900-1-1', 0, CAST(0x0 AS UNIQUEIDENTIFIER), '')
                        END

                        IF NOT EXISTS(SELECT * FROM Cst WHERE Codigo = '15' AND Tipo = {tipoCstMonofasico})
                        BEGIN
                            INSERT INTO Cst (Ide, Codigo, Descricao, Tipo, DataAlteracao, Status, ClasseImposto__Ide, CstMov) VALUES 
                                (CAST(HASHBYTES('MD5', 'cst15') AS UNIQUEIDENTIFIER), '15', 'Tributação monofásica própria e com responsabilidade pela retenção sobre combustíveis', {tipoCstMonofasico}, '1900-1-1', 0, CAST(0x0 AS UNIQUEIDENTIFIER), '')
                        END

                        IF NOT EXISTS (SELECT * FROM Cst WHERE Codigo = '53' AND Tipo = {tipoCstMonofasico})
                        BEGIN
                            INSERT INTO Cst (Ide, Codigo, Descricao, Tipo, DataAlteracao, Status, ClasseImposto__Ide, CstMov) VALUES 
                                (CAST(HASHBYTES('MD5', 'cst53') AS UNIQUEIDENTIFIER), '53', 'Tributação monofásica sobre combustíveis com recolhimento diferido;', {tipoCstMonofasico}, '1900-1-1', 0, CAST(0x0 AS UNIQUEIDENTIFIER), '')
                        END

                        IF NOT EXISTS (SELECT * FROM Cst WHERE Codigo = '61' AND Tipo = {tipoCstMonofasico})
                        BEGIN
                            INSERT INTO Cst (Ide, Codigo, Descricao, Tipo, DataAlteracao, Status, ClasseImposto__Ide, CstMov) VALUES 
                                (CAST(HASHBYTES('MD5', 'cst61') AS UNIQUEIDENTIFIER), '61', 'Tributação monofásica sobre combustíveis cobrada anteriormente', {tipoCstMonofasico}, '1900-1-1', 0, CAST(0x0 AS UNIQUEIDENTIFIER), '')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de AdRemIcmsMonofasico na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // First of five DECIMAL(18,4) columns added to Movimento_Produto with default 0:
            // AdRemIcmsMonofasico, PercentualDestinoAdRemIcmsMonofasicoRetencao,
            // AdRemIcmsMonofasicoReducao, PercentualDiferimentoMonofasico and
            // AdRemIcmsMonofasicoRetido. Each column has its own guard and its own call, so one
            // that already exists does not stop the others from being added.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'AdRemIcmsMonofasico')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD AdRemIcmsMonofasico DECIMAL(18,4) NOT NULL DEFAULT (0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de PercentualDestinoAdRemIcmsMonofasicoRetencao na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'PercentualDestinoAdRemIcmsMonofasicoRetencao')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD PercentualDestinoAdRemIcmsMonofasicoRetencao DECIMAL(18,4) NOT NULL DEFAULT (0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de AdRemIcmsMonofasicoReducao na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'AdRemIcmsMonofasicoReducao')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD AdRemIcmsMonofasicoReducao DECIMAL(18,4) NOT NULL DEFAULT (0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de PercentualDiferimentoMonofasico na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'PercentualDiferimentoMonofasico')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD PercentualDiferimentoMonofasico DECIMAL(18,4) NOT NULL DEFAULT (0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de AdRemIcmsMonofasicoRetido na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'AdRemIcmsMonofasicoRetido')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD AdRemIcmsMonofasicoRetido DECIMAL(18,4) NOT NULL DEFAULT (0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de AdRemIcmsMonofasico na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            // ClasseImpostoOperacao receives the same five column names, types and defaults as
            // Movimento_Produto above. Any change to one of these definitions should be made in
            // both tables so that the two sets stay alike.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'AdRemIcmsMonofasico')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD AdRemIcmsMonofasico DECIMAL(18,4) NOT NULL DEFAULT (0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de PercentualDestinoAdRemIcmsMonofasicoRetencao na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'PercentualDestinoAdRemIcmsMonofasicoRetencao')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD PercentualDestinoAdRemIcmsMonofasicoRetencao DECIMAL(18,4) NOT NULL DEFAULT (0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de AdRemIcmsMonofasicoReducao na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'AdRemIcmsMonofasicoReducao')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD AdRemIcmsMonofasicoReducao DECIMAL(18,4) NOT NULL DEFAULT (0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de PercentualDiferimentoMonofasico na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'PercentualDiferimentoMonofasico')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD PercentualDiferimentoMonofasico DECIMAL(18,4) NOT NULL DEFAULT (0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de AdRemIcmsMonofasicoRetido na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'AdRemIcmsMonofasicoRetido')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD AdRemIcmsMonofasicoRetido DECIMAL(18,4) NOT NULL DEFAULT (0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }

        #endregion

        #region versão 37.35.530

        /// <summary>
        /// Changes the type of AreaEntrega.Bairro in place. The guard is IF EXISTS, so the step
        /// does nothing on a database where the column was never created.
        /// </summary>
        public static void upVersion553()
        {
            string sql = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Alterando o campo de Bairro na tabela AreaEntrega");
            UpdateAutomaticUI.updateLog();
            // SQL Server rejects this ALTER COLUMN if any row holds NULL in Bairro or a value
            // longer than 60 characters. When that happens the batch fails and the column keeps
            // its old definition.
            sql = @"IF EXISTS(SELECT *    
                            FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'AreaEntrega' AND COLUMN_NAME = 'Bairro')
                        BEGIN
                            ALTER TABLE AreaEntrega ALTER COLUMN Bairro VARCHAR(60) NOT NULL;
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }

        /// <summary>
        /// Adds a DataAlteracao timestamp to Movimento_Produto.
        /// </summary>
        public static void upVersion552()
        {
            string sql = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de DataAlteracao na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // Existing rows receive 1900-01-01 00:00:00 through the default, so every row has a
            // date once the column exists.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'DataAlteracao')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD DataAlteracao DateTime NOT NULL DEFAULT ('1900-01-01 00:00:00');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }
        /// <summary>
        /// Adds CodigoCatraca to Mesa as VARCHAR(30). Existing rows get an empty string rather than
        /// NULL.
        /// </summary>
        public static void upVersion551()
        {
            string sql = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de CodigoCatraca na tabela de Mesa");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Mesa'
                            AND COLUMN_NAME = 'CodigoCatraca')
                        BEGIN
                            ALTER TABLE Mesa ADD 
                                CodigoCatraca VARCHAR(30) NOT NULL DEFAULT ('')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }

        #endregion

        #region versão 37.35.529

        /// <summary>
        /// Changes Cfop.Nome to VARCHAR(300) NOT NULL, and does so only when that column exists.
        /// </summary>
        public static void upVersion550()
        {
            string sql = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Alterando o campo de Nome na tabela Cfop");
            UpdateAutomaticUI.updateLog();
            // The change fails if any existing Nome is NULL, because of the NOT NULL clause. It
            // also fails if any existing value is longer than 300 characters.
            sql = @"IF EXISTS(SELECT *    
                            FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Cfop' AND COLUMN_NAME = 'Nome')
                        BEGIN
                            ALTER TABLE Cfop ALTER COLUMN Nome VARCHAR(300) NOT NULL;
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }
        /// <summary>
        /// Adds a SaveWeb BIT flag, default 0, to six tables: Cfop, Movimento, Movimento_Produto,
        /// Produto_Comissao, ProdutoPromocao and Carga_Tributaria. Between those calls it also adds
        /// TabelaPreco__Ide to Movimento. Each column is checked and added on its own, so the order
        /// of the calls does not matter.
        /// </summary>
        public static void upVersion549()
        {
            string sql = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Cfop");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Cfop' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Cfop ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Movimento ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Produto_Comissao");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto_Comissao' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Produto_Comissao ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela ProdutoPromocao");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ProdutoPromocao' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE ProdutoPromocao ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de TabelaPreco__Ide na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // Existing Movimento rows receive the GUID literal given in the DEFAULT, so the new
            // column is filled even for rows written before this step.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'TabelaPreco__Ide')
                        BEGIN
                            ALTER TABLE Movimento ADD TabelaPreco__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Carga_Tributaria");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Carga_Tributaria' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Carga_Tributaria ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }
        /// <summary>
        /// Adds Adicional__Ide to Adicional, fills it from Produto, and then sets Produto__Ide on
        /// rows whose Produto__Codigo is empty. These are three calls in this order. The UPDATE
        /// refers to the new column, and SQL Server compiles a whole batch before running it. In
        /// the same batch as the ALTER TABLE, the UPDATE would not compile, because the column
        /// would not exist yet.
        /// </summary>
        public static void upVersion548()
        {
            string sql = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Adicional__Ide na tabela Adicional");
            UpdateAutomaticUI.updateLog();
            // The new column starts at the value cast in the DEFAULT for every existing row. The
            // next batch then overwrites that value wherever a matching product is found.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Adicional'
                            AND COLUMN_NAME = 'Adicional__Ide')
                        BEGIN
                            ALTER TABLE Adicional ADD Adicional__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Ajustando os dados do campo Adicional__Ide na tabela Adicional");
            UpdateAutomaticUI.updateLog();
            // Copies Produto.Ide into Adicional__Ide wherever Adicional__Codigo equals
            // Produto.Codigo, skipping products whose Status is -1. Rows with no match keep the
            // default. If several products share one Codigo, SQL Server's UPDATE ... FROM takes
            // the Ide from one of them without a defined choice.
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Adicional' 
		                    AND COLUMN_NAME = 'Adicional__Ide')
                        BEGIN
                            UPDATE Adicional SET Adicional__Ide = Produto.Ide FROM Adicional JOIN Produto ON Adicional.Adicional__Codigo = Produto.Codigo AND Produto.Status != -1;
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Ajustando os dados do campo Produto__Ide na tabela Adicional");
            UpdateAutomaticUI.updateLog();
            // The guard checks Adicional__Ide as written. The update only touches rows whose
            // Produto__Codigo is the empty string.
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Adicional' 
		                    AND COLUMN_NAME = 'Adicional__Ide')
                        BEGIN
                            UPDATE Adicional SET Produto__Ide = CAST(0x0 AS UNIQUEIDENTIFIER) WHERE Produto__Codigo = '';
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }

        #endregion

        #region versão 37.35.528

        /// <summary>
        /// Adds ContaBancaria__Ide to AdministradoraCartao. Existing rows get the GUID literal from
        /// the DEFAULT.
        /// </summary>
        public static void upVersion547()
		{
			string sql = string.Empty;
			UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ContaBancaria__Ide na tabela AdministradoraCartao");
			UpdateAutomaticUI.updateLog();
			sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'AdministradoraCartao' AND COLUMN_NAME = 'ContaBancaria__Ide')
                        BEGIN
                            ALTER TABLE AdministradoraCartao ADD ContaBancaria__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                        END";
			AtualizaBancoBLL.runCommandDB(sql);
		}
		/// <summary>
		/// Adds an Inativo BIT to Filial with default 0, so every existing Filial row starts with
		/// the value 0.
		/// </summary>
		public static void upVersion546()
		{
			string sql = string.Empty;
			UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Inativo na tabela de Filial");
			UpdateAutomaticUI.updateLog();
			sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'Inativo')
                        BEGIN
                            ALTER TABLE Filial ADD 
                                Inativo BIT NOT NULL DEFAULT(0)
                        END";
			AtualizaBancoBLL.runCommandDB(sql);
		}
		/// <summary>
		/// Adds QtdeMin INT to Adicional with default 0, which existing rows receive when the
		/// column is added.
		/// </summary>
		public static void upVersion545()
		{
			string sql = string.Empty;
			UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de QtdeMin na tabela de Adicional");
			UpdateAutomaticUI.updateLog();
			sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Adicional'
                            AND COLUMN_NAME = 'QtdeMin')
                        BEGIN
                            ALTER TABLE Adicional ADD 
                                QtdeMin INT NOT NULL DEFAULT(0)
                        END";
			AtualizaBancoBLL.runCommandDB(sql);
		}

		/// <summary>
		/// Adds two INT columns to Movimento: IndicadorConsumidorFinal and IndicadorPresenca. Each
		/// is guarded and added in its own call.
		/// </summary>
		public static void upVersion544()
		{
			string sql = string.Empty;
			UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de IndicadorConsumidorFinal na tabela de Movimento");
			UpdateAutomaticUI.updateLog();
			// The default is -1, not 0, so existing Movimento rows get -1 in both new columns.
			// Code that reads these columns sees -1 on rows written before this step.
			sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento'
                            AND COLUMN_NAME = 'IndicadorConsumidorFinal')
                        BEGIN
                            ALTER TABLE Movimento ADD 
                                IndicadorConsumidorFinal INT NOT NULL DEFAULT(-1)
                        END";
			AtualizaBancoBLL.runCommandDB(sql);

			UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de IndicadorPresenca na tabela de Movimento");
			UpdateAutomaticUI.updateLog();
			sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento'
                            AND COLUMN_NAME = 'IndicadorPresenca')
                        BEGIN
                            ALTER TABLE Movimento ADD 
                                IndicadorPresenca INT NOT NULL DEFAULT(-1)
                        END";
			AtualizaBancoBLL.runCommandDB(sql);
		}

		#endregion

		#region versão 37.35.527

		/// <summary>
		/// Adds cashback settings: Cashback and ValidadeMesesCashback on Operacao, and
		/// NaoGeraCashback on Produto. It then seeds one account row in PlanoConta1 with Codigo
		/// 10008.
		/// </summary>
		public static void upVersion543()
		{
			string sql = string.Empty;
			UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Cashback na tabela Operacao");
			UpdateAutomaticUI.updateLog();
			// DECIMAL(18,5) keeps five decimal places, one more than the fuel-tax columns, so
			// 2.123456 is stored as 2.12346.
			sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Operacao' AND COLUMN_NAME = 'Cashback')
                        BEGIN
                            ALTER TABLE Operacao ADD Cashback DECIMAL(18,5) NOT NULL DEFAULT(0);
                        END";
			AtualizaBancoBLL.runCommandDB(sql);

			UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ValidadeMesesCashback na tabela Operacao");
			UpdateAutomaticUI.updateLog();
			sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Operacao' AND COLUMN_NAME = 'ValidadeMesesCashback')
                        BEGIN
                            ALTER TABLE Operacao ADD ValidadeMesesCashback INT NOT NULL DEFAULT(0);
                        END";
			AtualizaBancoBLL.runCommandDB(sql);

			UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de NaoGeraCashback na tabela Produto");
			UpdateAutomaticUI.updateLog();
			sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'NaoGeraCashback')
                        BEGIN
                            ALTER TABLE Produto ADD NaoGeraCashback BIT NOT NULL DEFAULT(0);
                        END";
			AtualizaBancoBLL.runCommandDB(sql);

			UpdateAutomaticUI.logHistory.Add("          > Criando plano de conta 1 padrao 10008 para Cashback");
			UpdateAutomaticUI.updateLog();
			// The outer check has only TABLE_NAME in its WHERE clause, so it is true whenever the
			// PlanoConta1 table has any columns. The inner check inserts Codigo 10008 only once.
			// The row is filed under PlanoConta2__Codigo 2 with Fixo 1, Inativo 0, and
			// DataAlteracao set to the server's current time through getdate().
			sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'PlanoConta1')
                            BEGIN
                                IF NOT EXISTS(SELECT * FROM PlanoConta1 WHERE Codigo = 10008)
                                BEGIN
                                    INSERT INTO PlanoConta1 (Codigo, PlanoConta2__Codigo, Nome, Fixo, Inativo, DataAlteracao, Status, Cor, NaoConsiderarDre) 
                                    VALUES                  (10008, 2, 'Cashback', 1, 0, getdate(), 0, '#FF478847', 0)
                                END
                            END";
			AtualizaBancoBLL.runCommandDB(sql);
		}

		#endregion

		#region versão 37.35.526

		/// <summary>
		/// Creates a nonclustered index on Movimento_OS.Campo1. The table and column names are
		/// passed to AtualizaBancoBLL.createIndexNonclustered rather than to a SQL string built
		/// here.
		/// </summary>
		public static void upVersion542()
		{
			string sql = string.Empty;
			UpdateAutomaticUI.logHistory.Add("          > Adicionando Index no Campo1 da tabela Movimento_OS");
			// The call follows the logHistory.Add directly, with no updateLog call in between.
			AtualizaBancoBLL.createIndexNonclustered("Movimento_OS", "Campo1");
		}
		/// <summary>
		/// Adds CalculaDifal to NCM.
		/// </summary>
		public static void upVersion541()
		{
			string sql = string.Empty;
			UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CalculaDifal na tabela NCM");
			UpdateAutomaticUI.updateLog();
			// Unlike the SaveWeb and Inativo flags, this BIT defaults to 1, so every existing NCM
			// row starts with CalculaDifal set to 1 once the column is added.
			sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'NCM' AND COLUMN_NAME = 'CalculaDifal')
                        BEGIN
                            ALTER TABLE NCM ADD CalculaDifal BIT NOT NULL DEFAULT(1);
                        END";
			AtualizaBancoBLL.runCommandDB(sql);
		}

		#endregion
	}
}
