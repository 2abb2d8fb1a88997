using System;
using System.Collections.Generic;
using System.Linq;
using BLL.ImpostoBLL;
using DALCore.Databases;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Models.Input.GalnoViaInputModels;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using static Entity.Movimento;

namespace BLL
{
    /// <summary>
    /// The items of a movement as the sale, entry and stock count screens add them: pricing,
    /// discount and surcharge, freight and payment-form shares, stock checks, and the stock
    /// count's posting.
    /// </summary>
    public partial class MovimentoBLL
    {
        #region Lançamento de itens

        /// <summary>
        /// Adds the item to the movement: a new line (of the movement's branch when it names
        /// none), or (tipoLancaItem "A"/"I" and the same product, grade, price and branch whose
        /// stock it takes already on a live line) more quantity on that line, with its taxes.
        /// Returns the line that holds it. validarEstoque refuses an item without stock, leaving
        /// the movement as it was; produtoCouvert keeps a single cover-charge line.
        /// </summary>
        public static Movimento_Produto addItem(Movimento movimento, Movimento_Produto item, string tipoLancaItem, bool validarEstoque = false,
            bool adicionado = false, bool produtoCouvert = false, bool addItemNaoPermitido = false)
        {
            if (!addItemNaoPermitido) validMovimentoEfetivadoOuMesclado(movimento, true);

            bool somaNaLinha = tipoLancaItem == Saida_Config.TIPO_LANCA_ITEM.ATUALIZAR_QTDE.toStringDescription()
                            || tipoLancaItem == Saida_Config.TIPO_LANCA_ITEM.INCREMENTAR.toStringDescription()
                            || produtoCouvert;
            var existente = somaNaLinha
                ? movimento.ProdutosOnlyEntradaSaida.FirstOrDefault(i => i.Ide.isNotEquals(item.Ide) && i.Relacionado__Ide.isEmpty()
                    && i.Produto.Ide.Equals(item.Produto.Ide) && i.ProdutoGrade__Ide.Equals(item.ProdutoGrade__Ide) && i.Valor_Unit == item.Valor_Unit && i.Tipo.Equals(item.Tipo)
                    && filialEstoque(i) == filialEstoque(item))
                : null;
            int filialEstoque(Movimento_Produto i) => i.FilialEfetivaEstoque.isNotZero() ? i.FilialEfetivaEstoque : movimento.Filial__Codigo;

            Movimento_Produto linha, anterior = (Movimento_Produto)existente?.Clone();
            if (existente != null)
            {
                existente.recalculaValoresByNewQtde(existente.Qtde + item.Qtde, existente.Qtde);
                existente.Qtde += item.Qtde;
                existente.Desc_Valor += item.Desc_Valor;
                linha = existente;
            }
            else
            {
                item.Ide = item.Ide.genGuidIfEmpty();
                item.Movimento__Ide = movimento.Ide;
                if (item.Filial__Codigo.isZero()) item.Filial = movimento.Filial;
                if (item.Linha.isZero()) item.Linha = Movimento_ProdutoBLL.getTotalLinhas(movimento, false) + 1;
                if (item.Data_Lancamento.isDefaultDate()) item.Data_Lancamento = DateTime.Now;
                if (item.Tipo.isEmpty()) item.Tipo = movimento.isEntrada() ? Movimento_Produto.TIPO.ENTRADA.toStringDescription() : Movimento_Produto.TIPO.SAIDA.toStringDescription();
                if (!movimento.Produtos.Contains(item)) movimento.Produtos.Add(item);
                linha = item;
            }
            if (validarEstoque && linha.isSaida())
                try { checkEstoque(movimento, linha); }
                catch
                {
                    // Refused: the new line goes, the equal line goes back as it was.
                    if (existente == null) movimento.Produtos.Remove(item);
                    else restaura(existente, anterior);
                    throw;
                }
            if (movimento.Operacao.isEmprestimo()) linha.EmprestimoTotalPendente = linha.Qtde;

            new Movimento_ProdutoBLL().calcularTotais(movimento, linha, true);
            return linha;
        }

