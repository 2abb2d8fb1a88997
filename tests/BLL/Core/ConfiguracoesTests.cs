/*
 * Each test logs in as superuser through the constructor, runs one settings job through the BLL
 * and reads its result back. The jobs cover session checks, connection profiles, the mail server,
 * work schedules, vehicles, custom reports, the branch's XML period, fuel settings, product search
 * settings and default price tables. The class sits in the ArqID.txt collection, so xUnit doesn't
 * run it in parallel with the other classes in that collection. This matters for the test that
 * writes the profiles file.
 */
using System;
using System.Linq;
using BLL;
using BLL.Configs;
using DevExpress.XtraReports.UI;
using Entity;
using Entity.Configs;
using Util.Exceptions;
using Util.Extensions;
using Xunit;
using static Entity.Keys;

namespace Tests.BLL.Core
{
    /// <summary>
    /// MibeVio's session check and its Configurações and Outros pages, through the BLL calls their
    /// windows make, on the SQL Server stand-in.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ConfiguracoesTests
    {
        public ConfiguracoesTests() => CoreLogin.entrar(superusuario: true);

        [Fact]
        public void the_session_principal_registers_passes_the_windows_check_until_it_is_disconnected()
        {
            // The current login is registered as a network session, which the BOTH check then
            // accepts. Once that session is removed, the same check throws.
            Usuarios_AtivosBLL.insertCurrent(TIPO.rede);
            Usuarios_AtivosBLL.valCurrentLogin(TIPO.BOTH);

            Usuarios_AtivosBLL.delCurrentFilialLogada(TIPO.rede);
            Assert.Throws<ExceptionFP>(() => Usuarios_AtivosBLL.valCurrentLogin(TIPO.BOTH));
        }

        /// <summary>
        /// The MibeVio windows the PDV and the Gourmet open (contingency, carnê, product import,
        /// management reports) check Keys.TIPO.PDV: they open on the PDV's session (REDE,
        /// Principal.validSerial) and on the Gourmet's (TabletPDV, principal.validSerial) of this
        /// machine, and refuse once the session is removed from another station.
        /// </summary>
        [Fact]
        public void the_pdvs_and_the_gourmets_sessions_pass_the_check_of_the_windows_they_open_until_disconnected()
        {
            // Each session kind is registered, accepted by the PDV check, then removed with delAll
            // and refused. The second kind therefore starts with no session of the first left
            // over.
            foreach (var sessao in new[] { TIPO.REDE, TIPO.TabletPDV })
            {
                Usuarios_AtivosBLL.insertCurrent(sessao);
                Usuarios_AtivosBLL.valCurrentLogin(TIPO.PDV);

                Usuarios_AtivosBLL.delAll(sessao);
                Assert.Throws<ExceptionFP>(() => Usuarios_AtivosBLL.valCurrentLogin(TIPO.PDV));
            }
        }

        [Fact]
        public void removing_a_connection_profile_removes_that_one_only()
        {
            try
            {
                // The tests load each assembly from a copy of its own: the profiles file goes beside BLL's.
                System.IO.File.Copy(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(Connection).Assembly.Location), "ArqID.txt"), ArqIDBLL.getDefaultFullPath(), true);
                // The current connection's server and credentials are reused for the two new
                // profiles, so only the name differs.
                var atual = ArqIDBLL.getConexaoAtual();
                foreach (var nome in new[] { "Loja", "Deposito" })
                    ArqIDBLL.criarNovaConexao(ArqIDBLL.listarConexoes(), ArqIDBLL.validarConexao(new ArqID { Nome = nome, DataSource = atual.DataSource, User = atual.User, Password = atual.Password, Timeout = 30 }));

                // Removing Deposito must leave Default, from the copied file, and Loja, in that
                // order.
                ArqIDBLL.removerConexao(ArqIDBLL.listarConexoes(), atual.DataSource, "Deposito");

                Assert.Equal(new[] { "Default", "Loja" }, ArqIDBLL.listarConexoes().Select(i => i.Nome));
            }
            finally
            {
                // The copied profiles file is deleted even when an assertion fails, so later tests
                // don't read it.
                System.IO.File.Delete(ArqIDBLL.getDefaultFullPath());
            }
        }

        [Fact]
        public void a_new_mail_server_is_saved_listed_and_deleted()
        {
            // A random name makes the search by name find this server alone.
            var obj = new Servidor_Email { Codigo = Servidor_EmailBLL.nextCodigo(), Configuracao = "LOJA", Nome = "SMTP " + Guid.NewGuid().ToString("N").Substring(0, 8), Servidor = "127.0.0.1", Porta = 2525, Email = "loja@example.com" };
            Servidor_EmailBLL.saveTransaction(obj);
            var listado = Servidor_EmailBLL.list(obj.Nome, "", 0, 50).Single();
            Assert.Equal("LOJA", listado.Configuracao);

            // The server is deleted by the code the list returned, and the same search must then
            // come back empty.
            Servidor_EmailBLL.del(listado.Codigo);
            Assert.Empty(Servidor_EmailBLL.list(obj.Nome, "", 0, 50));
        }

        [Fact]
        public void a_work_day_of_eight_to_six_with_an_hour_break_saves_nine_hours()
        {
            var tipo = new TipoJornadaTrabalho { Codigo = TipoJornadaTrabalhoBLL.getLastCodigo(), Descricao = "TIPO TESTE" };
            TipoJornadaTrabalhoBLL.save(tipo);
            // All times sit on Util.Tool's default date, so only their time of day counts.
            DateTime hora(int h) => global::Util.Tool.getDefaultDateTime().Date.AddHours(h);
            var obj = new JornadaTrabalho { Codigo = JornadaTrabalhoBLL.getLastCodigo(), Descricao = "COMERCIAL", objTipoJornadaTrabalho = TipoJornadaTrabalhoBLL.get(tipo.Codigo),
                TipoIntervalo = global::Entity.Enumerators.ConfiguracaoEnumerators.JornadaTrabalhoEnumerators.IntervaloTipo.Fixo.toInt(),
                EntradaSegunda = hora(8), IntervaloInicioSegunda = hora(12), IntervaloFimSegunda = hora(13), SaidaSegunda = hora(18) };
            // The total is worked out before saving: 8:00 to 18:00 is 10 hours, less the 12:00 to
            // 13:00 break of 1 hour, which gives the 9.00 asserted.
            obj.TotalHorasSegunda = JornadaTrabalhoBLL.calcTotais(obj, obj.IntervaloInicioSegunda.TimeOfDay, obj.EntradaSegunda.TimeOfDay, obj.SaidaSegunda.TimeOfDay, obj.IntervaloFimSegunda.TimeOfDay, (obj.IntervaloFimSegunda - obj.IntervaloInicioSegunda).toHora());
            JornadaTrabalhoBLL.saveComLogTransaction(obj);

            var lida = JornadaTrabalhoBLL.get(obj.Codigo);
            Assert.Equal(9.00m, lida.TotalHorasSegunda);
            // The break total is read back as 1.00 even though only the day total was set on the
            // object.
            Assert.Equal(1.00m, lida.TotalIntervaloSegunda);
        }

        /// <summary>A schedule saved with the type box left empty, opened from its list (callEdit: get by code).</summary>
        [Fact]
        public void a_work_schedule_without_a_type_opens_with_its_code_and_times()
        {
            DateTime hora(int h) => global::Util.Tool.getDefaultDateTime().Date.AddHours(h);
            // TipoJornadaTrabalhoBLL.get(0) takes the place of the empty type box, and no break
            // times are given.
            var obj = new JornadaTrabalho { Codigo = JornadaTrabalhoBLL.getLastCodigo(), Descricao = "SEM TIPO", objTipoJornadaTrabalho = TipoJornadaTrabalhoBLL.get(0), EntradaSegunda = hora(8), SaidaSegunda = hora(17) };
            JornadaTrabalhoBLL.saveComLogTransaction(obj);

            var lida = JornadaTrabalhoBLL.get(obj.Codigo);
            Assert.Equal((obj.Ide, obj.Codigo, hora(8), hora(17)), (lida.Ide, lida.Codigo, lida.EntradaSegunda, lida.SaidaSegunda));
        }

        [Fact]
        public void the_vehicles_page_lists_the_vehicles_not_deleted_and_finds_them_by_plate()
        {
            Veiculo veiculo(string placa)
            {
                var v = new Veiculo { Codigo = VeiculoBLL.nextCodigo(), Tipo = Veiculo.TIPO_VEICULO.CARRO.toInt(), Placa = placa, Marca = "FIAT", Modelo = "UNO" };
                VeiculoBLL.saveLog(v);
                return v;
            }
            // Plates are T, then a code from Livre.codigo for Veiculo.Placa, then a final A or B,
            // so both vehicles share the prefix searched for.
            string placa = "T" + Livre.codigo("Veiculo.Placa", 100000, 899999, "T");
            var ativo = veiculo(placa + "A");
            var apagado = veiculo(placa + "B");
            // After B is deleted, the vehicles are listed with no text and again by the shared
            // prefix. B is in neither list and A is in both.
            VeiculoBLL.del(apagado.Ide);

            var todos = VeiculoBLL.list("", true).Select(i => i.Ide).ToList();
            Assert.Contains(ativo.Ide, todos);
            Assert.DoesNotContain(apagado.Ide, todos);
            Assert.Equal(new[] { ativo.Ide }, VeiculoBLL.list(placa, true).Select(i => i.Ide));
        }

        [Fact]
        public void a_custom_report_with_a_required_parameter_is_saved_and_run_with_its_value()
        {
            // The @FILIAL#INT marker in the SQL is what listFilterByQuery turns into the one
            // filter this report asks for.
            var obj = new CustomReport { Nome = "REL " + Guid.NewGuid().ToString("N").Substring(0, 8), ComandoSql = "SELECT Nome FROM Filial WHERE Codigo = @FILIAL#INT", Report = new XtraReport().toByteArray() };
            CustomReportBLL.saveTransaction(obj);

            var salvo = CustomReportBLL.listAll().Single(i => i.Ide == obj.Ide);
            var filtros = CustomReportBLL.listFilterByQuery(salvo.ComandoSql);
            // While that filter has no value, the check throws. Once it is 1, the query runs and
            // returns its single Nome column.
            Assert.Throws<ExceptionFP>(() => CustomReportBLL.isValidFilter(filtros));
            filtros.Single().Value = 1;
            Assert.Equal(1, CustomReportBLL.listCustom(salvo.ComandoSql, filtros).Columns.Count);
            // A forbidden word is refused also where a bracket, not a space, stands beside it.
            Assert.Equal("O comando INTO não é permitido!", Assert.Throws<Exception>(() => CustomReportBLL.listCustom("SELECT Nome INTO[FilialCopia] FROM Filial", filtros)).Message);
        }

        [Fact]
        public void a_branch_sending_its_xml_at_the_start_of_each_month_is_saved_and_read_back_so()
        {
            var filial = new Tests.BLL.Com.ComercialLoja().Filial;
            // What the branch window stores for its period "Todo início de mês", pendings checked every 7 days.
            filial.Bot_Periodo = Filial.BOT_PERIODO.MANUAL.toInt();
            filial.BotVerificaPendencias = 7;
            // The branch is read back through get, so the stored period is checked rather than the
            // object in hand.
            FilialBLL.saveTransaction(filial, false);
            Assert.Equal(Filial.BOT_PERIODO.INICIO_MES.toInt(), FilialBLL.get(filial.Codigo).Bot_Periodo);
        }

        [Fact]
        public void the_fuel_settings_keep_a_valid_port_and_interval_of_the_branch()
        {
            // Port COM1 is refused with this message, and an interval of 1001 is refused too. Port
            // 4001 with 500 is saved and read back.
            Assert.Equal("Porta inválida", Assert.Throws<ExceptionFP>(() => Fuel_ConfigBLL.save(new Fuel_Config { Porta = "COM1", Intervalo_Atualizacao = 500 })).Message);
            Assert.Throws<ExceptionFP>(() => Fuel_ConfigBLL.save(new Fuel_Config { Porta = "4001", Intervalo_Atualizacao = 1001 }));

            Fuel_ConfigBLL.save(new Fuel_Config { Porta = "4001", Intervalo_Atualizacao = 500 });

            var lida = Fuel_ConfigBLL.get();
            Assert.Equal("4001", lida.Porta);
            Assert.Equal(500, lida.Intervalo_Atualizacao);
        }

        /// <summary>
        /// "Configurar" of the product search (ProdutoSearchUIConfig) for the sale's and the PDV's
        /// search windows: "Não buscar automaticamente", both stock filters and the fields [1, 2]
        /// saved, then cleared, are read back so by the window they were saved for
        /// (ProdutoSearchUI, Procura_ProdutosUI).
        /// </summary>
        [Theory]
        [InlineData(Produto_Search_Config.WINDOWS_PROD_SEARCH.SAIDA)]
        [InlineData(Produto_Search_Config.WINDOWS_PROD_SEARCH.PDV)]
        public void the_product_search_settings_are_read_back_by_the_window_they_were_saved_for(Produto_Search_Config.WINDOWS_PROD_SEARCH tela)
        {
            // Falls back to branch 1 when no branch is logged.
            int filial = Login.get.Filial?.Codigo ?? 1;
            // The checked pass is followed by a cleared one that starts from the settings just
            // saved, so clearing must also reach the database.
            foreach (var marcado in new[] { true, false })
            {
                var config = BuscaProdutoConfigBLL.get(filial, tela);
                config.Filial__Codigo = filial;
                config.FieldsForSearch = marcado ? new System.Collections.Generic.List<int> { 1, 2 } : new System.Collections.Generic.List<int>();
                // The chained assignment sets all three boxes to the pass's value.
                config.NaoBuscarAutomaticamente = config.EstoqueMinimoAbaixo = config.EstoqueIdealAbaixo = marcado;
                BuscaProdutoConfigBLL.save(config);

                var lida = BuscaProdutoConfigBLL.get(filial, tela);
                // The field list comes back as the text 1,2 when both fields were saved, or as
                // empty text when the list was cleared.
                Assert.Equal((marcado, marcado, marcado, marcado ? "1,2" : ""), (lida.NaoBuscarAutomaticamente, lida.EstoqueMinimoAbaixo, lida.EstoqueIdealAbaixo, lida.FieldsForSearchString));
            }
        }

        /// <summary>
        /// "Tabelas padrão" (TabelaPrecoUIConfigCusto) confirmed in two branches: each branch's
        /// login (FuncionarioBLL.login) reads its own default cost, average-cost and sale tables.
        /// </summary>
        [Fact]
        public void each_branch_saves_and_reads_its_own_default_price_tables()
        {
            // Two branch codes come from MovimentoDados.codigo, and each branch gets its own
            // login.
            var filiais = new[] { Tests.BLL.Mv.MovimentoDados.codigo(), Tests.BLL.Mv.MovimentoDados.codigo() };
            // ToList makes both branches log in and save before any read below.
            var salvas = filiais.Select(f =>
            {
                CoreLogin.entrar(superusuario: true, filial: f);
                var c = new Tabela_Preco_Config { Tabela_Padrao_Custo = Guid.NewGuid(), TabelaPadraoCustoMedio = Guid.NewGuid(), TabelaPadraoVenda = Guid.NewGuid() };
                Tabela_Preco_ConfigBLL.save(c);
                return c;
            }).ToList();
            for (int i = 0; i < filiais.Length; i++)
            {
                // The test logs back into each branch before get. Every table gets a random Guid,
                // so a value read from the other branch fails the tuple.
                CoreLogin.entrar(superusuario: true, filial: filiais[i]);
                var lida = Tabela_Preco_ConfigBLL.get();
                Assert.Equal((salvas[i].Tabela_Padrao_Custo, salvas[i].TabelaPadraoCustoMedio, salvas[i].TabelaPadraoVenda), (lida.Tabela_Padrao_Custo, lida.TabelaPadraoCustoMedio, lida.TabelaPadraoVenda));
            }
        }
    }
}
