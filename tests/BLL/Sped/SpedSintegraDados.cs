/*
 * Builds the fixture data the SPED tests read, saving it straight through the DAL classes. The
 * constructor saves a city, a country, a branch under a code from Livre, three participants, two
 * products with their own grades, a sale and a purchase operation and the first three notes, whose
 * totals movimento sets by hand. maisNotas, bolo, pisCst05 and pisMeioCentavo add notes to the
 * same branch through item and nota, where item works out each line's taxes and
 * Movimento.calcTotais adds the totals. They can only run after the constructor, since they reuse
 * its branch, products, participants, operations, city and country. Every note is effected on its
 * own date, and each sale gets a Movimento_NFe row.
 */
using System;
using System.Collections.Generic;
using DAL;
using Entity;
using Util.Extensions;

namespace Tests.BLL.Sped
{
    /// <summary>
    /// One month of a branch of its own (a code no other test uses) on the SQL Server stand-in: two
    /// NF-e sales (101: 2 x 10.00 and 1 x 30.00; 102: 1 x 10.00) and one purchase typed in from a
    /// supplier's NF-e (555: 10 x 5.00), all of CST 00 at 17% ICMS, in January 2024.
    /// The SPED/SINTEGRA movement query joins each movement to its five DF-e rows, each item to
    /// its product's grade, size, colour and CEST, inner: a movement without a DF-e of a kind
    /// points at the empty row (Ide 00000000-...), which Base.sql holds.
    /// </summary>
    public class SpedSintegraDados
    {
        /// <summary>
        /// Set once by the constructor; the tests read them to build expected lines, as in
        /// part(d.Cliente1) or d.Caneta.Codigo.
        /// </summary>
        public readonly Filial Filial;
        public readonly Cli_For Cliente1, Cliente2, Fornecedor;
        public readonly Produto Caneta, Caderno;
        public readonly Movimento Venda1, Venda2, Compra;

        /// <summary>
        /// Fim is the last second of 31 January, so a note of that day at any hour falls in the
        /// period.
        /// </summary>
        public static readonly DateTime Inicio = new DateTime(2024, 1, 1), Fim = new DateTime(2024, 1, 31, 23, 59, 59);