        /// <summary>
        /// A sale line of the product: priced by the table unless a unit price (valor_unitario)
        /// is given, with its discount (desconto_percentual holds the discount value, as the
        /// sale screens compute it) and surcharge, commission unless cobrarComissao is false,
        /// and the launch rule of tipoProcesso; added to the movement, which is recomputed.
        /// The line takes the quantity's size (the count screen hands a shortage as negative)
        /// and moves the stock of filial__Codigo when given (its "Filial efetiva estoque").
        /// </summary>
        public static Movimento_Produto addOutgoingItem(Movimento movimento, Produto produto, Funcionario vendedor, decimal quantidade, TabelaPreco tabelaPreco,
            string tipoProcesso, decimal desconto_percentual = 0, bool prodSemEstoque = true, bool permiteValorZero = false, bool produtoCouvert = false,
            decimal valor_unitario = 0, Movimento_Produto.TIPO tipo = Movimento_Produto.TIPO.SAIDA, ProdutoComposicao composicao = null, string observacao = "",
            bool cobrarComissao = true, decimal valorFinal = 0, Movimento_Produto movimentoProdutoRelacionado = null, bool negativar_estoque = true,
            bool addMedicao = false, bool usarValorFornecedorTecnologiaComoValorFinal = false, bool atualizar_ultimo_preco_compra = false,
            bool fecharMovimentoComQuantidadesZeradas = false, bool calcularComissao = true, decimal acrescimo_valor = 0, decimal acrescimo_porcentagem = 0,
            decimal desconto_valor = 0, decimal desconto_porcentagem = 0, Guid Movimento_ProdutoImposto_ide = default(Guid),
            Entity.Models.View.FuncionarioViewModels.FuncionarioForComissaoViewModel movimentoAcertoEmprestimoVendedor = null, int filial__Codigo = 0,
            Guid movimento_produto_ide = default(Guid), bool Grupo = false, int item = 0, bool quantidadeComoValor = false)
        {
            if (produto == null || produto.Ide.isEmpty()) throw new ExceptionFP("Produto não encontrado.");
            if (quantidade.isZero() && !fecharMovimentoComQuantidadesZeradas) throw new ExceptionFP("A quantidade deve ser informada.");
            Movimento_ProdutoBLL.carregaObjsProdutos(produto);

            // Without a unit price, a value (a label's, or the one typed for a product sold by price,
            // which a sale's caller hands as the quantity: quantidadeComoValor) is the quantity at the table's price.
            if (quantidadeComoValor && produto.Venda_Por_Preco && valor_unitario.isZero() && valorFinal.isZero()) valorFinal = quantidade;
            decimal unitario = valor_unitario.isNotZero() ? valor_unitario : produto.getPrecoTabela(tabelaPreco);
            if (valor_unitario.isZero() && valorFinal.isGreaterThanZero() && unitario.isNotZero()) quantidade = (valorFinal / unitario).getRound(3);
            if (unitario.isZero() && !permiteValorZero && !produtoCouvert && tipo == Movimento_Produto.TIPO.SAIDA)
                throw new ExceptionFP($"O produto {produto.getCodigoENome} não tem preço na tabela {tabelaPreco?.Nome}.");

            var mp = new Movimento_Produto
            {
                // Always a new line: movimento_produto_ide names the line the item comes from (a
                // loaned line being settled), kept as the line it relates to, and reusing it as
                // this line's Ide would collide with that line's row.
                Ide = Guid.NewGuid(),
                Tipo = tipo.toStringDescription(),
                Movimento__Ide = movimento.Ide,
                Produto = produto,
                Qtde = quantidade.toPositiveValue(),
                Valor_Unit = unitario,
                Vendedor = vendedor ?? movimento.Vendedor,
                Tabela_Preco = tabelaPreco ?? movimento.TabelaPreco,
                Complemento = observacao ?? string.Empty,
                Calcula_Comissao = cobrarComissao && calcularComissao && movimento.Operacao.Comissao,
                SomaComissao = movimento.Operacao.TotalSomaComissao,
                ClienteComissionado1 = movimento.ClienteComissionado1,
                ClienteComissionado2 = movimento.ClienteComissionado2,
                Relacionado__Ide = movimentoProdutoRelacionado?.Ide ?? movimento_produto_ide,
                FilialEfetivaEstoque = filial__Codigo,
                Data_Lancamento = DateTime.Now
            };
            // Without one given (the Gourmet's first item), a manufactured product's own composition.
            if (composicao != null || produto.Fabricado) mp.Composicao = composicao ?? ProdutoComposicaoBLL.getByProdutoToLight(produto.Ide);
            if (movimentoAcertoEmprestimoVendedor != null) mp.Vendedor2 = movimentoAcertoEmprestimoVendedor;

            decimal total = (mp.Qtde * mp.Valor_Unit).getRound(2);
            decimal desconto = desconto_percentual + desconto_valor + (desconto_porcentagem.isNotZero() ? total.calcValorDesconto(desconto_porcentagem) : 0);
            decimal acrescimo = acrescimo_valor + (acrescimo_porcentagem.isNotZero() ? total.calcValorDesconto(acrescimo_porcentagem) : 0);
            if (acrescimo.isGreaterThanZero())
            {
                // The surcharge is carried in the unit price, so the line's total already holds it.
                mp.Valor_Unit = ((total + acrescimo) / mp.Qtde).getRound(4);
            }
            mp.Desc_Valor = desconto.toPositiveValue();

            var linha = addItem(movimento, mp, tipoProcesso, !(prodSemEstoque || negativar_estoque), produtoCouvert: produtoCouvert, addItemNaoPermitido: true);
            // A composition split on the invoice, or one that may be changed at the sale, is held
            // by the line's input lines.
            if (linha.Composicao != null && (linha.Composicao.DesagruparItens || linha.Composicao.AlterarComposicao))
                Movimento_ProdutoBLL.genMovimentoProdutosByInsumos(movimento, linha, prodSemEstoque || negativar_estoque);
            if (!cobrarComissao) linha.resetComissaoGeral();
            return linha;
        }

        /// <summary>The form the iFood import uses: unit price, remark and the order's line total.</summary>
        public static Movimento_Produto addOutgoingItem(Movimento movimento, Produto produto, Funcionario vendedor, decimal quantidade, TabelaPreco tabelaPreco,
            string tipoProcesso, decimal valor_unit, string observacao, decimal valor_tot)
        {
            return addOutgoingItem(movimento, produto, vendedor, quantidade, tabelaPreco, tipoProcesso, 0, true, true, false, valor_unit,
                Movimento_Produto.TIPO.SAIDA, null, observacao, true, valor_tot);
        }

        /// <summary>
        /// An entry line of the product at the cost given (valor), less its discount, priced for
        /// sale by the table; salvarProdutoFornecedor links the product to the supplier.
        /// </summary>
        public static Movimento_Produto addIncomingItem(Movimento movimento, Produto produto, Funcionario vendedor, Entrada_Config config, decimal qtde, decimal valor,
            decimal descValor, string complemento, TabelaPreco tabela, bool salvarProdutoFornecedor = true, bool alterar_lote = true, bool addMedicao = false,
            Guid Movimento_ProdutoImposto_ide = default(Guid), Entity.Models.View.FuncionarioViewModels.FuncionarioForComissaoViewModel movimentoAcertoEmprestimoVendedor = null,
            Guid movimento_produto_ide = default(Guid), bool Grupo = false)
        {
            // The loan settlement's form: its second seller (movimentoAcertoEmprestimoVendedor)
            // goes on the line; the loaned line (movimento_produto_ide) is the line it relates to,
            // and lots, measurement and tax line are not touched by an entry line.
            if (produto == null || produto.Ide.isEmpty()) throw new ExceptionFP("Produto não encontrado.");
            Movimento_ProdutoBLL.carregaObjsProdutos(produto);
            var mp = new Movimento_Produto
            {
                Ide = Guid.NewGuid(),
                Tipo = Movimento_Produto.TIPO.ENTRADA.toStringDescription(),
                Movimento__Ide = movimento.Ide,
                Produto = produto,
                Qtde = qtde,
                Valor_Unit = valor,
                Desc_Valor = descValor,
                Vendedor = vendedor ?? movimento.Vendedor,
                Tabela_Preco = tabela,
                Complemento = complemento ?? string.Empty,
                Relacionado__Ide = movimento_produto_ide,
                Data_Lancamento = DateTime.Now
            };
            if (movimentoAcertoEmprestimoVendedor != null) mp.Vendedor2 = movimentoAcertoEmprestimoVendedor;
            var linha = addItem(movimento, mp, Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(), addItemNaoPermitido: true);
            if (salvarProdutoFornecedor && movimento.Cli_For.Ide.isNotEmpty())
                Produto_FornecedoresBLL.setFornecedorByEntrada(linha, movimento.Cli_For);
            return linha;
        }

