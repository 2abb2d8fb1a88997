using System;
using System.Collections.Generic;
using BLL;
using BLL.Configs;
using Entity;
using Util.Extensions;

namespace Tests.Gourmet
{
    /// <summary>
    /// A branch of its own as the Gourmet leaves it after login (Gourmet_ConfigBLL.setConfig and
    /// LoginUI): its settings with a default price table, sale operation and customer, a waiter,
    /// a dish and a drink priced on that table, a cash payment form and an open cash session.
    /// </summary>
    class GourmetLoja
    {
        public TabelaPreco Tabela;
        public Operacao Operacao;
        public Cli_For Cliente;
        public Produto Prato, Bebida, Couvert;
        public FormaPagamento Dinheiro;
        public Financeiro_Caixa_Mov CaixaMov;
        static readonly Random sorteio = new Random();

        public GourmetLoja()
        {
            Tests.DAL.ArqIDLocal.write();
            // A branch of the register (codes 1 to 99), as its cash sessions are read joined to it.
            int filial = 60 + sorteio.Next(40);
            if (FilialBLL.get(filial).Codigo == 0)
                FilialBLL.save(new Filial { Codigo = filial, Nome = "LOJA GOURMET " + filial }, create: true);
            string nome = Guid.NewGuid().ToString("N").Substring(0, 8);
            var usuario = new Funcionario { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Funcionario", 70000, 9000), Nome = "GARCOM", Apelido = "GARCOM",
                Permissao_Grupo = new Permissao_Grupo { Ide = Guid.NewGuid(), Nome = "GRUPO GOURMET", Superusuario = true } };
            Login.get.User = usuario;
            Login.get.Garcom = usuario;
            Login.get.Filial = FilialBLL.get(filial);
            Login.get.IsSyncBridge = false;
            // The Gourmet's login loads no PDV settings.
            Login.get.PDV = null;
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";

            Tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "TABELA GOURMET " + nome };
            TabelaPrecoBLL.saveTransaction(Tabela);
            // The branch's sale operation (codes 1 to 9999), kept from run to run.
            Operacao = OperacaoBLL.get(9000 + filial);
            if (Operacao == null || Operacao.Codigo == 0)
                OperacaoBLL.save(Operacao = new Operacao { Codigo = 9000 + filial, Nome = "VENDA GOURMET " + filial, Entrada_Saida = "S", Tipo = Operacao.TIPO.VENDA.toStringDescription(), Financeiro = true });
            Cliente = new Cli_For { Ide = Guid.NewGuid(), Nome = "CONSUMIDOR" };

            Login.get.Gourmet = Gourmet_ConfigBLL.get();
            Login.get.Gourmet.TabelaPadraoObj = Tabela;
            Login.get.Gourmet.OperacaoPadraoObj = Operacao;
            Login.get.Gourmet.ClientePadraoObj = Cliente;
            Login.get.Gourmet.ProdSemEstoque = true;
            Login.get.Gourmet.VerificarEstoque = false;
            // No cover charge until a test enables it (the branch is shared by the runs).
            Login.get.Gourmet.Produto_Couvert_Ativo = string.Empty;

            Prato = produto("PRATO", 30.00m);
            Bebida = produto("BEBIDA", 6.50m);
            Couvert = produto("COUVERT", 5.00m, couvert: true);

            Dinheiro = new FormaPagamento { Ide = Guid.NewGuid(), Codigo = "D" + Livre.codigo("FormaPagamento", 0, 99999, "D"), Descricao = "DINHEIRO " + nome, Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.DINHEIRO.toInt() };

            var caixa = new Caixa { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Caixas", 100000, 899999), Nome = "CAIXA GOURMET " + nome };
            new global::DAL.CaixaDAL().save(caixa);
            CaixaMov = new Financeiro_Caixa_Mov { Filial = filial, CaixaObj = caixa, Abertura_UsuarioObj = usuario };
            Financeiro_Caixa_MovBLL.zerarCaixaEAbrirTransaction(false, CaixaMov, 50.00m, "abertura");
            Login.get.CaixaMov = CaixaMov;
        }