        public SpedSintegraDados()
        {
            Tests.DAL.ArqIDLocal.write();
            // Every other code is derived from this one: with 70000, customers 700001 to 700004,
            // products "7000001" onward, operations 70000 and 70001.
            int codigo = Livre.codigo("Grupo,Operacao,Filial", 70000, 20000);

            // Each fixture saves its own city, whose name carries the code, while Cod_Cidade stays
            // 4205407, the code the expected 0000 and 0150 lines show.
            cidade = new Cidades { Ide = Guid.NewGuid(), Cidade = "FLORIANOPOLIS T" + codigo, UF = "SC", Cod_UF = 42, Cod_Cidade = 4205407 };
            new CidadesDAL().save(cidade);
            // Code 1058 is what 0150 prints, padded, as 01058.
            pais = new Pais { Ide = Guid.NewGuid(), Codigo = 1058, Codigo__Pais = "1058", Nome = "BRASIL" };
            new PaisDAL().save(pais);

            // Documents are saved with punctuation and the expected records show digits only, as
            // CNPJ 12.345.678/0001-95 becomes 12345678000195.
            Filial = new Filial
            {
                Codigo = codigo, Nome = "LOJA TESTE", Razao = "LOJA TESTE LTDA", Fantasia = "LOJA", CNPJ = "12.345.678/0001-95", Inscricao_Estadual = "251.234.567",
                Inscricao_Municipal = "", UF = "SC", Cidade = cidade.Cidade, Endereco = "RUA A", Num = "100", Comp = "SALA 1", Bairro = "CENTRO", CEP = "88000-000",
                Telefone = "(48) 3333-4444", Email = "loja@teste.com", Contato = "JOAO",
                RegimeTributario = global::Entity.Enumerators.DfeEnumerators.RegimeTributarioEnumerator.Normal.toInt(),
                Nome_Contador = "MARIA CONTADORA", CPF_Contador = "123.456.789-09", CRC_Contador = "SC012345", CEP_Contador = "88000-100", Endereco_Contador = "RUA C",
                Numero_Contador = "1", Bairro_Contador = "CENTRO", Telefone_Contador = "4833330000", Email_Contador = "maria@contab.com",
                Cidade_Contador = cidade.Cidade, UF_Contador = "SC", Ind_Perfil = Filial.PERFIL_APRESENTACAO_SPED.PERFIL_A.toInt(), Ind_Atividade = 1
            };
            new FilialDAL().save(Filial);

            // Cliente2 is a natural person with a CPF, no state registration and a non-contributor
            // Tipo_IE; the other two are legal entities and contributors.
            Cliente1 = cliFor(codigo * 10 + 1, "CLIENTE UM LTDA", "98.765.432/0001-10", "254.000.111", Cli_For.FISICA_JURIDICA.JURIDICA, cidade, pais);
            Cliente2 = cliFor(codigo * 10 + 2, "CLIENTE DOIS", "111.444.777-35", "", Cli_For.FISICA_JURIDICA.FISICA, cidade, pais);
            Fornecedor = cliFor(codigo * 10 + 3, "FORNECEDOR SA", "11.222.333/0001-81", "253.999.888", Cli_For.FISICA_JURIDICA.JURIDICA, cidade, pais);

            var unidade = new UnidadeMedida { Ide = Guid.NewGuid(), Codigo = "UN", Nome = "UNIDADE" };
            new UnidadeMedidaDAL().save(unidade);
            var grupo = new Grupo { Ide = Guid.NewGuid(), Codigo = codigo, Nome = "PAPELARIA" };
            new GrupoDAL().save(grupo);
            // Product codes are the branch code with a two-digit suffix: 01 CANETA and 02 CADERNO
            // here, 03 GRAMPEADOR and 04 BOLO later.
            Caneta = produto(codigo + "01", "CANETA AZUL", "96081000", unidade, grupo);
            Caderno = produto(codigo + "02", "CADERNO", "48202000", unidade, grupo);

            // One sale and one purchase operation per fixture; nota picks between them by the
            // movement's direction, not by CFOP.
            venda = new Operacao { Ide = Guid.NewGuid(), Codigo = codigo, Nome = "VENDA", Entrada_Saida = "S", Tipo = Operacao.TIPO.VENDA.toStringDescription() };
            compra = new Operacao { Ide = Guid.NewGuid(), Codigo = codigo + 1, Nome = "COMPRA", Entrada_Saida = "E", Tipo = Operacao.TIPO.COMPRA.toStringDescription() };
            new OperacaoDAL().save(venda);
            new OperacaoDAL().save(compra);

            // Each tuple is product, quantity, unit price and CFOP: 101 is 2 x 10.00 + 1 x 30.00 =
            // 50.00, with ICMS 3.40 + 5.10 = 8.50.
            Venda1 = movimento(Movimento.TIPO_MOVIMENTO.SAIDA, venda, Cliente1, new DateTime(2024, 1, 10), 101, (Caneta, 2m, 10m, 5102), (Caderno, 1m, 30m, 5102));
            Venda2 = movimento(Movimento.TIPO_MOVIMENTO.SAIDA, venda, Cliente2, new DateTime(2024, 1, 15), 102, (Caneta, 1m, 10m, 5102));
            Compra = movimento(Movimento.TIPO_MOVIMENTO.ENTRADA, compra, Fornecedor, new DateTime(2024, 1, 5), 555, (Caneta, 10m, 5m, 1102));
        }

        /// <summary>
        /// Null until maisNotas saves them.
        /// </summary>
        public Cli_For Cliente3;
        public Movimento Venda201, Venda202, Venda203, Nfce301, Compra556, Compra557;
        /// <summary>
        /// Kept so that the later methods can reuse the constructor's operations, city and country.
        /// </summary>
        Operacao venda, compra;
        Cidades cidade;
        Pais pais;
        /// <summary>The next NF-e nota saves is cancelled.</summary>
        bool cancelada;