        /// <summary>
        /// The sale screens' form (sale, service order, return, delivery): a line of the product
        /// by the screen's launch rule (comportamento) — grouped with an equal line when
        /// agruparItens, else always a new one — with its discount (descValor), the unit value
        /// typed (valorCampanha; the table's price when zero), or the final value (valorFinal);
        /// its kind (modeloEnum), composition, complement, the operation's commission rule
        /// (blnSomaTotalComissao), surcharge, dimensions, second seller and the branch whose
        /// stock it moves (filialCodigoEstoque). permiteValorZero lets a zero-priced product in
        /// (operations that are not sales); prodSemEstoque lets it in without stock. Editing
        /// (ideMovimentoProdutoParaAtualizar) replaces that line, keeping its Ide and position.
        /// With quantidadeComoValor (the sale screen) the quantity of a product sold by price is the
        /// value typed, taken at the unit value (valorCampanha). With fixarFrete the fixed carrier
        /// (movimentoTransportadora) is copied onto the movement and its freight spread again over
        /// the items.
        /// </summary>
        public static Movimento_Produto addItemForSaida(Movimento movimento, Produto produto, Funcionario vendedor, decimal qtde, TabelaPreco tabela, string comportamento,
            decimal descValor = 0, bool prodSemEstoque = true, bool permiteValorZero = false, bool blnGerarFinanceiroAutomatico = false, decimal valorCampanha = 0,
            Movimento_Produto.TIPO modeloEnum = Movimento_Produto.TIPO.SAIDA, ProdutoComposicao composicao = null, string strComplemento = "",
            bool blnSomaTotalComissao = false, decimal valorFinal = 0, TipoBuscaProduto? tipoBuscaProduto = null, bool agruparItens = true,
            bool addMedicao = false, bool validarTipoParaSomenteInformacaoPedido = false, bool lancarImpostoManual = false, bool fixarFrete = false,
            Movimento movimentoTransportadora = null, decimal acrescimo = 0, decimal dimensaoLargura = 0, decimal dimensaoAltura = 0,
            decimal dimensaoProfundidade = 0, Guid ideMovimentoProdutoParaAtualizar = default(Guid),
            Entity.Models.View.FuncionarioViewModels.FuncionarioForComissaoViewModel vendedor2 = null, int filialCodigoEstoque = 0, bool quantidadeComoValor = false)
        {
            if (quantidadeComoValor && produto.Venda_Por_Preco && valorCampanha.isNotZero()) qtde = (qtde / valorCampanha).getRound(3);
            Movimento_Produto emEdicao = ideMovimentoProdutoParaAtualizar.isNotEmpty()
                ? movimento.Produtos.FirstOrDefault(i => i.Ide.Equals(ideMovimentoProdutoParaAtualizar))
                : null;
            if (emEdicao != null) movimento.Produtos.Remove(emEdicao);

            string processo = agruparItens && emEdicao == null ? comportamento : Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription();
            Movimento_Produto linha;
            try
            {
                linha = addOutgoingItem(movimento, produto, vendedor, qtde, tabela, processo, 0, prodSemEstoque, permiteValorZero, false,
                    valorCampanha, modeloEnum, composicao, strComplemento, true, valorFinal, null, false, addMedicao,
                    acrescimo_valor: acrescimo, desconto_valor: descValor, movimentoAcertoEmprestimoVendedor: vendedor2, filial__Codigo: filialCodigoEstoque);
            }
            catch
            {
                // The line being edited goes back as it was when the new one is refused.
                if (emEdicao != null) movimento.Produtos.Add(emEdicao);
                throw;
            }

            linha.SomaComissao = blnSomaTotalComissao;
            linha.Valor_Final = linha.getValorFinalComComissao;
            linha.DimensaoLargura = dimensaoLargura;
            linha.DimensaoAltura = dimensaoAltura;
            linha.DimensaoProfundidade = dimensaoProfundidade;
            if (emEdicao != null)
            {
                // The new line's input lines take the place of the edited line's.
                emEdicao.getInsumos(movimento).ForEach(i => i.Tipo = Movimento_Produto.TIPO.INDUSTRIA_CANCELADO.toStringDescription());
                linha.getInsumos(movimento).ForEach(i => i.Relacionado__Ide = emEdicao.Ide);
                linha.Ide = emEdicao.Ide;
                linha.Linha = emEdicao.Linha;
                linha.xPed = emEdicao.xPed;
                linha.nItemPed = emEdicao.nItemPed;
            }

            if (fixarFrete && movimentoTransportadora != null)
            {
                copyTransportadora(movimentoTransportadora, movimento);
                calcFreteItens(movimento, true);
            }
            else movimento.calcTotais();
            return linha;
        }

