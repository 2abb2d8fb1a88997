using System;
using System.Linq;
using BLL;
using Entity;
using Util.Enumerators;
using Util.Extensions;
using Xunit;
using SituacaoEncomenda = Entity.Enumerators.MovimentoProdutoEncomendaEnumerators.SituacaoEncomendaEnumerator;
using TipoEntrega = Entity.Enumerators.MovimentoProdutoEncomendaEnumerators.TipoEntregaEnumerator;

namespace Tests.BLL.Mv
{
    /// <summary>
    /// The sales list (Saidas_View): its search (callBuscar, then FetchRowsAsync's listAll) with
    /// the dates its editors hold, today at opening; for a kind with a time, as changeMaskDate
    /// leaves them (the WPF editors don't run here).
    /// </summary>
    [Collection("ArqID.txt")]
    public class SaidasViewTests
    {
        /// <summary>
        /// A sale found by its Ide (Venda_RapidaUI_Sequencia, as the PDV's "buscar venda", SaidaUI's
        /// search, the OS and the entry windows open it, with the branch code) comes whole, as found by
        /// its sequence number.
        /// </summary>
        [Fact]
        public void a_sale_found_by_its_ide_comes_with_its_lines()
        {
            var d = new Tests.BLL.Rel.VendasPostadas();
            var venda = MovimentoDados.movimento(d.Venda, (d.Cafe, 1m, 10m), (d.Cafe, 2m, 10m), (d.Cafe, 3m, 10m));
            venda.Cli_For = d.ClienteA;
            MovimentoBLL.saveTransaction(venda, validarEstoque: false);

            Assert.Equal(3, MovimentoBLL.get(venda.Ide, Login.get.Filial.Codigo).Produtos.Count);
        }

        [Fact]
        public void each_date_kind_lists_the_sales_of_the_days_chosen()
        {
            var d = new Tests.BLL.Rel.VendasPostadas();
            var ontem = d.Venda1;
            ontem.Data = ontem.Data.AddDays(-1);
            ontem.Efetivado_Data = ontem.Efetivado_Data.AddDays(-1);
            new global::DAL.MovimentoDAL().save(ontem);
            var pendente = MovimentoDados.movimento(d.Venda, (d.Cafe, 1m, 10m));
            pendente.Cli_For = d.ClienteA;
            pendente.Sequencia = MovimentoDados.codigo();
            pendente = MovimentoBLL.saveTransaction(pendente, validarEstoque: false);

            Guid[] busca(TipoData tipo, DateTime inicio)
            {
                var p = new global::Entity.Parameter.SaidasViewSuperBuscaParameter { TipoVisualizacaoMovimento = Movimento.TIPO_TRATAMENTO_MOVIMENTO.Saida, TipoData = tipo };
                p.ConfigFields = global::BLL.Configs.MovimentoConfigBLL.get(global::Entity.Configs.MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG.SAIDAS_VIEW);
                bool comHora = tipo == TipoData.MovimentoIntegracao || tipo == TipoData.Cadastro;
                (p.DateRange.StartDate, p.DateRange.EndDate) = (inicio, comHora ? DateTime.Today.endOfDay() : DateTime.Today);
                return MovimentoBLL.listAll(p).Select(i => i.Ide).OrderBy(i => i).ToArray();
            }
            Guid[] ides(params Movimento[] m) => m.Select(i => i.Ide).OrderBy(i => i).ToArray();
            Assert.Equal(ides(d.Venda2, pendente), busca(TipoData.Data, DateTime.Today));
            Assert.Equal(ides(ontem, d.Venda2, pendente), busca(TipoData.Data, DateTime.Today.AddDays(-1)));
            Assert.Equal(ides(d.Venda2, pendente), busca(TipoData.DataHora, DateTime.Today));
            Assert.Equal(ides(d.Venda2), busca(TipoData.DataHoraEfetivado, DateTime.Today));
        }