        /// <summary>
        /// More notes of the month, saved with their items' values as a sale keeps them (the
        /// item's final value carries its freight, ICMS ST and IPI; the note's totals add the
        /// items): NF-e 201 (CANETA 2 x 10.00 CST 00 / 5102, CADERNO 20.00 CST 60 / 5405), NF-e 202
        /// (CANETA 3 x 10.00, 3.00 discount, 5.00 freight: 32.00), NF-e 203 cancelled (a customer
        /// and a product in a unit of its own), NFC-e 301 (30.00: 10.00 cash, 20.00 card), purchase 556 (CANETA 10 x 5.00,
        /// CST 10 / 1403, ICMS ST 3.40, IPI 10 %: 58.40) and purchase 557 (CADERNO 20.00, no IPI).
        /// Sales' PIS/COFINS CST 01 at 1.65 / 7.6 %, purchases' CST 50 (credit).
        /// </summary>
        public SpedSintegraDados maisNotas()
        {
            // The fourth customer code after the constructor's +1 to +3.
            Cliente3 = cliFor(Filial.Codigo * 10L + 4, "CLIENTE TRES LTDA", "04.252.011/0001-10", "254.000.222", Cli_For.FISICA_JURIDICA.JURIDICA, cidade, pais);
            // CADERNO at CST 60 gets no ICMS base, rate or value from item.
            Venda201 = nota(Movimento.TIPO_MOVIMENTO.SAIDA, Cliente1, new DateTime(2024, 1, 20), 201, 55, null, item(Caneta, 2, 10, 5102, "00"), item(Caderno, 1, 20, 5405, "60"));
            // The 3.00 discount lowers item's tax base to 27.00, and the 5.00 freight enters
            // Valor_Final through getTotal_Com_Impostos.
            Venda202 = nota(Movimento.TIPO_MOVIMENTO.SAIDA, Cliente2, new DateTime(2024, 1, 21), 202, 55, m => m.Frete_Tipo = global::Entity.Enumerators.MovimentoEnumerators.TipoFreteEnumerator.Emitente.toInt(),
                item(Caneta, 3, 10, 5102, "00", i => { i.Desc_Valor = 3; i.Valor_Frete = 5; }));
            // Read by the next nota call only, which clears it after saving that note's NF-e, so
            // 203 alone is cancelled.
            cancelada = true;
            // A unit of its own, CX, used only by the cancelled note's product.
            var caixa = new UnidadeMedida { Ide = Guid.NewGuid(), Codigo = "CX", Nome = "CAIXA" };
            new UnidadeMedidaDAL().save(caixa);
            Venda203 = nota(Movimento.TIPO_MOVIMENTO.SAIDA, Cliente3, new DateTime(2024, 1, 22), 203, 55, null, item(produto(Filial.Codigo + "03", "GRAMPEADOR", "84729010", caixa, Caneta.objGrupo), 1, 10, 5102, "00"));
            // Modelo 65 makes nota link the row through NFCe_Identificador instead of
            // NFe_Identificador.
            Nfce301 = nota(Movimento.TIPO_MOVIMENTO.SAIDA, Cliente2, new DateTime(2024, 1, 23), 301, 65, null, item(Caneta, 3, 10, 5102, "00"));
            // This ajuste runs inside item before the tax values are set; the 3.40 ST and 5.00 IPI
            // on 50.00 make the 58.40 the expected C190 shows.
            Compra556 = nota(Movimento.TIPO_MOVIMENTO.ENTRADA, Fornecedor, new DateTime(2024, 1, 6), 556, 55, null, item(Caneta, 10, 5, 1403, "10", i =>
            {
                i.Base_ICMS_ST = 70; i.ICMS_Perc_ST = 17; i.Valor_ICMS_ST = 3.40m; i.IcmsStSomaTotal = true;
                i.IPI_CST = "00"; i.Perc_IPI = 10; i.Base_IPI = 50; i.Valor_IPI = 5;
            }));
            // IPI_CST 03 with no IPI base or value: CADERNO's 20.00 enters without IPI.
            Compra557 = nota(Movimento.TIPO_MOVIMENTO.ENTRADA, Fornecedor, new DateTime(2024, 1, 7), 557, 55, null, item(Caderno, 1, 20, 1102, "00", i => i.IPI_CST = "03"));
            // Two payment lines of the NFC-e, 10.00 and 20.00, that C100's payment indicator is
            // read from.
            new Movimento_FinanceiroDAL().save(new Movimento_Financeiro { Ide = Guid.NewGuid(), Movimento__Ide = Nfce301.Ide, Linha = 1, Tipo = "D", Valor = 10 });
            new Movimento_FinanceiroDAL().save(new Movimento_Financeiro { Ide = Guid.NewGuid(), Movimento__Ide = Nfce301.Ide, Linha = 2, Tipo = "T", Valor = 20 });
            // Returns this so a test can write new SpedSintegraDados().maisNotas().
            return this;
        }