        /// <summary>
        /// Copies the carrier and freight data of one movement onto another (the carrier fixed on
        /// the sale screen, carried to the next sales): carrier, its document and address, plate,
        /// volumes, weights, who pays the freight and its value.
        /// </summary>
        public static void copyTransportadora(Movimento origem, Movimento destino)
        {
            if (origem == null || destino == null) return;
            destino.Transportadora_ID = origem.Transportadora_ID;
            destino.Transp_Por = origem.Transp_Por;
            destino.Transp_Fisica_Juridica = origem.Transp_Fisica_Juridica;
            destino.Transp_CNPJ = origem.Transp_CNPJ;
            destino.Transp_Nome = origem.Transp_Nome;
            destino.Transp_Tipo_IE = origem.Transp_Tipo_IE;
            destino.Transp_IE = origem.Transp_IE;
            destino.Transp_Endereco = origem.Transp_Endereco;
            destino.Transp_Numero = origem.Transp_Numero;
            destino.Transp_Complemento = origem.Transp_Complemento;
            destino.Transp_Bairro = origem.Transp_Bairro;
            destino.Transp_Cidade = origem.Transp_Cidade;
            destino.Transp_UF = origem.Transp_UF;
            destino.TransportadoraCep = origem.TransportadoraCep;
            destino.Transp_Placa = origem.Transp_Placa;
            destino.Transp_Placa_UF = origem.Transp_Placa_UF;
            destino.Transp_RNTC = origem.Transp_RNTC;
            destino.Transp_Qtde = origem.Transp_Qtde;
            destino.Transp_Especie = origem.Transp_Especie;
            destino.Transp_Marca = origem.Transp_Marca;
            destino.Transp_Numeracao = origem.Transp_Numeracao;
            destino.Peso_Liquido = origem.Peso_Liquido;
            destino.Peso_Bruto = origem.Peso_Bruto;
            destino.Frete_Tipo = origem.Frete_Tipo;
            destino.Pagamento_Frete = origem.Pagamento_Frete;
            destino.Valor_Frete = origem.Valor_Frete;
        }

        /// <summary>
        /// The line a stock transfer writes on its exit or entry movement: the product's quantity
        /// at its unit value, of the movement's branch, typed by the movement's side of the
        /// transfer (its operation type).
        /// </summary>
        public static Movimento_Produto getTransferenceItem(Movimento movimento, Transferencia_Produto transfProd, bool semEstoque)
        {
            var mp = new Movimento_Produto
            {
                Ide = Guid.NewGuid(),
                Tipo = (movimento.Tipo_Operacao.Equals(Operacao.TIPO.TRANSFERENCIA_SAIDA.toStringDescription()) ? Movimento_Produto.TIPO.SAIDA : Movimento_Produto.TIPO.ENTRADA).toStringDescription(),
                Movimento__Ide = movimento.Ide,
                Filial = movimento.Filial,
                Linha = Movimento_ProdutoBLL.getTotalLinhas(movimento, false) + 1,
                Produto = transfProd.Produto,
                Qtde = transfProd.Qtde,
                Valor_Unit = transfProd.Valor_Unit,
                Vendedor = movimento.Vendedor,
                Tabela_Preco = movimento.TabelaPreco,
                Data_Lancamento = DateTime.Now
            };
            mp.Valor_Total = (mp.Qtde * mp.Valor_Unit).getRound(2);
            mp.Valor_Final = mp.Valor_Total;
            if (!semEstoque && movimento.isSaida()) Estoque_AtualBLL.checkEstoque(mp, movimento.Filial__Codigo);
            return mp;
        }

        #endregion

        #region Contagem de estoque

        /// <summary>A new stock count of the logged-in branch (see newContagem(Filial, string)).</summary>
        public static Movimento newContagem(string comportamento) => newContagem(Login.get.Filial, comportamento);

        /// <summary>
        /// A new, unsaved stock count of the branch: "A" (or its name) sets the stock to what is
        /// counted, "I" adds what is counted to it.
        /// </summary>
        public static Movimento newContagem(Filial filial, string comportamento)
        {
            var movimento = new Movimento
            {
                Ide = Guid.NewGuid(),
                Tipo = TIPO_MOVIMENTO.CONTAGEM.toStringDescription(),
                Filial = filial,
                Data = DateTime.Now,
                Vendedor = Login.get.User,
                Operador = Login.get.User,
                Contagem_Comportamento = comportamentoContagem(comportamento)
            };
            return movimento;
        }

        /// <summary>A count loaded without its lines (as its search reopens it) takes the lines saved on it.</summary>
        internal static void carregarLinhasContagem(Movimento movimento)
        {
            if (movimento.Produtos.isEmpty())
                movimento.Produtos = Movimento_ProdutoBLL.listByMovimentoForContagem(movimento.Ide);
        }

        private static TIPO_CONTAGEM tipoContagem(Movimento movimento) =>
            movimento.Contagem_Comportamento.Equals(TIPO_CONTAGEM.INCREMENTAR.toString()) ? TIPO_CONTAGEM.INCREMENTAR : TIPO_CONTAGEM.ATUALIZAR;

        private static string comportamentoContagem(string comportamento)
        {
            if (comportamento.isEmpty()) return TIPO_CONTAGEM.ATUALIZAR.toString();
            if (comportamento.Length == 1) return comportamento.ToUpper();
            TIPO_CONTAGEM tipo;
            return Enum.TryParse(comportamento, true, out tipo) ? tipo.toString() : TIPO_CONTAGEM.ATUALIZAR.toString();
        }