        /// <summary>
        /// "Busca avançada" (fillParameterForSuperbusca; OrdemServicoView's twin alike) for
        /// yesterday: the end editor as changeMaskDate leaves it, moved to the last second of its
        /// day; the dialog hands the dates back as they are.
        /// </summary>
        [Theory]
        [InlineData(TipoData.Data)]
        [InlineData(TipoData.DataHora)]
        [InlineData(TipoData.DataHoraEfetivado)]
        public void busca_avancada_for_one_day_by_each_kind_lists_that_days_sales(TipoData tipo)
        {
            var d = new Tests.BLL.Rel.VendasPostadas();
            var ontem = d.Venda1;
            ontem.Data = ontem.Data.AddDays(-1);
            ontem.Efetivado_Data = ontem.Efetivado_Data.AddDays(-1);
            new global::DAL.MovimentoDAL().save(ontem);
            var p = new global::Entity.Parameter.SaidasViewSuperBuscaParameter { TipoVisualizacaoMovimento = Movimento.TIPO_TRATAMENTO_MOVIMENTO.Saida, TipoData = tipo };
            p.ConfigFields = global::BLL.Configs.MovimentoConfigBLL.get(global::Entity.Configs.MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG.SAIDAS_VIEW);
            var fim = tipo == TipoData.MovimentoIntegracao || tipo == TipoData.Cadastro ? DateTime.Today.AddDays(-1).endOfDay() : DateTime.Today.AddDays(-1);
            (p.DateRange.StartDate, p.DateRange.EndDate) = (DateTime.Today.AddDays(-1), fim.Date.AddDays(1).AddSeconds(-1));
            Assert.Equal(new[] { ontem.Ide }, MovimentoBLL.listAll(p).Select(i => i.Ide));
        }