        /// <summary>
        /// NF-e 401 of BOLO x 3 at 20.00, manufactured of 2 CANETA per unit of the kind given,
        /// split on the invoice: its input line holds 2 CANETA per unit, as the sale stores it.
        /// </summary>
        public Movimento bolo(ProdutoComposicao.TIPO_BAIXA tipo)
        {
            // BOLO takes CANETA's unit and group and, because a kind is passed, is saved as
            // manufactured with a composition row.
            var bolo = produto(Filial.Codigo + "04", "BOLO", "19059090", Caneta.Unidade, Caneta.objGrupo, tipo);
            var nota401 = nota(Movimento.TIPO_MOVIMENTO.SAIDA, Cliente1, new DateTime(2024, 1, 25), 401, 55, null, item(bolo, 3, 20, 5101, "00"));
            // Quantity 2 is the per-unit input, not the 6 taken for 3 BOLO, and the unit price is
            // zero.
            var insumo = item(Caneta, 2, 0, 5101, "00");
            (insumo.Movimento__Ide, insumo.Linha, insumo.Relacionado__Ide, insumo.Tipo) = (nota401.Ide, 2, nota401.Produtos[0].Ide, Movimento_Produto.TIPO.INDUSTRIA.toStringDescription());
            new Movimento_ProdutoDAL().save(insumo);
            return nota401;
        }

        /// <summary>
        /// NF-e 501: CANETA 1 x 10.00 CST 00 / 5102, taxed for COFINS (CST 01 at 7.6 %) while its
        /// PIS is CST 05 at a zero rate.
        /// </summary>
        public Movimento pisCst05()
        {
            // Only PIS changes, to CST 05 at 0 %; COFINS stays CST 01 at 7.6 %.
            var i = item(Caneta, 1, 10, 5102, "00", j => { j.PIS_CST = "05"; j.PIS_Perc = 0; });
            // item works out Valor_PIS at 1.65 % whatever PIS_Perc holds (0,16 here), so it is
            // zeroed afterwards.
            i.Valor_PIS = 0;
            return nota(Movimento.TIPO_MOVIMENTO.SAIDA, Cliente1, new DateTime(2024, 1, 24), 501, 55, null, i);
        }

        /// <summary>
        /// NF-e 601: CANETA 1 x 10.00 CST 00 / 5102, its PIS 1.65 % (0.165) stored rounded half up
        /// (0.17), as the tax calculator stores it.
        /// </summary>
        public Movimento pisMeioCentavo()
        {
            var i = item(Caneta, 1, 10, 5102, "00");
            // item's Math.Round rounds the tie 0.165 to even, giving 0,16, so the half-up 0,17 is
            // set after it.
            i.Valor_PIS = 0.17m;
            return nota(Movimento.TIPO_MOVIMENTO.SAIDA, Cliente1, new DateTime(2024, 1, 24), 601, 55, null, i);
        }

        /// <summary>
        /// Builds an unsaved item: CFOPs below 5000 get PIS/COFINS CST 50 and the rest CST 01, and
        /// ajuste runs before the taxes so that a discount set there lowers the base.
        /// </summary>
        static Movimento_Produto item(Produto produto, decimal qtde, decimal unitario, int cfop, string cst, Action<Movimento_Produto> ajuste = null)
        {
            var i = new Movimento_Produto
            {
                Ide = Guid.NewGuid(), Produto = produto, Qtde = qtde, Valor_Unit = unitario, Valor_Total = qtde * unitario, CFOP = cfop, ICMS_CST = cst, Origem_Mercadoria = 0,
                PIS_CST = cfop < 5000 ? "50" : "01", COFINS_CST = cfop < 5000 ? "50" : "01", PIS_Perc = 1.65m, COFINS_Perc = 7.6m
            };
            i.Produto__Codigo_Grade = produto.SelectedGrade.Codigo;
            ajuste?.Invoke(i);
            // With 3 x 10.00 and a 3.00 discount the base is 27.00, giving ICMS 4,59, PIS 0,45 and
            // COFINS 2,05.
            var baseImposto = i.Valor_Total - i.Desc_Valor;
            if (cst != "60")
            {
                // The ICMS rate is always 17 % here, whatever ajuste set.
                i.Base_ICMS = baseImposto; i.ICMS_Perc = 17; i.Valor_ICMS = Math.Round(baseImposto * 0.17m, 2);
            }
            i.Base_PIS = i.Base_COFINS = baseImposto;
            // Math.Round rounds halves to even: a 30.00 base gives PIS 0.495 → 0,50, and a 10.00
            // base gives 0.165 → 0,16.
            i.Valor_PIS = Math.Round(baseImposto * 0.0165m, 2); i.Valor_COFINS = Math.Round(baseImposto * 0.076m, 2);
            // getTotal_Com_Impostos reads the tax fields set above, so this step must stay last.
            i.Valor_Final = i.getTotal_Com_Impostos;
            return i;
        }