        /// <summary>
        /// A counted product on the count: a new line, or the product's line not removed, changed by the rule
        /// (ATUALIZAR replaces the counted quantity, INCREMENTAR adds to it). isAddLast only adds
        /// the line to the movement's list (the caller saves it). A count loaded without its lines
        /// (as its search reopens it) takes the lines saved on it first.
        /// </summary>
        public static Movimento_Produto addInventoryItem(Movimento movimento, Produto produto, decimal qtde, TIPO_ATUALIZACAO_ITEM tipoAtualizacao, TabelaPreco tabela = null, bool isAddLast = false)
        {
            if (movimento.isEfetivado()) throw new ExceptionFP("A contagem já está efetivada.");
            if (produto == null || produto.Ide.isEmpty()) throw new ExceptionFP("Produto não encontrado.");
            carregarLinhasContagem(movimento);
            var linha = movimento.Produtos.FirstOrDefault(i => i.Produto.Ide.Equals(produto.Ide) && i.ProdutoGrade__Ide.Equals(produto.SelectedGrade.Ide) && i.Status != Registro.Status.Apagado.toInt() && i.isNotCancelado());

            if (linha == null)
            {
                linha = new Movimento_Produto
                {
                    Ide = Guid.NewGuid(),
                    Tipo = Movimento_Produto.TIPO.ENTRADA.toStringDescription(),
                    Movimento__Ide = movimento.Ide,
                    Filial = movimento.Filial,
                    Linha = Movimento_ProdutoBLL.getTotalLinhas(movimento, false) + 1,
                    Produto = produto,
                    Vendedor = movimento.Vendedor,
                    Tabela_Preco = tabela ?? movimento.TabelaPreco,
                    Valor_Unit = tabela == null ? 0 : produto.getPrecoTabela(tabela),
                    Data_Lancamento = DateTime.Now
                };
                movimento.Produtos.Add(linha);
            }

            linha.Qtde_Estoque_Atual = Estoque_AtualBLL.get(movimento.Filial__Codigo, produto).Qtde;
            linha.setContagemDigitado(qtde, tipoAtualizacao, tipoContagem(movimento));
            linha.Valor_Total = (linha.Qtde * linha.Valor_Unit).getRound(2);
            linha.Valor_Final = linha.Valor_Total;
            if (!isAddLast && movimento.Ide.isNotEmpty())
            {
                saveOnlyMovimentoWithGenSeq(movimento, true);
                Movimento_ProdutoBLL.save(linha, false);
            }
            return linha;
        }

        /// <summary>
        /// Posts a stock count: for each product counted, the stock becomes what was counted
        /// (behaviour A) or grows by it (I); each line records the stock it found; then the
        /// count is marked posted. Saves the count first. The lines posted are those saved on the
        /// count (whatever part of them the caller holds, as a page of the count screen's grid),
        /// less the removed ones, and those not saved yet; a line the caller also added to the
        /// list (isAddLast) counts once.
        /// </summary>
        public static Movimento efetivarContagem(Movimento movimento)
        {
            if (movimento.isEfetivado()) throw new ExceptionFP("A contagem já está efetivada.");
            bool atualizar = !movimento.Contagem_Comportamento.Equals(TIPO_CONTAGEM.INCREMENTAR.toString());

            var salvas = Movimento_ProdutoBLL.listByMovimentoForContagem(movimento.Ide);
            var idesSalvas = new HashSet<Guid>(salvas.Select(i => i.Ide));
            movimento.Produtos = salvas.Concat(movimento.Produtos.Where(i => !idesSalvas.Contains(i.Ide))).ToList();

            saveOnlyMovimentoWithGenSeq(movimento, true);
            var linhas = movimento.Produtos.Where(i => i.Status != Registro.Status.Apagado.toInt() && i.isEntrada()).Distinct().ToList();
            foreach (var grupo in linhas.GroupBy(i => new { i.Produto.Ide, Grade = i.ProdutoGrade__Ide }))
            {
                var produto = grupo.First().Produto;
                var estoque = Estoque_AtualBLL.get(movimento.Filial__Codigo, produto);
                decimal contado = grupo.Sum(i => i.Contagem_Digitado);
                foreach (var linha in grupo)
                {
                    linha.Qtde_Estoque_Atual = estoque.Qtde;
                    linha.setContagemDigitado(linha.Contagem_Digitado, TIPO_ATUALIZACAO_ITEM.ATUALIZAR, tipoContagem(movimento));
                    linha.Movimento__Ide = movimento.Ide;
                    Movimento_ProdutoBLL.setaDadosDeEfetivacao(linha, true, false);
                    Movimento_ProdutoBLL.save(linha, false);
                }
                if (produto.Controlar_Estoque || estoque.Ide.isNotEmpty())
                {
                    estoque.Qtde = atualizar ? contado : estoque.Qtde + contado;
                    Estoque_AtualBLL.save(estoque);
                }
            }

            movimento.Efetivado = true;
            movimento.Efetivado_Data = DateTime.Now;
            movimento.Funcionario_Efetivacao = Login.get.copyUser;
            movimento.EfetivadoEstoque = true;
            movimento.EfetivadoEstoqueData = DateTime.Now;
            updateEfetivar(movimento);
            return movimento;
        }

        public static Movimento efetivarContagemTransaction(Movimento movimento)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                efetivarContagem(movimento);
                DbHelper.instance.Commit();
                return movimento;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// The count item sent by the mobile app: its product is found by code and added (the
        /// quantity replaces or adds by the app's rule). Returns an error text, empty when added.
        /// </summary>
        public static string addItemContagemForMobileTransaction(Movimento movimento, ContagemEstoqueForAddItemInputModel inputModel)
            => addItensContagemForMobileTransaction(movimento, new List<ContagemEstoqueForAddItemInputModel> { inputModel });

        /// <summary>
        /// The count items the mobile app sends together, added to the count all or none (one
        /// transaction). Returns an error text, empty when all were added.
        /// </summary>
        public static string addItemContagemForMobileTransaction(Movimento movimento, ContagemEstoqueForAddItemForMobileInputModel inputModel)
            => addItensContagemForMobileTransaction(movimento, inputModel.Itens);