        /// <summary>
        /// "Busca avançada" of the sales and the service orders' "Super Busca" (Saida_SuperBuscaUI
        /// .saveForm, the other fields as clearForm leaves them), today: V1 and V2 posted and paid
        /// in cash, V2 cancelled (SituacaoMovimento); OS1 of technician T1, opened by U1, ABERTA,
        /// GARANTIA, high priority, Campo1 "SERIE 1", item complement "TELA", customer in CAMPINAS;
        /// OS2 of T2, FECHADA, normal priority, "SERIE 2"; V3 with an authorised NFC-e, V4 with an
        /// authorised NF-e; an NF-e and an NFC-e voided, an NF-e unsent (0) and one rejected (539).
        /// Each filter lists what it names (every one listed all six; the note's Autorizada left V4
        /// out, Pendente listed it; Inutilizada left the NF-e out, Pendente the unsent and rejected).
        /// </summary>
        [Fact]
        public void each_filter_of_the_super_search_lists_the_sales_it_names()
        {
            var d = new Tests.BLL.Rel.VendasPostadas();
            var campinas = Tests.BLL.Fin.FinDados.pessoa("CLIENTE C", Cli_For.TIPO.CLIENTE, "CAMPINAS");
            Funcionario pessoa(string nome) { var f = new Funcionario { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = nome, Tecnico = true }; new global::DAL.FuncionarioDAL().save(f); return f; }
            var (t1, t2, u1) = (pessoa("T1"), pessoa("T2"), pessoa("U1"));
            var aberta = new OS_Situacao { Ide = Guid.NewGuid(), Nome = "ABERTA" };
            var fechada = new OS_Situacao { Ide = Guid.NewGuid(), Nome = "FECHADA" };
            new global::DAL.OS_SituacaoDAL().save(aberta);
            new global::DAL.OS_SituacaoDAL().save(fechada);
            var garantia = new OS_Tipo { Ide = Guid.NewGuid(), Nome = "GARANTIA" };
            new global::DAL.OS_TipoDAL().save(garantia);
            Movimento saida(Cli_For cliente, Funcionario tecnico, Movimento_OS os, string complemento = "")
            {
                var m = MovimentoDados.movimento(d.Venda, (MovimentoDados.produto("CONSERTO"), 1m, 50m));
                (m.Produtos[0].Valor_Final, m.Produtos[0].Vendedor, m.Produtos[0].Complemento) = (50m, tecnico ?? d.Vendedor, complemento);
                m.calcTotais();
                (m.Cli_For, m.Sequencia) = (cliente, MovimentoDados.codigo());
                if (os != null) m.Movimento_OS = os;
                return MovimentoBLL.saveTransaction(m, validarEstoque: false);
            }
            int codigoOs = MovimentoDados.codigo();
            var os1 = saida(campinas, t1, new Movimento_OS { Ide = Guid.NewGuid(), Codigo_OS = codigoOs, Cadastro_Data = DateTime.Now, Cadastro_Funcionario = u1, OS_Situacao = aberta, OS_Tipo = garantia,
                Prioridade = (int)Movimento_OS.PRIORIDADE.ALTA, Campo1 = "SERIE 1" }, "TELA");
            var os2 = saida(d.ClienteA, t2, new Movimento_OS { Ide = Guid.NewGuid(), Codigo_OS = codigoOs + 1, Cadastro_Data = DateTime.Now, Cadastro_Funcionario = d.Vendedor, OS_Situacao = fechada,
                Prioridade = (int)Movimento_OS.PRIORIDADE.NORMAL, Campo1 = "SERIE 2" });
            var (v3, v4) = (saida(d.ClienteB, null, null), saida(d.ClienteB, null, null));
            var (nfeInut, nfceInut, naoEnviada, rejeitada) = (saida(d.ClienteB, null, null), saida(d.ClienteB, null, null), saida(d.ClienteB, null, null), saida(d.ClienteB, null, null));
            foreach (var (v, modelo, status) in new[] { (v3, 65, 100), (v4, 55, 100), (nfeInut, 55, 102), (nfceInut, 65, 102), (naoEnviada, 55, 0), (rejeitada, 55, 539) })
            {
                var nota = new Movimento_NFe { Ide = Guid.NewGuid(), Movimento__Ide = v.Ide, Filial = d.Filial.Codigo, Modelo = modelo, Serie = 1, Numero_Nota = 7, Codigo_Status = status, Inutilizada = status == 102, Data_Emissao = DateTime.Now };
                new global::DAL.Movimento_NFeDAL().save(nota);
                if (modelo == 65) v.NFCe_Identificador = nota.Ide; else v.NFe_Identificador = nota.Ide;
                new global::DAL.MovimentoDAL().update(v);
            }
            d.Venda2.SituacaoMovimento = (int)Movimento.SITUACAO_MOVIMENTO.CANCELADO;
            new global::DAL.MovimentoDAL().update(d.Venda2);

            Guid[] busca(Action<global::Entity.Parameter.SaidasViewSuperBuscaParameter> filtro)
            {
                var p = new global::Entity.Parameter.SaidasViewSuperBuscaParameter { TipoVisualizacaoMovimento = Movimento.TIPO_TRATAMENTO_MOVIMENTO.Saida, TipoData = TipoData.Data };
                p.ConfigFields = global::BLL.Configs.MovimentoConfigBLL.get(global::Entity.Configs.MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG.SAIDAS_VIEW);
                (p.DateRange.StartDate, p.DateRange.EndDate) = (DateTime.Today, DateTime.Today.endOfDay());
                filtro(p);
                return MovimentoBLL.listAll(p).Select(i => i.Ide).OrderBy(i => i).ToArray();
            }
            Guid[] ides(params Movimento[] m) => m.Select(i => i.Ide).OrderBy(i => i).ToArray();
            var notas = new[] { v3, v4, nfeInut, nfceInut, naoEnviada, rejeitada };
            Assert.Equal(ides(new[] { d.Venda1, d.Venda2, os1, os2 }.Concat(notas).ToArray()), busca(p => { }));
            Assert.Equal(ides(os1), busca(p => p.TecnicoOSIde = t1.Ide));
            Assert.Equal(ides(os1), busca(p => p.UsuarioAberturaOSIde = u1.Ide));
            Assert.Equal(ides(os1), busca(p => p.SituacaoOSIde = new System.Collections.Generic.List<Guid> { aberta.Ide }));
            Assert.Equal(ides(os1), busca(p => p.TipoOSIde = garantia.Ide));
            Assert.Equal(ides(os1), busca(p => p.NumOS = codigoOs));
            Assert.Equal(ides(os1), busca(p => p.Prioridade = (int)Movimento_OS.PRIORIDADE.ALTA));
            Assert.Equal(ides(os1), busca(p => p.Campo1 = "SERIE 1"));
            Assert.Equal(ides(os1), busca(p => p.Complemento = "TELA"));
            Assert.Equal(ides(os1), busca(p => p.Cidades = new Cidades { Cidade = "CAMPINAS" }));
            Assert.Equal(ides(v3, v4), busca(p => p.SituacaoNota = global::Entity.Movimento_NFe.SITUACAO_BUSCA_VENDA.AUTORIZADA));
            Assert.Equal(ides(d.Venda1, d.Venda2, os1, os2, naoEnviada, rejeitada), busca(p => p.SituacaoNota = global::Entity.Movimento_NFe.SITUACAO_BUSCA_VENDA.PENDENTE));
            Assert.Equal(ides(nfeInut, nfceInut), busca(p => p.SituacaoNota = global::Entity.Movimento_NFe.SITUACAO_BUSCA_VENDA.INUTILIZADA));
            var dinheiro = Movimento_FinanceiroBLL.listAll(d.Venda1.Ide).Single().Forma_Pagamento__Ide;
            Assert.Equal(ides(d.Venda1, d.Venda2), busca(p => p.ListFormaPagamentoIde = new System.Collections.Generic.List<Guid> { dinheiro }));
            // Situação's items: Todos -1, Ativos 0, Cancelados 7 (SITUACAO_MOVIMENTO).
            Assert.Equal(ides(new[] { d.Venda1, os1, os2 }.Concat(notas).ToArray()), busca(p => p.SituacaoMovimento = Movimento.SITUACAO_MOVIMENTO.NONE));
            Assert.Equal(ides(d.Venda2), busca(p => p.SituacaoMovimento = Movimento.SITUACAO_MOVIMENTO.CANCELADO));
        }