        /// <summary>A note saved as the sale or the purchase keeps it: its totals from its items (Movimento.calcTotais).</summary>
        Movimento nota(Movimento.TIPO_MOVIMENTO tipo, Cli_For cliFor, DateTime data, int numero, int modelo, Action<Movimento> ajuste, params Movimento_Produto[] itens)
        {
            var operacao = tipo == Movimento.TIPO_MOVIMENTO.SAIDA ? venda : compra;
            var m = new Movimento { Ide = Guid.NewGuid(), Sequencia = numero, Tipo = tipo.toStringDescription(), Data = data, Filial__Codigo = Filial.Codigo, Operacao__Ide = operacao.Ide, Operacao__Codigo = operacao.Codigo, Cli_For__Ide = cliFor.Ide, Efetivado = true, Efetivado_Data = data };
            ajuste?.Invoke(m);
            // Lines are numbered from 1 in the order the items are passed.
            int linha = 0;
            foreach (var i in itens)
            {
                i.Movimento__Ide = m.Ide; i.Linha = ++linha;
                i.Tipo = (tipo == Movimento.TIPO_MOVIMENTO.SAIDA ? Movimento_Produto.TIPO.SAIDA : Movimento_Produto.TIPO.ENTRADA).toStringDescription();
                // Each item is saved before its movement, tied to it through m.Ide.
                new Movimento_ProdutoDAL().save(i);
                m.Produtos.Add(i);
            }
            // calcTotais adds the items held in m.Produtos, so it must follow the loop.
            m.calcTotais();
            if (tipo == Movimento.TIPO_MOVIMENTO.SAIDA)
            {
                // Sales get a Movimento_NFe carrying the model, number, key and the cancelled
                // flag; purchases get the supplier's note fields on the movement instead.
                var nfe = new Movimento_NFe
                {
                    Ide = Guid.NewGuid(), Movimento__Ide = m.Ide, Filial = Filial.Codigo, Modelo = modelo, Serie = 1, Numero_Nota = numero, Codigo_Status = 100, Tipo_Emissao = 1, Protocolo_Autorizacao = "14224000000" + numero,
                    Chave_Acesso = "42240112345678000195" + modelo + "0010000" + numero.ToString().PadLeft(5, '0') + "1" + "12345678" + "9",
                    Data_Emissao = data, Data_Autorizacao = data, Data_Saida = data, Cancelado = cancelada
                };
                cancelada = false;
                new Movimento_NFeDAL().save(nfe);
                if (modelo == 65) m.NFCe_Identificador = nfe.Ide; else m.NFe_Identificador = nfe.Ide;
            }
            else
            {
                m.Nota_Entrada = numero;
                m.Nota_Entrada_Modelo = 55;
                m.Nota_Entrada_Serie = 1;
                m.Nota_Entrada_Chave_Acesso = "4224011122233300018155001000000" + numero + "1123456789";
                m.Nota_Entrada_Emissao = data;
            }
            // The movement is saved last, once its totals and its note fields are set.
            new MovimentoDAL().save(m);
            return m;
        }

        /// <summary>
        /// Every participant gets the same street, number and district plus the fixture's city and
        /// country; Tipo_IE follows the kind of person.
        /// </summary>
        Cli_For cliFor(long codigo, string nome, string documento, string inscricao, Cli_For.FISICA_JURIDICA pessoa, Cidades cidade, Pais pais)
        {
            var c = new Cli_For
            {
                Ide = Guid.NewGuid(), Codigo = codigo, Nome = nome, CNPJ = documento, Inscricao = inscricao, FisicaJuridica = pessoa.toStringDescription(),
                Tipo_IE = pessoa == Cli_For.FISICA_JURIDICA.JURIDICA ? global::Entity.Enumerators.DfeEnumerators.TipoIe.CONTRIBUINTE.toStringDescription() : global::Entity.Enumerators.DfeEnumerators.TipoIe.NAO_CONTRIBUINTE.toStringDescription()
            };
            c.Endereco = "RUA B"; c.Numero = "5"; c.Bairro = "CENTRO"; c.UF = cidade.UF; c.Cidade = cidade.Cidade; c.Pais = pais;
            new Cli_ForDAL().save(c);
            return c;
        }