        public Produto produto(string nome, decimal preco, bool couvert = false, bool kit = false, bool fabricado = false, bool combinado = false, bool porPreco = false)
        {
            var p = new Produto { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Produto", 7000000, 999999).ToString(), Nome = nome, Produto_Couvert = couvert, UtilizaKit = kit, Fabricado = fabricado, Combinado = combinado, Venda_Por_Preco = porPreco,
                Unidade = new UnidadeMedida { Ide = Guid.NewGuid() }, ClasseImposto = new ClasseImposto { Ide = Guid.NewGuid() } };
            p.Precos = new List<ProdutoPreco> { new ProdutoPreco { Ide = Guid.NewGuid(), Produto__Ide = p.Ide, Produto__Codigo = p.Codigo, TabelaPreco = Tabela, Preco = preco } };
            ProdutoBLL.saveTransaction(p);
            return ProdutoBLL.get(p.Codigo);
        }

        /// <summary>The product's stock in the logged branch.</summary>
        public static void estocar(Produto p, decimal qtde)
        {
            var estoque = Estoque_AtualBLL.get(Login.get.Filial.Codigo, p);
            estoque.Qtde = qtde;
            Estoque_AtualBLL.save(estoque);
        }

        /// <summary>A kit whose tiles offer the parts (5.00 each), each part with 10 in stock.</summary>
        public Produto kit(string nome, params Produto[] partes)
        {
            var kit = produto(nome, 10.00m, kit: true);
            var classificacao = new Classificacao_Mercadologica { Classe = new Classe { Codigo = Livre.codigo("Classes", 100000, 800000), Nome = "KIT" } };
            Classificacao_MercadologicaBLL.save(ref classificacao);
            foreach (var p in partes)
            {
                AdicionalBLL.save(new Adicional { Produto = kit, ProdutoAdicional = p, ClassificacaoMercadologica = classificacao, TipoAdc = Adicional.MODELO_ADICIONAL.Kit.toInt(), Valor = 5.00m });
                estocar(p, 10);
            }
            return kit;
        }

        /// <summary>A table opened with the kit (executaLancaPrimeiroItem), each part launched from its tiles (callIncluiItemKit).</summary>
        public Movimento mesaDeKits(Produto kit, decimal qtde, params Produto[] partes)
        {
            var mesa = this.mesa();
            var mov = Movimento_MesaBLL.lancaPrimeiroItemTransaction(mesa, kit, Login.get.Garcom, Login.get.Gourmet.ClientePadraoObj, Login.get.Gourmet.OperacaoPadraoObj,
                Login.get.Gourmet.TabelaPadraoObj, qtde, 1, new Movimento_Mesa(), 0, new Cli_For_Contato(), !Login.get.Gourmet.ProdSemEstoque, 0, selVendedor2: Login.get.Vendedor2);
            var item = mov.ProdutosOnlyEntradaSaida[0];
            foreach (var p in partes)
                Movimento_ProdutoBLL.incluirCombinadoOuKitTransaction(mov, mesa, 1, item, Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(p, item, mov, Login.get.Garcom, Login.get.Gourmet.TabelaPadraoObj, ""), true);
            return mov;
        }

        /// <summary>
        /// FARINHA with 10 in stock and a manufactured product of farinha FARINHA per unit (compor),
        /// at 4.00; with farinha 0, no composition.
        /// </summary>
        public (Produto farinha, Produto fabricado) fabricado(string nome, decimal farinha, bool desagrupar = false)
        {
            var insumo = produto("FARINHA", 1.00m);
            estocar(insumo, 10);
            var fabricado = produto(nome, 4.00m, fabricado: true);
            if (farinha != 0) compor(fabricado, insumo, farinha, desagrupar);
            return (insumo, fabricado);
        }

        /// <summary>
        /// The manufactured product's composition of qtde insumo per unit (kind 0, "multiplicando", as
        /// ComposicaoUI.saveForm stores it, or the kind given); with "Desagrupar itens" the input is 100 % of its price.
        /// </summary>
        public static void compor(Produto fabricado, Produto insumo, decimal qtde, bool desagrupar = false, ProdutoComposicao.TIPO_BAIXA tipo = ProdutoComposicao.TIPO_BAIXA.MULTIPLICA_QUANTIDADE)
        {
            var composicao = new ProdutoComposicao { Produto = fabricado, Tipo = ProdutoComposicao.TIPO.FABRICACAO.toInt(), TipoBaixaComposicao = tipo.toInt(), DesagruparItens = desagrupar };
            composicao.AddInsumo(new ProdutoInsumo { Produto = insumo, Qtde = qtde, Linha = 1, Tipo = ProdutoInsumo.TIPO.INSUMO.toInt(), PrecoPercentual = desagrupar ? 100 : 0 });
            ProdutoComposicaoBLL.saveTransaction(composicao);
        }

