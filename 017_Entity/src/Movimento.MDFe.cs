/*
 * Builds the fiscal identifiers of a Movimento (NF-e, NFS-e and DPS access keys), derives its
 * percentages, status texts and emission type, and checks whether a product may be added. It also
 * builds grouped distribution report rows and fills carrier data from the logged-in branch. The
 * larger part assembles an MDF-e through the MovMDFe list: loading and unloading cities, route
 * UFs, drivers, ANTT texts and standalone notes. Each add method runs a private validator that
 * throws ExceptionFP before appending an entry, and entries are tied back through Movimento__Ide.
 * So Ide must be set first, which startMDFeMovimento does before adding the first loading city.
 */
using Entity.Enumerators.MovimentoEnumerators;
using Entity.Models.View.FuncionarioViewModels;
using Entity.Reports;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using static Entity.Movimento_Delivery_Status;

namespace Entity
{
    public partial class Movimento : ICloneable
    {
        /// <summary>
        /// Builds the NF-e access key by concatenating, in order: UF code, issue year and month,
        /// branch CNPJ, model (2 digits), series (3), note number (9), emission type, the branch
        /// system code and the branch code (2). It then appends the check digit that
        /// Dados_NFe.genDigitoVerificadorNFe computes over that string.
        /// </summary>
        public String genChave_AcessoNF()
        {
            // A branch code or note number of zero would give a meaningless key, so generation
            // stops with an exception.
            if (this.Filial.Codigo == 0 || this.Dados_NFe.Numero_Nota == 0)
                throw new Exception("Erro ao gerar Chave de Acesso para NFe");

            String chave = this.Filial.Cidades.Cod_UF.ToString() +
                           this.Dados_NFe.Data_Emissao.Date.ToString("yyMM") +
                           this.Filial.getFormatCNPJ(true) +
                           this.Dados_NFe.Modelo.ToString("00") +
                           this.Dados_NFe.Serie.ToString("000") +
                           this.Dados_NFe.Numero_Nota.ToString("000000000") +
                           this.Dados_NFe.Tipo_Emissao.ToString() +
                           this.Filial.getCodigo_SistemaNF +
                           this.Filial.Codigo.ToString("00");

            // The digit is computed over the key without it, so it must be appended last.
            int digito = this.Dados_NFe.genDigitoVerificadorNFe(chave);
            chave += digito.ToString();
            return chave;
        }

        /// <summary>
        /// Builds the NFS-e key from city and environment, a fixed literal, tax regime, CNPJ, the
        /// note number formatted to 13 positions with '0', issue year and month, emission type,
        /// system code and branch code. It then appends the same check digit routine used for the
        /// NF-e key.
        /// </summary>
        public String genChaveAcessoNfse()
        {
            if (this.Filial.Codigo.isZero() || this.Dados_NFe.Numero_Nota.isZero())
                throw new Exception("Erro ao gerar Chave de Acesso para NFe");

            String chave = (this.Filial.Cidades.Cod_Cidade + this.Filial.NfseAmbiente).ToString() +
                          "2" +//serie dps
                          this.Filial.RegimeTributario +
                          this.Filial.getFormatCNPJ(true) +
                          this.Dados_NFe.Numero_Nota.ToString().formatString(13, '0', false, true) +
                          this.Dados_NFe.Data_Emissao.Date.ToString("yyMM") +
                          this.Dados_NFe.Tipo_Emissao.ToString() +
                          this.Filial.getCodigo_SistemaNF +
                          this.Filial.Codigo.ToString("00");

            int digito = this.Dados_NFe.genDigitoVerificadorNFe(chave);
            chave += digito.ToString();
            return chave;
        }