        Produto produto(string codigo, string nome, string ncm, UnidadeMedida unidade, Grupo grupo, ProdutoComposicao.TIPO_BAIXA? fabricado = null)
        {
            // Fabricado is true exactly when a composition kind is passed.
            var p = new Produto { Ide = Guid.NewGuid(), Codigo = codigo, Nome = nome, NCM = ncm, Unidade = unidade, objGrupo = grupo, Tipo = Produto.TIPO.NORMAL.toStringDescription(), Fabricado = fabricado != null };
            new ProdutoDAL().save(p);
            // Its own grade (code = product code); no composition, as the product window saves it.
            var grade = new ProdutoGrade { Ide = Guid.NewGuid(), Produto__Ide = p.Ide, Produto__Codigo = p.Codigo, Codigo = p.Codigo };
            // The grade code equals the product code, and item copies it into
            // Produto__Codigo_Grade.
            new ProdutoGradeDAL().save(grade);
            p.SelectedGrade = grade;
            if (fabricado != null) new ProdutoComposicaoDAL().save(new ProdutoComposicao { Ide = Guid.NewGuid(), Produto = p, TipoBaixaComposicao = (int)fabricado });
            return p;
        }

        /// <summary>
        /// The constructor's path: every item is CST 00 at 17 % ICMS with PIS/COFINS CST 01 but no
        /// PIS/COFINS values, and the totals are summed here instead of by calcTotais.
        /// </summary>
        Movimento movimento(Movimento.TIPO_MOVIMENTO tipo, Operacao operacao, Cli_For cliFor, DateTime data, int numero, params (Produto produto, decimal qtde, decimal unitario, int cfop)[] itens)
        {
            var m = new Movimento { Ide = Guid.NewGuid(), Sequencia = numero, Tipo = tipo.toStringDescription(), Data = data, Filial__Codigo = Filial.Codigo, Operacao__Ide = operacao.Ide, Operacao__Codigo = operacao.Codigo, Cli_For__Ide = cliFor.Ide, Efetivado = true, Efetivado_Data = data };
            decimal total = 0, icms = 0;
            int linha = 0;
            foreach (var i in itens)
            {
                var valor = i.qtde * i.unitario;
                var mp = new Movimento_Produto
                {
                    Ide = Guid.NewGuid(), Movimento__Ide = m.Ide, Linha = ++linha, Tipo = (tipo == Movimento.TIPO_MOVIMENTO.SAIDA ? Movimento_Produto.TIPO.SAIDA : Movimento_Produto.TIPO.ENTRADA).toStringDescription(),
                    Produto = i.produto, Qtde = i.qtde, Valor_Total = valor, Valor_Final = valor, CFOP = i.cfop, ICMS_CST = "00", Origem_Mercadoria = 0,
                    Base_ICMS = valor, ICMS_Perc = 17, Valor_ICMS = Math.Round(valor * 0.17m, 2), PIS_CST = "01", COFINS_CST = "01"
                };
                mp.Produto__Codigo_Grade = i.produto.SelectedGrade.Codigo;
                new Movimento_ProdutoDAL().save(mp);
                total += valor; icms += mp.Valor_ICMS;
            }
            // All three totals equal the items' sum, so for 101 they are 20.00 + 30.00 = 50.00.
            m.Total_Final = m.Total_Produtos = m.Base_ICMS = total;
            m.Valor_ICMS = icms;
            if (tipo == Movimento.TIPO_MOVIMENTO.SAIDA)
            {
                // These NF-e rows are always model 55, and Cancelado is never set on them.
                var nfe = new Movimento_NFe
                {
                    Ide = Guid.NewGuid(), Movimento__Ide = m.Ide, Filial = Filial.Codigo, Modelo = 55, Serie = 1, Numero_Nota = numero, Codigo_Status = 100, Tipo_Emissao = 1,
                    Chave_Acesso = "42240112345678000195550010000" + numero.ToString().PadLeft(5, '0') + "1" + "12345678" + "9",
                    Data_Emissao = data, Data_Autorizacao = data, Data_Saida = data
                };
                new Movimento_NFeDAL().save(nfe);
                m.NFe_Identificador = nfe.Ide;
            }
            else
            {
                m.Nota_Entrada = numero;
                m.Nota_Entrada_Modelo = 55;
                m.Nota_Entrada_Serie = 1;
                m.Nota_Entrada_Chave_Acesso = "4224011122233300018155001000000" + numero + "1123456789";
                m.Nota_Entrada_Emissao = data;
            }
            new MovimentoDAL().save(m);
            return m;
        }
    }
}