        /// <summary>The table received at the Gourmet (RecebimentoUI: payment, noCartao by card when given and the rest in cash, then its conclusion).</summary>
        public void receber(Movimento mov, FormaPagamento cartao = null, decimal noCartao = 0)
        {
            if (cartao != null) MovimentoBLL.efetuaPagamento(mov, Movimento_Financeiro.TIPO.RECEBIMENTO, false, false, false, cartao, noCartao, true, 0, false, false);
            MovimentoBLL.efetuaPagamento(mov, Movimento_Financeiro.TIPO.RECEBIMENTO, false, false, false, Dinheiro, mov.Total_Final - noCartao, true, 0, false, false);
            var movDesmembrado = new Movimento();
            MovimentoBLL.isValidEfetivar(mov, Movimento_Financeiro.TIPO.CREDITO, true);
            MovimentoBLL.concluiRecebimentoGourmetTransaction(mov, ref movDesmembrado, ref mov, new List<Guid>(), false, false, Login.get.Gourmet.VerificarEstoque);
        }

        public Mesa mesa()
        {
            var m = new Mesa { Numero = Livre.codigo("Mesa.Numero", 10000, 89999), Tipo = Mesa.TIPO_MESA.MESA.toInt() };
            MesaBLL.save(m);
            return MesaBLL.getByNumero(m.Numero);
        }

        /// <summary>
        /// The table as the Gourmet builds it: PRATO with the charged add-on BACON
        /// (4.00) and QUEIJO (2.00, charged) hung on BACON (criaMovimentoProdutoAdicional and
        /// incluirAdicionalTransaction, as the item's tiles do), BEBIDA x 2; BACON and QUEIJO 10 in stock.
        /// </summary>
        public (Movimento mov, Movimento_Produto prato, Movimento_Produto bacon, Movimento_Produto queijo) mesaComAdicionalDeAdicional()
        {
            var mov = abrirMesa(mesa(), 1, 1, 2);
            Movimento_Produto adicional(Movimento_Produto principal, string nome, decimal preco)
            {
                var p = produto(nome, preco);
                estocar(p, 10);
                var a = Movimento_MesaBLL.criaMovimentoProdutoAdicional(p, principal.Ide, Adicional.TIPO_ADICIONAL.COM.toInt(), Login.get.Garcom, mov, Tabela, 1, 0m, "", false, true, null, 0);
                Movimento_ProdutoBLL.incluirAdicionalTransaction(mov, principal, a);
                return a;
            }
            var prato = mov.ProdutosOnlyEntradaSaida[0];
            var bacon = adicional(prato, "BACON", 4.00m);
            return (mov, prato, bacon, adicional(bacon, "QUEIJO", 2.00m));
        }

        /// <summary>The first item opens the table (Venda_RapidaUI.executaLancaPrimeiroItem), the next go on it (lancaDemaisItens).</summary>
        public Movimento abrirMesa(Mesa mesa, int pessoas, decimal qtdePrato, decimal qtdeBebida)
        {
            var mov = Movimento_MesaBLL.lancaPrimeiroItemTransaction(mesa, Prato, Login.get.Garcom, Login.get.Gourmet.ClientePadraoObj, Login.get.Gourmet.OperacaoPadraoObj,
                Login.get.Gourmet.TabelaPadraoObj, qtdePrato, pessoas, new Movimento_Mesa(), 0, new Cli_For_Contato(), !Login.get.Gourmet.ProdSemEstoque, 0, selVendedor2: Login.get.Vendedor2);
            Movimento_MesaBLL.lancaDemaisItens(mov, Bebida, Login.get.Garcom, Login.get.Gourmet.TabelaPadraoObj, qtdeBebida, 0, 0, vendedor2: Login.get.Vendedor2);
            return mov;
        }
    }
}