        /// <summary>
        /// The MDF-e list (MdfeView's FetchRows: today, the number range of two MDF-e saved and
        /// numbered as MdfeUI and the send window do): its number column reads NFe.Numero_Nota.
        /// </summary>
        [Fact]
        public void the_mdfe_list_shows_each_mdfes_number()
        {
            var loja = new Tests.BLL.Com.ComercialLoja();
            var numeros = new int[2];
            for (int i = 0; i < 2; i++)
            {
                var m = MovimentoDados.movimento(loja.Venda);
                m.Tipo = ((char)Movimento.TIPO_MOVIMENTO.MDFE).ToString();
                MovimentoBLL.saveMDFeTransaction(m);
                m.setTipo_NFe_Emissao = Movimento_NFe.MODELO.MDFE;
                numeros[i] = MovimentoBLL.saveNfeTransaction(m).MDFe.Numero_Nota;
            }
            var lista = MovimentoBLL.listMDFe(0, Login.get.User.Linhas, DateTime.Today, DateTime.Today, numeros[0], numeros[1], "");
            Assert.Equal(numeros, lista.Select(i => i.NFe.Numero_Nota).OrderBy(i => i));
        }

        /// <summary>
        /// The MDF-e window's "Documentos" search (callSearchMovNF) for yesterday by each kind of
        /// its date combo, the editors as changeMaskDate leaves them.
        /// </summary>
        [Theory]
        [InlineData(TipoData.Data)]
        [InlineData(TipoData.DataHora)]
        [InlineData(TipoData.DataHoraEfetivado)]
        public void the_mdfe_documents_search_by_each_kind_lists_the_sales_of_the_days_chosen(TipoData tipo)
        {
            var d = new Tests.BLL.Rel.VendasPostadas();
            var ontem = d.Venda1;
            ontem.Data = ontem.Data.AddDays(-1);
            ontem.Efetivado_Data = ontem.Efetivado_Data.AddDays(-1);
            new global::DAL.MovimentoDAL().save(ontem);
            var fim = tipo == TipoData.MovimentoIntegracao || tipo == TipoData.Cadastro ? DateTime.Today.AddDays(-1).endOfDay() : DateTime.Today.AddDays(-1);
            Assert.Equal(new[] { ontem.Ide }, MovimentoBLL.listSearchMovByMDFe((int)tipo, DateTime.Today.AddDays(-1), fim, 0, 0, 0, "").Select(i => i.Ide));
        }

        /// <summary>
        /// "Encomendas" (biBuscarEncomendas_ItemClick: BuscarMovimentoUI for orders, then Buscar):
        /// P1 sold yesterday and due today, P2 due tomorrow, both pending, P3 sold (posted), due and
        /// delivered today (SaidaUIEncomenda's encomendar, entregar and Gravar). Today (the date
        /// editors: 00:00 to 23:59:59), "Efetivado" (its default), "Entregue" (2), by forecast (0)
        /// or sale date (1): P3.
        /// </summary>
        [Fact]
        public void the_orders_search_lists_the_orders_of_the_situation_and_date_kind_chosen()
        {
            var d = new Tests.BLL.Rel.VendasPostadas();
            Movimento pendente(int diaVenda)
            {
                var m = MovimentoDados.movimento(d.Venda, (d.Bolo, 1m, 30m));
                m.Data = DateTime.Now.AddDays(diaVenda);
                return MovimentoBLL.saveTransaction(m, validarEstoque: false);
            }
            encomenda(pendente(-1), 0, false);
            encomenda(pendente(0), 1, false);
            var p3 = encomenda(d.Venda2, 0, true);

            Guid[] busca(int situacao, int tipoData) => MovimentoProdutoEncomendaBLL.listMovimentosByEncomenda("", 0, Login.get.User.Linhas,
                new global::Util.Collections.DateRangeVr(DateTime.Today, DateTime.Today.endOfDay()), Login.get.Filial.Codigo, situacao, tipoData,
                Guid.Empty, 0, Guid.Empty, Movimento.TIPO_BUSCA_MOVIMENTO.EFETIVADO.toInt()).Select(i => i.Ide).ToArray();
            Assert.Equal(new[] { p3 }, busca(2, 0));
            Assert.Equal(new[] { p3 }, busca(2, 1));
        }