        private static string addItensContagemForMobileTransaction(Movimento movimento, List<ContagemEstoqueForAddItemInputModel> itens)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                var salvo = get(movimento.Ide);
                if (salvo.Ide.isNotEmpty()) { salvo.Vendedor = movimento.Vendedor; movimento = salvo; }
                foreach (var inputModel in itens ?? new List<ContagemEstoqueForAddItemInputModel>())
                {
                    var produto = ProdutoBLL.getOnlyProduto(inputModel.Produto__Ide);
                    if (produto.Ide.isEmpty()) throw new ExceptionFP("Produto não encontrado.");
                    produto.SelectedGrade.Ide = inputModel.ProdutoGrade__Ide;
                    addInventoryItem(movimento, produto, inputModel.Qtde, (TIPO_ATUALIZACAO_ITEM)inputModel.TipoAtualizacaoItem);
                }
                DbHelper.instance.Commit();
                return string.Empty;
            }
            catch (Exception ex)
            {
                DbHelper.instance.Rollback();
                return ex.Message;
            }
        }

        /// <summary>
        /// Sets the price the mobile count reports for each product on the count's price table
        /// (unit value of the counted line). Returns an error text, empty when done.
        /// </summary>
        public static string ajustePrecoContagemForMobileTransaction(List<ContagemEstoqueForAddItemInputModel> itens)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                foreach (var item in itens)
                {
                    var preco = ProdutoPrecoBLL.getOrCreate(item.Produto__Ide, item.TabelaPreco__Ide);
                    preco.Preco = item.Preco;
                    ProdutoPrecoBLL.updatePrecoAndDataAlteracao(preco);
                }
                DbHelper.instance.Commit();
                return string.Empty;
            }
            catch (Exception ex)
            {
                DbHelper.instance.Rollback();
                return ex.Message;
            }
        }

        #endregion

        #region Estoque, descontos, frete e impostos

        /// <summary>
        /// Refuses the sale when any controlled product lacks stock for what the movement takes
        /// (its sale lines not yet posted with their add-ons, kit and combination parts, as the
        /// posting takes them), summed per product, size/colour item and the branch the posting
        /// takes it from: a manufactured product by its inputs (per unit, or once a line "sem
        /// multiplicar"), a kit or combination by its parts; a product whose stock is not
        /// controlled takes nothing. Given a line, only what it takes is checked: a line of the
        /// movement (an add) with what the other lines take of the same; one not on it (an add-on
        /// hung on its main line, pai; a composition being tried) alone.
        /// </summary>
        public static void checkEstoque(Movimento movimento, Movimento_Produto linha = null, Movimento_Produto pai = null)
        {
            var aBaixar = new List<(Produto Produto, decimal Qtde, int Filial)>();
            if (linha != null && (pai == null || baixaEstoque(pai.Produto) && linha.isAdicionalTipoComOuComSem())) addABaixar(aBaixar, linha, pai, movimento.Filial__Codigo);
            var daLinha = aBaixar.Select(i => (i.Produto.Ide, i.Produto.SelectedGrade?.Ide ?? Guid.Empty, i.Filial)).ToList();
            if (linha == null || movimento.Produtos.Contains(linha))
                movimento.Produtos.Where(i => i.isSaida() && !i.Efetivado_Estoque && i != linha).ToList().ForEach(i => addABaixar(aBaixar, i, null, movimento.Filial__Codigo));
            foreach (var item in aBaixar.GroupBy(i => (i.Produto.Ide, i.Produto.SelectedGrade?.Ide ?? Guid.Empty, i.Filial)).Where(i => linha == null || daLinha.Contains(i.Key)))
                Estoque_AtualBLL.checkEstoque(new Movimento_Produto { Produto = item.First().Produto, Qtde = item.Sum(i => i.Qtde) }, item.Key.Filial);
        }

        /// <summary>Whether the posting (Estoque_AtualBLL.inventoryAdjustment) takes a line of the product: its stock controlled, or a manufactured service.</summary>
        static bool baixaEstoque(Produto produto) => produto.Controlar_Estoque || produto.isServico() && produto.Fabricado;

        /// <summary>
        /// What the posting (Estoque_AtualBLL.setBaixaItemAndRelacionados) takes for a line and its
        /// parts, times its parent's quantity: at the line's "Filial efetiva estoque", else the
        /// movement's branch (filial); an input where its stock row at that branch points.
        /// </summary>
        static void addABaixar(List<(Produto Produto, decimal Qtde, int Filial)> aBaixar, Movimento_Produto item, Movimento_Produto pai, int filial)
        {
            if (pai == null && !baixaEstoque(item.Produto)) return;
            var qtde = item.Qtde * (pai?.Qtde ?? 1);
            var filialLinha = item.FilialEfetivaEstoque.isNotZero() ? item.FilialEfetivaEstoque : filial;
            if (item.Produto.Fabricado && !item.Composicao.BaixarEstoque)
                aBaixar.AddRange(item.Composicao.InsumosAtivos.Select(i => (i.Produto, i.Qtde * (item.Composicao.TipoBaixaComposicao == ProdutoComposicao.TIPO_BAIXA.POR_UNIDADE.toInt() ? qtde : 1),
                    Estoque_AtualBLL.getEstoque__FilialEfetivaEstoque(filialLinha, i.Produto) is int efetiva && efetiva.isGreaterThanZero() ? efetiva : filialLinha)));
            else if (!item.Produto.UtilizaKit && !item.Produto.Combinado) aBaixar.Add((item.Produto, qtde, filialLinha));
            item.AdicionaisKitCombinadosNaoCanceladosTipoCom.ForEach(i => addABaixar(aBaixar, i, item, filial));
        }

        /// <summary>
        /// A discount on the whole sale or entry (desconto false, or a negative value: a
        /// surcharge), spread over its items (an entry's entry lines) in proportion to their
        /// totals; it replaces the items' discounts (a surcharge, their surcharges).
        /// </summary>
        public static void aplicaDescontoVenda(Movimento movimento, decimal valor, decimal percentual = 0, bool desconto = true)
        {
            var itens = movimento.ProdutosOnlyEntradaSaida.Where(i => movimento.isEntrada() ? i.isEntrada() : i.isSaida()).ToList();
            decimal total = itens.Sum(i => i.Valor_Total);
            if (total.isZero()) return;
            if (valor.isZero() && percentual.isNotZero()) valor = total.calcValorDesconto(percentual);
            if (valor.isLessThanZero()) { valor = -valor; desconto = !desconto; }
            if (!desconto)
            {
                rateia(itens, valor, (i, v) => i.Valor_Outro = v);
                calcImpostoItens(movimento, itens);
                return;
            }
            itens.ForEach(i => i.Desc_Valor = 0);
            diluirDesconto(movimento, valor.calcPercByValor(total, 6), valor);
        }

        /// <summary>
        /// Spreads valorTotal over the sale items (an entry's entry lines) at this percentage of
        /// each item's total (rounded to 2 places); the rounding difference goes to the largest
        /// item so the items add up to valorTotal exactly. Example: 10.00 over 30.00 and 70.00
        /// gives 3.00 and 7.00.
        /// </summary>
        public static void diluirDesconto(Movimento movimento, decimal percentual, decimal valorTotal)
        {
            var itens = movimento.ProdutosOnlyEntradaSaida.Where(i => (movimento.isEntrada() ? i.isEntrada() : i.isSaida()) && i.Valor_Total.isGreaterThanZero()).ToList();
            if (!itens.Any()) return;
            decimal distribuido = 0;
            foreach (var item in itens)
            {
                decimal parte = item.Valor_Total.calcValorDesconto(percentual, 2, MidpointRounding.AwayFromZero);
                item.Desc_Valor += parte;
                distribuido += parte;
            }
            var maior = itens.OrderByDescending(i => i.Valor_Total).First();
            maior.Desc_Valor += valorTotal - distribuido;
            calcImpostoItens(movimento, itens);
        }

        /// <summary>
        /// Spreads the movement's freight over its items (not the ones picked up in store) in
        /// proportion to their totals; assumirInformado keeps the freight as typed, else it is
        /// the customer's (fixed value and percentage) when the customer has one, as typed when
        /// not; reducao lowers each item's discount instead.
        /// </summary>
        public static void calcFreteItens(Movimento movimento, bool assumirInformado = true, bool reducao = false, List<Guid> itensNaoCalcFrete = null)
        {
            // itensNaoCalcFrete: the Ides of the items picked up in store, which bear no freight.
            var itens = movimento.ProdutosOnlyEntradaSaida.Where(i => itensNaoCalcFrete == null || !itensNaoCalcFrete.Contains(i.Ide)).ToList();
            // The item's final value carries its freight (as getTotal_Com_Impostos does): remade without it.
            movimento.ProdutosOnlyEntradaSaida.ForEach(i => { i.Valor_Frete = 0; i.Valor_Final = i.getValorFinalComComissao; });
            decimal total = itens.Sum(i => i.Valor_Total);
            decimal frete = assumirInformado || (movimento.Cli_For.Frete_Valor.isZero() && movimento.Cli_For.Frete_Perc.isZero()) ? movimento.Valor_Frete : movimento.calcValorFreteCliente();
            if (total.isZero() || frete.isZero()) { calcImpostoItens(movimento, itens); return; }
            rateia(itens, frete, (i, v) => i.Valor_Frete = v);
            calcImpostoItens(movimento, itens);
            movimento.Valor_Frete = frete;
        }

        /// <summary>Spreads a value over the items by their totals; the rounding rest goes to the largest item.</summary>
        private static void rateia(List<Movimento_Produto> itens, decimal valor, Action<Movimento_Produto, decimal> setValor)
        {
            decimal total = itens.Sum(i => i.Valor_Total);
            decimal distribuido = 0;
            foreach (var item in itens)
            {
                decimal parte = decimal.Round(valor * item.Valor_Total / total, 2, MidpointRounding.AwayFromZero);
                setValor(item, parte);
                distribuido += parte;
            }
            var maior = itens.OrderByDescending(i => i.Valor_Total).First();
            setValor(maior, decimal.Round(valor * maior.Valor_Total / total, 2, MidpointRounding.AwayFromZero) + valor - distribuido);
        }

        /// <summary>Spreads the payment forms' discount (FormaPagamentoTotalDesconto) over the sale items.</summary>
        public static void calcFormaPagamentoDescontoItens(Movimento movimento)
        {
            var itens = movimento.ProdutosOnlyEntradaSaida.Where(i => i.isSaida() && i.Valor_Total.isGreaterThanZero()).ToList();
            itens.ForEach(i => i.FormaPagamentoDesconto = 0);
            if (itens.Any() && movimento.FormaPagamentoTotalDesconto.isNotZero())
                rateia(itens, movimento.FormaPagamentoTotalDesconto, (i, v) => i.FormaPagamentoDesconto = v);
            calcImpostoItens(movimento, itens);
        }

        /// <summary>Spreads the payment forms' interest (FormaPagamentoTotalJuros) over the sale items.</summary>
        public static void calcFormaPagamentoJurosItens(Movimento movimento, bool salvar = false, bool recalcularImpostos = false)
        {
            var itens = movimento.ProdutosOnlyEntradaSaida.Where(i => i.isSaida() && i.Valor_Total.isGreaterThanZero()).ToList();
            itens.ForEach(i => i.FormaPagamentoJuros = 0);
            if (itens.Any() && movimento.FormaPagamentoTotalJuros.isNotZero())
                rateia(itens, movimento.FormaPagamentoTotalJuros, (i, v) => i.FormaPagamentoJuros = v);
            calcImpostoItens(movimento, itens);
            if (recalcularImpostos) recalculoDeImposto(movimento);
            if (salvar) save(movimento, verificarEstoque: false);
        }

        /// <summary>Spreads the CresceVendas voucher discount over the sale items.</summary>
        public static void calcFormaPagamentoValeComprasItens(Movimento movimento)
        {
            var itens = movimento.ProdutosOnlyEntradaSaida.Where(i => i.isSaida() && i.Valor_Total.isGreaterThanZero()).ToList();
            itens.ForEach(i => i.DescontoValeComprasCresceVendas = 0);
            if (itens.Any() && movimento.TotalDescontoValeComprasCresceVendas.isNotZero())
                rateia(itens, movimento.TotalDescontoValeComprasCresceVendas, (i, v) => i.DescontoValeComprasCresceVendas = v);
            calcImpostoItens(movimento, itens);
        }

        /// <summary>
        /// The lines' final values and the movement's totals remade after their amounts changed (the
        /// add, a discount, a promotion, the payment forms' shares, the freight): a sale line whose
        /// product's tax class has a rule for the sale first takes the taxes "Recalcular impostos"
        /// gives it, so the sale is charged and invoiced with the taxes of its net value.
        /// </summary>
        public static void calcImpostoItens(Movimento movimento, List<Movimento_Produto> linhas)
        {
            var calculadas = linhas.Where(i => i.isSaida() && !i.AlteradoXml && i.Produto.ClasseImposto.Ide.isNotEmpty()
                && ClasseImpostoOperacaoBLL.get(i.Produto.ClasseImposto.Ide, movimento.Operacao.Codigo, movimento.Cli_For.UF).Ide.isNotEmpty()).ToList();
            calculadas.ForEach(i => new CalculadoraImpostoStrategyBLL().calcularImposto(movimento, i));
            linhas.ForEach(i => i.Valor_Final = i.getValorFinalComComissao);
            if (calculadas.Any()) calcImposto(ref movimento);
            movimento.calcTotais();
        }

        /// <summary>Recomputes each item's taxes by its tax class and the operation (items changed from an XML keep theirs).</summary>
        public static void recalculoDeImposto(Movimento movimento)
        {
            var calculadora = new CalculadoraImpostoStrategyBLL();
            foreach (var item in movimento.ProdutosOnlyEntradaSaida.Where(i => !i.AlteradoXml))
            {
                calculadora.calcularImposto(movimento, item);
                item.Valor_Final = item.getValorFinalComComissao;
            }
            calcImposto(ref movimento);
            movimento.calcTotais();
        }

        /// <summary>Before an NFS-e is sent: the services' ISS (and withholdings) recomputed.</summary>
        public static void recalculateImpostoIssAntesEnviarNfse(Movimento movimento)
        {
            var calculadora = new CalculadoraImpostoStrategyBLL();
            foreach (var item in movimento.ServicosOnlyEntradaSaida.Where(i => !i.AlteradoXml))
                calculadora.calcularImposto(movimento, item);
            movimento.calcTotais();
        }

        #endregion

        #region Cliente e vendedores

        /// <summary>
        /// Changes the movement's customer: their required price table (recomputing the items),
        /// their discount and surcharge percentages, commissioned parties when
        /// clienteComissionado, the freight kind given (tipoFrete) and freight when calcularFrete;
        /// saves when salvar. A refused stock check or save leaves the movement as it was.
        /// </summary>
        public static Movimento changeClienteMovimento(Movimento movimento, Cli_For cliente, bool verificarEstoque = false, bool salvar = false,
            bool clienteComissionado = false, bool calcularFrete = false, int? tipoFrete = null)
        {
            if (movimento.isEfetivado()) throw new ExceptionFP("Não é possível alterar o cliente de um movimento efetivado.");
            var (antes, linhas) = ((movimento.Cli_For, movimento.Frete_Tipo, movimento.TabelaPreco, movimento.ClienteComissionado1, movimento.Valor_Frete), guardaLinhas(movimento, i => i.isEntradaOuSaida()));
            movimento.Cli_For = cliente;
            if (tipoFrete.HasValue) movimento.Frete_Tipo = tipoFrete.Value;
            if (cliente.Tabela_Obrigatoria.Ide.isNotEmpty() && cliente.Tabela_Obrigatoria.Ide.isNotEquals(movimento.TabelaPreco.Ide))
            {
                movimento.TabelaPreco = cliente.Tabela_Obrigatoria;
                foreach (var item in movimento.ProdutosOnlyEntradaSaida.Where(i => i.isSaida() && i.Relacionado__Ide.isEmpty()))
                {
                    Movimento_ProdutoBLL.carregaObjsProdutos(item.Produto);
                    item.Tabela_Preco = cliente.Tabela_Obrigatoria;
                    item.Valor_Unit = Movimento_ProdutoBLL.getPrecoCobrado(item, cliente.Tabela_Obrigatoria);
                    new Movimento_ProdutoBLL().calcularTotais(movimento, item, true);
                }
            }
            if (clienteComissionado && cliente.ClienteComissionadoPadrao__Ide.isNotEmpty())
                movimento.ClienteComissionado1 = Cli_ForBLL.get(cliente.ClienteComissionadoPadrao__Ide);
            if (calcularFrete) calcFreteItens(movimento, false);
            movimento.calcTotais();
            try
            {
                if (verificarEstoque) checkEstoque(movimento);
                if (salvar && movimento.Ide.isNotEmpty()) save(movimento, verificarEstoque: false);
            }
            catch
            {
                (movimento.Cli_For, movimento.Frete_Tipo, movimento.TabelaPreco, movimento.ClienteComissionado1, movimento.Valor_Frete) = antes;
                linhas();
                movimento.calcTotais();
                throw;
            }
            return movimento;
        }

        /// <summary>The customer the mobile app picked, by code, on the stored movement (saved).</summary>
        public static Movimento changeClienteMovimentoDroid(long clienteCodigo, Guid ideMovimento)
        {
            var movimento = getAndValidMovimento(ideMovimento);
            var cliente = Cli_ForBLL.get(clienteCodigo);
            if (cliente.Ide.isEmpty()) throw new ExceptionFP("Cliente não encontrado.");
            return changeClienteMovimento(movimento, cliente, false, true);
        }

        /// <summary>Fills each item's second seller from the movement's when the item has none.</summary>
        public static void fillVendedores2(Movimento movimento)
        {
            if (movimento.Vendedor2 == null || movimento.Vendedor2__Ide.isEmpty()) return;
            foreach (var item in movimento.Produtos.Where(i => i.Vendedor2 == null || i.Vendedor2.Ide.isEmpty()))
                item.Vendedor2 = movimento.Vendedor2;
        }

        #endregion
    }
}