        /// <summary>
        /// Builds the DPS identifier from city code, registration type, CNPJ, series formatted to 5
        /// positions and NfseDps formatted to 15. No guard and no check digit are applied, unlike
        /// the two key methods above.
        /// </summary>
        public string genChaveAcessoDps()
        {
            string chave = this.Filial.Cidades.Cod_Cidade.ToString();

            // Legal entities get "2" and all others "1".
            string tpInscFed = this.Filial.isPessoaJuridica() ? "2" : "1";
            
            string inscFed = this.Filial.getFormatCNPJ(true);
            
            string serie = this.Dados_NFe.Serie.ToString().formatString(5, '0', false, true);
            
            string numDps = this.Dados_NFe.NfseDps.ToString().formatString(15, '0', false, true);

            return chave + tpInscFed + inscFed + serie + numDps;
        }


        /// <summary>
        /// Discount percentage over Total_Produtos, combining Total_Desconto with the
        /// payment-method discount, rounded to 2 places. Example: products 200, discounts 15 + 5
        /// gives 20 / 200 * 100 = 10.00. When products are zero or less it returns 0 instead of
        /// dividing.
        /// </summary>
        public decimal getTotalDescontoPerc => Total_Produtos.isGreaterThanZero() ? ((this.Total_Desconto + this.FormaPagamentoTotalDesconto) / Total_Produtos * 100M).getRound(2, TipoArredondamento.ARREDONDAR) : 0;

        /// <summary>
        /// Same rule as the discount percentage, using Total_Promocao alone. Example: 30 over 120
        /// gives 25.00.
        /// </summary>
        public decimal getTotalPromocaoPerc => Total_Produtos.isGreaterThanZero() ? (Total_Promocao / Total_Produtos * 100M).getRound(2, TipoArredondamento.ARREDONDAR) : 0;

        public DateTime getDataHoraAtual => DateTime.Now;

        /// <summary>
        /// Checks whether a product may be added, in a fixed order. The first failing check throws
        /// ExceptionFP with a user message, so later checks are not reached.
        /// </summary>
        public void validAddProduto(Produto selProduto, decimal ptotal, bool prodSemEsotque, decimal dcmEstoqueAtual, decimal qtde, bool existeComposicaoProd)
        {
            if (selProduto.Insumo)
                throw new ExceptionFP("Não é permitido a venda de insumos!");
            if (Vendedor.Codigo.Equals(0))
                throw new ExceptionFP("É obrigatório informar o vendedor do produto!");
            if (!(this.Operacao.Codigo > 0))
                throw new ExceptionFP("Selecione uma operação");
            if (string.IsNullOrEmpty(selProduto.Codigo))
                throw new ExceptionFP("Selecione um produto");
            if (ptotal <= 0M)
                throw new ExceptionFP("Preço final do produto deve ser superior  a zero");
            if (string.IsNullOrEmpty(this.Cli_For.UF))
                throw new ExceptionFP("Cliente não possui UF, portanto não é possível determinar os impostos");
            // Manufactured products need a registered composition, which the caller reports
            // through existeComposicaoProd.
            if (selProduto.Fabricado)
                if (!existeComposicaoProd)
                    throw new ExceptionFP("Não há composição para o produto selecionado. Vá até a tela de composições e efetue o cadastro");
            // The stock check is skipped when the product may sell without stock. Otherwise the
            // stock may reach zero but not go below it. Example: stock 5 and qty 5 passes; qty 6
            // gives -1 and throws.
            if (!prodSemEsotque)
                if (dcmEstoqueAtual - qtde < 0M)
                    throw new ExceptionFP("Produto não possui estoque suficiente");
        }

        /// <summary>
        /// Maps the two flags to a status text. A movement that is not Efetivado counts as not
        /// effective whatever Desefetivado holds; Efetivado with Desefetivado counts as reversed.
        /// </summary>
        public String getStringStatusMovimento
        {
            get
            {
                if (this.Efetivado && !this.Desefetivado)
                    return TIPO_BUSCA_MOVIMENTO.EFETIVADOS.toStringDescription().ToUpper();
                else if (!this.Efetivado)
                    return TIPO_BUSCA_MOVIMENTO.NAO_EFETIVADOS.toStringDescription().ToUpper();
                else
                    return TIPO_BUSCA_MOVIMENTO.DESEFETIVADOS.toStringDescription().ToUpper();
            }
        }