        /// <summary>
        /// P1 on a posted sale and P2 on an unposted one, pending, due today and tomorrow; P5 on a
        /// posted sale due today, delivered and its delivery undone ("Cancelar entrega"). "Buscar
        /// encomendas" as it opens (today, "Efetivado", the situation at index 1 of its combo) lists
        /// P1 and P5; the entry screen's "Produtos Encomendados" for a purchase of their products
        /// lists P1, P2 and P5.
        /// </summary>
        [Fact]
        public void pending_orders_are_listed_by_the_orders_search_and_the_entry_screen()
        {
            var d = new Tests.BLL.Rel.VendasPostadas();
            var p2 = MovimentoBLL.saveTransaction(MovimentoDados.movimento(d.Venda, (d.Cafe, 1m, 10m)), validarEstoque: false);
            encomenda(d.Venda1, 0, false);
            encomenda(p2, 1, false);
            encomenda(d.Venda2, 0, true, entregaDesfeita: true);

            var busca = MovimentoProdutoEncomendaBLL.listMovimentosByEncomenda("", 0, Login.get.User.Linhas, new global::Util.Collections.DateRangeVr(DateTime.Today, DateTime.Today.endOfDay()),
                Login.get.Filial.Codigo, SituacaoEncomenda.SEM_STATUS.toInt(), 0, Guid.Empty, 0, Guid.Empty, Movimento.TIPO_BUSCA_MOVIMENTO.EFETIVADO.toInt());
            Assert.Equal(new[] { d.Venda1.Ide, d.Venda2.Ide }.OrderBy(i => i), busca.Select(i => i.Ide).OrderBy(i => i));
            var compra = MovimentoDados.movimento(MovimentoDados.operacao("COMPRA", "E", Operacao.TIPO.COMPRA), (d.Cafe, 1m, 5m), (d.Bolo, 1m, 15m));
            var entrada = MovimentoProdutoEncomendaBLL.listProdutosEncomendadosToEntrada(compra.ProdutosOnlyEntradaSaida);
            Assert.Equal(new[] { d.Venda1.Ide, p2.Ide, d.Venda2.Ide }.OrderBy(i => i), entrada.SelectMany(i => i.MovimentoProdutoEncomenda).Select(i => i.Movimento__Ide).Distinct().OrderBy(i => i));
        }

        /// <summary>SaidaUIEncomenda's encomendar (every line, a delivery), entregar, "Cancelar entrega" and Gravar.</summary>
        static Guid encomenda(Movimento m, int diaEntrega, bool entregue, bool entregaDesfeita = false)
        {
            var clone = global::Util.CustomClasses.DeepCopyByExpressionTrees.deepCloneByExpressionTree(m);
            MovimentoProdutoEncomendaBLL.fillMovimentoProdutoEncomenda(clone);
            var itens = clone.ProdutosOnlyEntradaSaida.ToList();
            MovimentoProdutoEncomendaBLL.createListEncomenda(clone, itens, "MARIA", "", TipoEntrega.Entrega.toInt(), DateTime.Today.AddDays(diaEntrega));
            if (entregue) MovimentoProdutoEncomendaBLL.entregarProdutos(itens.Select(i => i.MovimentoProdutoEncomenda).ToList());
            if (entregaDesfeita) MovimentoProdutoEncomendaBLL.desfazerProdutosEntregues(itens.Select(i => i.MovimentoProdutoEncomenda).ToList());
            MovimentoProdutoEncomendaBLL.saveProdutosEncomendadosList(itens, new System.Collections.Generic.List<Movimento_Produto>(), new System.Collections.Generic.List<Movimento_Produto>());
            return m.Ide;
        }
    }
}