        public String getSituacaoPgto
        {
            get
            {
                return Efetivado ? "Pago" : "Pendente";
            }
        }

        /// <summary>
        /// Builds one report row per item. Each row already carries the value and quantity totals
        /// of all items sharing its branch-standard code. Example: code A with quantities 2 and 3
        /// gives two rows, each with QtdeTotal 5.
        /// </summary>
        public List<Rel_Pedido_Distribuicao> toRel_Pedido_Distribuicao(bool agrupar)
        {
            List<Rel_Pedido_Distribuicao> lista = new List<Rel_Pedido_Distribuicao>();

            foreach (var item in this.ProdutosOnlyEntradaSaida)
            {
                var filter = this.ProdutosOnlyEntradaSaida.Where(i => i.Produto.getCodigo_PadraoFilial.Equals(item.Produto.getCodigo_PadraoFilial)).ToList();

                var row = new Rel_Pedido_Distribuicao()
                {
                    Codigo = item.Produto.getCodigo_PadraoFilial,
                    Nome = item.Produto.getNome,
                    Valor_Unit = item.Valor_Unit,
                    Valor_Total = filter.Sum(i => i.Valor_Total),
                    QtdeTotal = filter.Sum(i => i.Qtde),
                    MaskQtde = item.Produto.getMaskQtde,
                    MaskValor = item.Produto.getMaskValor,
                    Filial__Codigo = item.Pedido_Filial,
                    Qtde = item.Qtde,
                };
                lista.Add(row);
            }

            // Grouping keeps the first row of each code. Its totals cover the whole code, while
            // Qtde and Valor_Unit are those of that first item only.
            if (agrupar)
                lista = lista.GroupBy(i => i.Codigo).Select(i => i.FirstOrDefault()).ToList();

            // Rows are always sorted by product name, grouped or not.
            lista = lista.OrderBy(i => i.Nome).ToList();

            return lista;
        }

        /// <summary>
        /// Copies the carrier fields from the logged-in branch, marking the carrier as a legal
        /// entity ("J"). Values come from Login.get.Filial, not from this movement's own Filial.
        /// </summary>
        public void setarDadosDeEntregadorPelaFilial()
        {
            try
            {
                Transp_Por = 'E'.ToString();
                Transp_Nome = Login.get.Filial.Nome;
                Transp_Fisica_Juridica = "J";
                Transp_CNPJ = Login.get.Filial.CNPJ;
                Transp_Tipo_IE = Login.get.Filial.Tipo_IE;
                Transp_IE = Login.get.Filial.Inscricao_Estadual;

                Transp_Endereco = Login.get.Filial.Endereco;
                Transp_Numero = Login.get.Filial.Num;
                Transp_Complemento = Login.get.Filial.Comp;
                Transp_Bairro = Login.get.Filial.Bairro;
                Transp_Cidade = Login.get.Filial.Cidade;
                Transp_UF = Login.get.Filial.UF;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public TIPO_EMISSAO getTipoEmissao
        {
            // Pre-sale when neither an NF-e nor an NFC-e number exists, fiscal as soon as either
            // has one.
            get => (this.NFe.Numero_Nota.Equals(0) && this.NFCe.Numero_Nota.Equals(0)) ? TIPO_EMISSAO.PRE_VENDA : Movimento.TIPO_EMISSAO.FISCAL;
            set
            {

            }
        }

        /// <summary>
        /// For Sintegra, a movement counts as fiscal only if it has an NF-e or NFC-e number and
        /// Nota_Entrada is zero. Anything else is pre-sale.
        /// </summary>
        public TIPO_EMISSAO getTipoEmissaoSintegra => ((this.NFe.Numero_Nota.isNotZero() || this.NFCe.Numero_Nota.isNotZero()) && this.Nota_Entrada.isZero()) ? TIPO_EMISSAO.FISCAL : TIPO_EMISSAO.PRE_VENDA;

        public bool isOrdemServico() => this.Operacao.Permite_Abertura_OS;

        public bool isNotOrdemServico() => !this.isOrdemServico();

        public bool isContagemEstoque() => Tipo.Equals(TIPO_MOVIMENTO.CONTAGEM.toStringDescription());

        public bool isSemFrete() => Frete_Tipo.Equals(TipoFreteEnumerator.SemFrete.toInt());

        public void copyItensXml(Movimento obj)
        {
            int linha = ProdutosOnlyEntradaSaidaAjusteComplementar.OrderByDescending(i => i.Linha).Select(i => (int?)i.Linha).FirstOrDefault() ?? 0;
            foreach (var item in obj.ProdutosOnlyEntradaSaidaAjusteComplementar)
            {
                linha += 1;
                item.Linha = linha;
                this.Produtos.Add(item);
            }

            calcTotais();
        }

        public bool isDelivery() => !this.isNotDelivery();

        /// <summary>
        /// A movement is not a delivery when Delivery_Status is SEM_DELIVERY or CANCELADO. Every
        /// other status counts as delivery.
        /// </summary>
        public bool isNotDelivery() => new List<int> {
            DELIVERY_STATUS.SEM_DELIVERY.toInt(),
            DELIVERY_STATUS.CANCELADO.toInt()
        }.Contains(this.Delivery_Status);

        /// <summary>
        /// True only when three conditions all hold. The sale is a delivery or has freight. The
        /// customer has no CNPJ/CPF, or the main address fails the NF-e address check. The active
        /// Gourmet or PDV configuration enables NFC-e without CPF for deliveries.
        /// </summary>
        public bool isDeliverySemCpf()
        {
            return (isDelivery() || this.getValor_Frete.isGreaterThanZero())  //precisa ser delivery ou com regra de frete
                && (
                        this.Cli_For.CNPJ.isEmpty() ||
                        this.Cli_For.EnderecoPrincipal.isNotValidaEnderecoNFe()//nfe por recomendação RESP.TÉC 2022 a partir de Maio
                    )
                && ((Login.get.isGourmet() && Login.get.Gourmet.HabilitaNfceDeliverySemCpf) || //Emite NFC-e sem CPF
                    (Login.get.isPdv() && Login.get.PDV.HabilitaNfceDeliverySemCpf));//Emite NFC-e sem CPF
        }

        public bool isNotDeliverySemCpf() => !this.isDeliverySemCpf();

        /// <summary>
        /// Recomputes the note total the way the NF-e adds it up. Products minus discount and
        /// promotion and minus exempted ICMS, plus ICMS ST, freight, insurance, other costs, IPI
        /// and FCP ST.
        /// </summary>
        public decimal getTotalFinalByNfe => this.Total_Produtos - this.getTotalDescontoAndPromocao - Valor_ICMS_Desonerado + Valor_ICMS_ST + Valor_Frete +
                                             Valor_Seguro + Valor_Outro + Valor_IPI+
                                             vFCPST;

        /// <summary>
        /// Compares the stored Total_Final with the NF-e total. If the absolute gap, after removing
        /// the exempted ICMS, exceeds 0.1 it returns true. Example: Total_Final 100, NF-e total 90,
        /// exempted 10 gives 0, false; exempted 5 gives 5, true.
        /// </summary>
        public bool isIcmsDesoneradoDiminuir() => (this.Total_Final - this.getTotalFinalByNfe - Valor_ICMS_Desonerado).toPositiveValue() > 0.1M;

        //CASO O TOTAL IVA DA CONTA SEJA DIVERGENTE DO TOTAL ICMS ST EXCLUIDO DE DESONERACAO
        public bool isIcmsSTDesoneradoDiminuir()
        {
            // Exact comparison with no tolerance, unlike the 0.1 margin used for exempted ICMS.
            return (Total_Final - getTotalFinalByNfe) != ValorIcmsStDesonerado;
        }

        /// <summary>
        /// True when the gap between Total_Final and the NF-e total differs exactly from ICMS ST
        /// plus FCP ST.
        /// </summary>
        public bool isIcmsStSomarTotalNota() => (this.Total_Final - this.getTotalFinalByNfe) != (this.Valor_ICMS_ST + this.vFCPST);

        /// <summary>
        /// Obj que será responsável por iniciar e carregar dados mínimos para iniciar um movimento de entrada
        /// </summary>
        /// <param name="filial"></param>
        /// <param name="operacao"></param>
        /// <param name="cliente"></param>
        /// <param name="vendedor"></param>
        /// <param name="vendedor2"></param>
        public void initMovimentoForTroca(Filial filial, Operacao operacao, Cli_For cliente, Funcionario vendedor, FuncionarioForComissaoViewModel vendedor2)
        {
            // A fresh Ide is generated on every call, so calling this again produces a different
            // movement identity.
            this.Ide = Guid.NewGuid();
            this.Filial = filial;
            this.Operacao = operacao;
            this.Cli_For = cliente;
            this.Vendedor = vendedor;
            this.Vendedor2 = vendedor2;
            this.Tipo = TIPO_MOVIMENTO.ENTRADA.toStringDescription();
            this.Tipo_Operacao = operacao.Tipo;
        }

        /// <summary>
        /// Obj que será responsável por iniciar e carregar dados mínimos para iniciar um MDFe/DACTE
        /// </summary>
        /// <param name="genCarregamento"></param>
        public void startMDFeMovimento(bool genCarregamento = false)
        {
            this.Filial = Login.get.copyFilial;
            this.Ide = Guid.NewGuid();
            Data = DateTime.Now;
            Tipo = Movimento.TIPO_MOVIMENTO.MDFE.toStringDescription();
            this.Tipo_Operacao = Operacao.TIPO.MDF.toStringDescription();

            this.setTipo_NFe_Emissao = Movimento_NFe.MODELO.MDFE;

            // Must stay after the Ide assignment, because the new entry copies this.Ide into
            // Movimento__Ide.
            if (genCarregamento)
                this.addMDFeCarregamento(Login.get.Filial.Cidades);
        }

        /// <summary>
        /// A city needs a non-zero code and a non-empty Ide.
        /// </summary>
        private void validAddCidadeMDFe(Cidades cidade) 
        {
            if (cidade.Cod_Cidade.Equals(0) || cidade.Ide.isEmpty())
                throw new ExceptionFP("Cidade inválida");
        }

        /// <summary>
        /// Rejects changes to an effective movement and invalid cities. It also rejects a duplicate
        /// loading city, matched by name and UF ignoring case and accents. Cancelled entries are
        /// not counted, so a cancelled city can be added again.
        /// </summary>
        private void validAddCidadeCarregamento(Cidades cidade)
        {
            if (this.Efetivado)
                throw new ExceptionFP(MOVIMENTO_EFETIVADO);
            this.validAddCidadeMDFe(cidade);
            if (MovMDFe.Any(i =>
                    i.CidadeCarregamento.Cidade.equalsIgnoreCaseAccents(cidade.Cidade)
                    && i.CidadeCarregamento.UF.equalsIgnoreCaseAccents(cidade.UF)
                    && i.Tipo.Equals(MovimentoMDFe.TIPO.CIDADE_CARREGAMENTO.toInt())
                    && !i.Status.Equals(Util.Enumerators.Registro.Status.CANCELADO.toInt())))
            {
                throw new ExceptionFP("Cidade já foi adicionada");
            }
        }

        /// <summary>
        /// Validates, then appends a loading-city entry tied to this movement's Ide.
        /// </summary>
        public void addMDFeCarregamento(Cidades cidade)
        {
            this.validAddCidadeCarregamento(cidade);
            this.MovMDFe.Add(new MovimentoMDFe
            {
                Ide = Guid.NewGuid(),
                Movimento__Ide = this.Ide,
                Tipo = MovimentoMDFe.TIPO.CIDADE_CARREGAMENTO.toInt(),
                CidadeCarregamento = cidade,
            });
        }

        /// <summary>
        /// Unloading cities require at least one active note already on the MDF-e. The other rules
        /// match the loading-city validator, with duplicates detected among active unloading
        /// entries.
        /// </summary>
        private void validAddCidadeDescarregamento(Cidades cidade)
        {
            if (MDFeOnlyAtivosNotas.isEmpty())
                throw new ExceptionFP("Não existe uma nota adicionada");
            if (this.Efetivado)
                throw new ExceptionFP(MOVIMENTO_EFETIVADO);
            this.validAddCidadeMDFe(cidade);
            if (MovMDFe.Any(i =>
                    i.CidadeDescarregamento.Cidade.equalsIgnoreCaseAccents(cidade.Cidade)
                    && i.CidadeDescarregamento.UF.equalsIgnoreCaseAccents(cidade.UF)
                    && i.Tipo.Equals(MovimentoMDFe.TIPO.CIDADE_DESCARREGAMENTO.toInt())
                    && !i.Status.Equals(Util.Enumerators.Registro.Status.CANCELADO.toInt())))
            {
                throw new ExceptionFP("Cidade já foi adicionada");
            }
        }

        public void addMDFeDescarregamento(Cidades cidade)
        {
            this.validAddCidadeDescarregamento(cidade);
            this.MovMDFe.Add(new MovimentoMDFe
            {
                Ide = Guid.NewGuid(),
                Movimento__Ide = this.Ide,
                Tipo = MovimentoMDFe.TIPO.CIDADE_DESCARREGAMENTO.toInt(),
                CidadeDescarregamento = cidade,
            });
        }

        /// <summary>
        /// A route UF is refused when the MDF-e is effective or the UF is already active on the
        /// route. It is also refused when its description equals the origin UF (UFIniMDFe) or the
        /// destination UF (UFFimMDFe).
        /// </summary>
        private void validAddUFPercurso(int uf)
        {
            if (this.Efetivado)
                throw new ExceptionFP("MDF-e já efetivada.");
            if (MovMDFe.Any(i =>
                    i.UFPercurso.Equals(uf)
                    && i.Tipo.Equals(MovimentoMDFe.TIPO.INF_PERCURSO.toInt())
                    && !i.Status.Equals(Util.Enumerators.Registro.Status.CANCELADO.toInt())))
            {
                throw new ExceptionFP("UF já foi adicionada");
            }
            if (string.Equals(((UF)uf).toStringDescription(), this.UFIniMDFe))
                throw new ExceptionFP("UF de Origem não entra no percurso");
            if (string.Equals(((UF)uf).toStringDescription(), this.UFFimMDFe))
                throw new ExceptionFP("UF de Destino não entra no percurso");
        }

        /// <summary>
        /// Converts the UF description to the enum and stores the route entry by its integer value.
        /// </summary>
        public void addMDFePercurso(String uf) 
        {
            UF ufEnum = uf.getValueFromDescription<UF>();
            this.validAddUFPercurso(ufEnum.toInt());
            this.MovMDFe.Add(new MovimentoMDFe
            {
                Ide = Guid.NewGuid(),
                Movimento__Ide = this.Ide,
                Tipo = MovimentoMDFe.TIPO.INF_PERCURSO.toInt(),
                UFPercurso = ufEnum.toInt(),
            });
        }

        /// <summary>
        /// A driver is refused when the MDF-e is cancelled or closed, or when 10 active drivers
        /// already exist, so the eleventh is rejected. It is also refused for an empty name or a
        /// CPF without exactly 11 digits after stripping symbols. An invalid CPF, or the same name
        /// and CPF already active, is refused too.
        /// </summary>
        private void validAddCondutor(String nome, String cpf)
        {
            if (this.Dados_NFe.Cancelado)
                throw new ExceptionFP("MDF-e já foi desefetivado");
            if (this.Dados_NFe.Encerrado)
                throw new ExceptionFP("MDF-e já foi encerrado");
            if (!(this.MDFeOnlyAtivosCondutor.Count < 10))
                throw new ExceptionFP("Número máximo de condutores atingido");
            if (string.IsNullOrEmpty(nome))
                throw new ExceptionFP("Nome do condutor é obrigatório");
            if (!(cpf.removeCaracteresEspeciais().Length == 11))
                throw new ExceptionFP("CPF do condutor deve ter 11 números");
            if (Tool.isNotValidCpfCnpj(cpf))
                throw new ExceptionFP("CPF inválido");
            if (this.MovMDFe.Any(i =>
                    i.CondutorNome.Equals(nome)
                    && i.CondutorCPF.Equals(cpf)
                    && i.Tipo.Equals(MovimentoMDFe.TIPO.CONDUTOR.toInt())
                    && !i.Status.Equals(Util.Enumerators.Registro.Status.CANCELADO.toInt())))
            {
                throw new ExceptionFP("Nome e CPF do condutor já foi adicionado");
            }
        }

        /// <summary>
        /// The pendente flag is stored as given and is not checked by the validator.
        /// </summary>
        public void addMDFeCondutor(String nome, string cpf, bool pendente = false)
        {
            this.validAddCondutor(nome, cpf);
            this.MovMDFe.Add(new MovimentoMDFe
            {
                Ide = Guid.NewGuid(),
                Movimento__Ide = this.Ide,
                Tipo = MovimentoMDFe.TIPO.CONDUTOR.toInt(),
                CondutorNome = nome,
                CondutorCPF = cpf,
                CondutorPendente = pendente,
            });
        }

        /// <summary>
        /// Updates or inserts the single CIOT entry, stored in infANTT. An existing entry of this
        /// type, cancelled or not, is overwritten even with an empty value. A new entry is created
        /// only for a non-empty value.
        /// </summary>
        public void addMdfeCiot(String ciot)
        {
            MovimentoMDFe mdfe = this.MovMDFe.FirstOrDefault(i => i.Tipo.Equals(MovimentoMDFe.TIPO.Ciot.toInt()));
            if (mdfe != null)
                mdfe.infANTT = ciot;
            else if (ciot.isNotEmpty())
                this.MovMDFe.Add(new MovimentoMDFe()
                {
                    Ide = Guid.NewGuid(),
                    Movimento__Ide = this.Ide,
                    Tipo = MovimentoMDFe.TIPO.Ciot.toInt(),
                    infANTT = ciot,
                });
        }


        /// <summary>
        /// Same update-or-insert rule as CIOT, for the vale-pedágio entry, also stored in infANTT.
        /// </summary>
        public void addMdfeValePedagio(String valePedagio)
        {
            MovimentoMDFe mdfe = this.MovMDFe.FirstOrDefault(i => i.Tipo.Equals(MovimentoMDFe.TIPO.ValePedagio.toInt()));
            if (mdfe != null)
                mdfe.infANTT = valePedagio;
            else if (valePedagio.isNotEmpty())
                this.MovMDFe.Add(new MovimentoMDFe()
                {
                    Ide = Guid.NewGuid(),
                    Movimento__Ide = this.Ide,
                    Tipo = MovimentoMDFe.TIPO.ValePedagio.toInt(),
                    infANTT = valePedagio,
                });
        }

        /// <summary>
        /// Same update-or-insert rule, for the contract information entry.
        /// </summary>
        public void addMdfeInfoContrato(String infoContrato)
        {
            MovimentoMDFe mdfe = this.MovMDFe.FirstOrDefault(i => i.Tipo.Equals(MovimentoMDFe.TIPO.InfoContrato.toInt()));
            if (mdfe != null)
                mdfe.infANTT = infoContrato;
            else if (infoContrato.isNotEmpty())
                this.MovMDFe.Add(new MovimentoMDFe()
                {
                    Ide = Guid.NewGuid(),
                    Movimento__Ide = this.Ide,
                    Tipo = MovimentoMDFe.TIPO.InfoContrato.toInt(),
                    infANTT = infoContrato,
                });
        }

        /// <summary>
        /// Same update-or-insert rule, for the payment information entry.
        /// </summary>
        public void addMdfeInfoPagamento(String infoPagamento)
        {
            MovimentoMDFe mdfe = this.MovMDFe.FirstOrDefault(i => i.Tipo.Equals(MovimentoMDFe.TIPO.InfoPagamento.toInt()));
            if (mdfe != null)
                mdfe.infANTT = infoPagamento;
            else if (infoPagamento.isNotEmpty())
                this.MovMDFe.Add(new MovimentoMDFe()
                {
                    Ide = Guid.NewGuid(),
                    Movimento__Ide = this.Ide,
                    Tipo = MovimentoMDFe.TIPO.InfoPagamento.toInt(),
                    infANTT = infoPagamento,
                });
        }

        /// <summary>
        /// Adds a standalone note with its weight, value and unloading UF and city. It adds that
        /// city as an unloading entry when no active one with the same UF and name exists.
        /// </summary>
        public void addMDFeNotaAvulsa(String chaveNFe, decimal pesoTotalNota, decimal valorTotalNota, Cidades cidade)
        {
            MovimentoMDFe mdfe = new()
            {
                Ide = Guid.NewGuid(),
                Movimento__Ide = Ide,
                Tipo = MovimentoMDFe.TIPO.NOTA_AVULSA.toInt(),
                ChaveNFe = chaveNFe,
                PesoTotalCarga = pesoTotalNota,
                ValorCarga = valorTotalNota,
                UFDescarregamento = cidade.UF,
                CidadeNomeDescarregamento = cidade.Cidade,
            };
            // Validation runs on the built entry before it is added, so a refused note leaves
            // MovMDFe unchanged.
            this.validMDFeNotaAvulsa(mdfe);
            // The note is added before the unloading city, since validAddCidadeDescarregamento
            // refuses while MDFeOnlyAtivosNotas is empty.
            this.MovMDFe.Add(mdfe);
            if (!MDFeOnlyAtivos.Any(i =>
                    i.CidadeDescarregamento.UF.equalsIgnoreCaseAccents(mdfe.UFDescarregamento)
                    && i.CidadeDescarregamento.Cidade.equalsIgnoreCaseAccents(mdfe.CidadeNomeDescarregamento)
                    && i.Tipo.Equals(MovimentoMDFe.TIPO.CIDADE_DESCARREGAMENTO.toInt())))
            {
                addMDFeDescarregamento(cidade);
            }
        }

        /// <summary>
        /// A note is refused when the movement is effective, the key is already among active notes,
        /// or the key is not 44 characters long. It is also refused when the UF or city is empty,
        /// or when any active note has a different unloading UF. All notes of one MDF-e therefore
        /// share a single unloading UF.
        /// </summary>
        private void validMDFeNotaAvulsa(MovimentoMDFe mdfe)
        {
            if (Efetivado)
                throw new ExceptionFP(MOVIMENTO_EFETIVADO);
            if (this.MDFeOnlyAtivosNotas.Select(i => i.ChaveNFe).Contains(mdfe.ChaveNFe))
                throw new ExceptionFP("Chave já informada para esse MDF-e");
            if (mdfe.ChaveNFe.Length != 44)
                throw new ExceptionFP("Chave NF-e inválida");
            if (string.IsNullOrEmpty(mdfe.UFDescarregamento))
                throw new ExceptionFP("Informe uma UF para descarregamento");
            if (string.IsNullOrEmpty(mdfe.CidadeNomeDescarregamento))
                throw new ExceptionFP("Informe uma cidade para descarregamento");
            if (this.MDFeOnlyAtivosNotas.Any(i => !i.UFDescarregamento.equalsIgnoreCaseAccents(mdfe.UFDescarregamento)))
                throw new ExceptionFP("Município com UF divergente da UF de descarregamento");
        }

    }
}
