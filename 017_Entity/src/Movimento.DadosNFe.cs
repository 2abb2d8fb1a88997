/*
 * Derives print lists, financial views, totals and fiscal-document indicator codes for a Movimento
 * from its item and financial lists. Most members are computed on each call from
 * ProdutosOnlyEntradaSaida, ProdutosNaoCancelados or ProdutosOnlyEntradaSaidaAjusteComplementar,
 * so they reflect the lists at call time. Dados_NFe sends reads and writes to one of five document
 * slots chosen by setTipo_NFe_Emissao, and the indicator getters read it, so that selector must be
 * set first. getIndFinal and getInd_Presencial write their resolved value back into
 * IndicadorConsumidorFinal or IndicadorPresenca, so later calls return the stored value.
 * calcTotais resets the header totals and adds them up again from the items, and getValorOutro
 * reads fields that calcTotais fills.
 */
using MovimentoEnumerators = Entity.Enumerators.MovimentoEnumerators;
namespace Entity;

using System;
using System.Collections.Generic;
using System.Linq;
using Entity.Enumerators;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

public partial class Movimento : ICloneable
{
    /// <summary>
    /// Groups the entry/exit items against the non-cancelled items and passes no third argument,
    /// unlike the two AgruparVendedor variants, which pass true.
    /// </summary>
    public List<Movimento_Produto> ProdutosAgrupadosToPrint() =>
        createListAgrupadaDeItens(this.ProdutosOnlyEntradaSaida, this.ProdutosNaoCancelados);

    /// <summary>
    /// Static form that uses the caller's list both as the items to group and as the second input.
    /// </summary>
    public static List<Movimento_Produto> ProdutosAgrupadosToPrintAgruparVendedor(List<Movimento_Produto> produtosParaAgrupar) => 
        createListAgrupadaDeItens(produtosParaAgrupar, produtosParaAgrupar, true);

    public List<Movimento_Produto> ProdutosAgrupadosToPrintAgruparVendedor() =>
        createListAgrupadaDeItens(this.ProdutosOnlyEntradaSaida, this.ProdutosNaoCancelados, true);

    /// <summary>
    /// Services are picked out after grouping, so they come from the same grouping as the product
    /// print list.
    /// </summary>
    public List<Movimento_Produto> ServicoAgrupadoToPrint =>
        this.ProdutosAgrupadosToPrint().Where(i => i.Produto.isServico()).ToList();

    /// <summary>
    /// Picks the source list: cancelled items when cancelados is set; otherwise the COZINHA layout
    /// checks ImprimeAgrupadoCozinha and groups with the AgruparVendedor variant, while other
    /// layouts check Imprime_Agrupado and use plain grouping; without grouping the raw entry/exit
    /// items are used. Example: COZINHA with ImprimeAgrupadoCozinha false prints
    /// ProdutosOnlyEntradaSaida minus services.
    /// </summary>
    public List<Movimento_Produto> listProdutoAndServicoOrdenados(LayoutImpressao.CAMPO_ORDENACAO orderField, bool cancelados = false, LayoutImpressao.TIPO_IMPRESSAO_TICKET layoutImpressao = LayoutImpressao.TIPO_IMPRESSAO_TICKET.GERAL)
    {
        // The isNotServico filter binds only to the non-cancelled branch, so when cancelados is
        // true ProdutosCancelados is passed on unfiltered.
        List<Movimento_Produto> listDesordenada = cancelados
            ? this.ProdutosCancelados
            : ((layoutImpressao.Equals(LayoutImpressao.TIPO_IMPRESSAO_TICKET.COZINHA) ? this.Operacao.ImprimeAgrupadoCozinha : this.Operacao.Imprime_Agrupado)
                ? (layoutImpressao.Equals(LayoutImpressao.TIPO_IMPRESSAO_TICKET.COZINHA) ? this.ProdutosAgrupadosToPrintAgruparVendedor() : this.ProdutosAgrupadosToPrint())
                : this.ProdutosOnlyEntradaSaida)
                .Where(i => i.Produto.isNotServico()).ToList();
        
        return ordernarProdutoAndServicoToPrint(listDesordenada, orderField);
    }

    /// <summary>
    /// Same choice for services, except that the cancelled list is again not filtered and grouping
    /// follows only Imprime_Agrupado, with no kitchen case.
    /// </summary>
    public List<Movimento_Produto> listServicoOrdenados(LayoutImpressao.CAMPO_ORDENACAO orderField, bool cancelados = false)
    {
        List<Movimento_Produto> listDesordenada = cancelados
            ? this.ProdutosCancelados
            : this.Operacao.Imprime_Agrupado
                ? this.ServicoAgrupadoToPrint
                : this.ServicosOnlyEntradaSaida;
        
        return ordernarProdutoAndServicoToPrint(listDesordenada, orderField);
    }

    private List<Movimento_Produto> ordernarProdutoAndServicoToPrint(IEnumerable<Movimento_Produto> listaDesordenada, LayoutImpressao.CAMPO_ORDENACAO orderField)
    {
        // OrderBy is a stable sort, so items with equal keys keep their source order; an
        // orderField not listed yields an empty list, so nothing is printed instead of an error
        // being raised.
        switch (orderField)
        {
            case LayoutImpressao.CAMPO_ORDENACAO.LANCAMENTO:
                return listaDesordenada.OrderBy(i => i.Linha).ToList();
            case LayoutImpressao.CAMPO_ORDENACAO.CODIGO_PADRAO_FILIAL:
                return listaDesordenada.OrderBy(i => i.Produto.getCodigo_PadraoFilialOrdenado).ToList();
            case LayoutImpressao.CAMPO_ORDENACAO.NOME:
                return listaDesordenada.OrderBy(i => i.Produto.Nome).ToList();
            case LayoutImpressao.CAMPO_ORDENACAO.LOCALIZACAO:
                return listaDesordenada.OrderBy(i => i.Produto.Localizacao).ToList();
            default:
                return new List<Movimento_Produto>();
        }
    }

    /// <summary>
    /// Keeps the financial entries whose Status is not apagado; FinanceiroOnlyAtivosByFinalidade
    /// builds on this list.
    /// </summary>
    public List<Movimento_Financeiro> FinanceiroOnlyAtivos => this.Financeiro
        .Where(i => i.Status.isNotApagado()).ToList();

    /// <summary>
    /// Finalidade is stored as an int, so the enum is turned into an int before comparing.
    /// </summary>
    public List<Movimento_Financeiro> FinanceiroOnlyAtivosByFinalidade(Movimento_Financeiro.FINALIDADE finalidade) => this.FinanceiroOnlyAtivos
        .Where(i => i.Finalidade.Equals(finalidade.toInt())).ToList();

    /// <summary>
    /// The next line is the entry/exit count plus one; with three items it returns 4. getLinhaProd
    /// uses it as the upper bound.
    /// </summary>
    public int getNextLinha() => this.ProdutosOnlyEntradaSaida.Count() + 1;

    /// <summary>
    /// Walks up the Relacionado__Ide chain among non-cancelled items by recursion and stops at the
    /// first item whose Relacionado__Ide is empty.
    /// </summary>
    public Movimento_Produto getRelacionadoPaiPrincipal(Movimento_Produto movimentoProdutoFilho)
    {
        // When no non-cancelled item matches the child's Relacionado__Ide, a new Movimento_Produto
        // takes its place, and recursion goes on only if that object's Relacionado__Ide is not
        // empty.
        Movimento_Produto paiPrincipal = this.ProdutosNaoCancelados.FirstOrDefault(i => i.Ide.Equals(movimentoProdutoFilho.Relacionado__Ide)) ?? new Movimento_Produto();

        if (paiPrincipal.Relacionado__Ide.isNotEmpty())
            paiPrincipal = getRelacionadoPaiPrincipal(paiPrincipal);

        return paiPrincipal;
    }

    public Movimento_Produto getLinhaProd(int linha)
    {
        // Accepts 1 through the entry/exit count. With three items, linha 0 or 4 throws
        // ExceptionFP; the lookup then searches all Produtos, and First throws if no item has that
        // Linha.
        if (linha > 0 && linha < this.getNextLinha())
            return this.Produtos.Where(e => e.Linha.Equals(linha)).First();
        else
            throw new ExceptionFP("Linha inválida!");
    }

    public decimal calculateTotalMarkupMovimento()
    {
        decimal sumValorTotalVenda = this.ProdutosOnlyEntradaSaida.Sum(i => i.getValorTotalMenosDescontoTotal);
        decimal sumValorTotalCusto = this.ProdutosOnlyEntradaSaida.Sum(i => i.Total_Custo);
        
        // Returns 0 unless both net sales and cost sums are above zero, so calcMarkup never gets a
        // zero or negative cost.
        return sumValorTotalCusto.isGreaterThanZero() && sumValorTotalVenda.isGreaterThanZero()
            ? sumValorTotalVenda.calcMarkup(sumValorTotalCusto)
            : 0.0m;
    }
    
    
    public decimal calculateTotalMargemMovimento()
    {
        decimal sumValorTotalVenda = this.ProdutosOnlyEntradaSaida.Sum(i => i.getValorTotalMenosDescontoTotal);
        decimal sumValorTotalCusto = this.ProdutosOnlyEntradaSaida.Sum(i => i.Total_Custo);
        
        // Same guard as the markup: margin is computed only when both sums are positive.
        return sumValorTotalCusto.isGreaterThanZero() && sumValorTotalVenda.isGreaterThanZero()
            ? sumValorTotalVenda.calcMargem(sumValorTotalCusto)
            : 0.0m;
    }
    
    /// <summary>
    /// The private setter discards the value, so the property always reports the current entry/exit
    /// item count.
    /// </summary>
    public int getQtde_Itens { get { return this.ProdutosOnlyEntradaSaida.Count; } private set { } }
    public string getQtde_Total
    {
        get
        {
            decimal total = ProdutosOnlyEntradaSaida.Sum(i => i.Qtde);
            // The format precision is the largest Qtde_Decimal of any item, and DefaultIfEmpty
            // makes it 0 when there are no items. Example: quantities 1.5 and 2 with decimals 3
            // and 0 give total 3.5 formatted with "n3", shown as 3.500 with culture-dependent
            // separators.
            int decimais = ProdutosOnlyEntradaSaida.Select(i => i.Produto.Qtde_Decimal).DefaultIfEmpty().Max();

            return total.ToString(string.Format("n{0}", decimais));
        }
    }

    public decimal getTotal_Comissao { get { return this.ProdutosOnlyEntradaSaida.Sum(i => i.getTotalComissao()); } private set { } }

    public decimal getTotalBaseImpostoOnlyProduto()
    {
        return this.ProdutosOnlyEntradaSaida.Sum(i => i.TotalBaseImpostoCompleta);
    }

    public decimal getTotalBaseImpostoOnlyServico()
    {
        return this.ServicosOnlyEntradaSaida.Sum(i => i.TotalBaseImpostoCompleta);
    }
    
    public decimal getTotalBaseImpostoOnlyProdutoLight()
    {
        return this.ProdutosOnlyEntradaSaida.Sum(i => i.TotalBaseImposto);
    }

    public decimal getTotalAcrescimos
    {
        get
        {
            // Commission counts only for items with SomaComissao set; each item's Valor_Outro is
            // always added.
            return this.ProdutosOnlyEntradaSaida.Sum(i => (i.SomaComissao ? i.getTotalComissao() : 0M) + i.Valor_Outro);
        }
    }

    /// <summary>
    /// Marked as a DataMember so the value goes out when serialized; it adds the header Valor_Frete
    /// to getTotalAcrescimos.
    /// </summary>
    [System.Runtime.Serialization.DataMember]
    public decimal getTotalAcrescimosDroid
    {
        get
        {
            return getTotalAcrescimos + this.Valor_Frete;
        }
    }

    public decimal getValor_Por_Pessoa
    {
        get
        {
            // Divides the final total once efetivado, and the remaining sale value before that; a
            // people count not above zero returns 0 instead of dividing. Example: 90 remaining for
            // 3 people gives 30.
            return this.Movimento_Mesa.Qtde_Pessoas.isGreaterThanZero()
                ? (this.Efetivado ? this.Total_Final : this.getValorRestanteVenda) / this.Movimento_Mesa.Qtde_Pessoas
                : 0M;
        }
    }

    public Movimento_NFe Dados_NFe
    {
        get
        {
            // NFCe, MDFE, CFe and NFSe each have their own slot; any other model, NFe included,
            // uses the NFe slot. The setter uses the same mapping, so a set followed by a get
            // reaches the same object.
            if (setTipo_NFe_Emissao == Movimento_NFe.MODELO.NFCe)
                return NFCe;
            else
            if (setTipo_NFe_Emissao == Movimento_NFe.MODELO.MDFE)
                return MDFe;
            else
            if (setTipo_NFe_Emissao == Movimento_NFe.MODELO.CFe)
                return CFe;
            else
            if (setTipo_NFe_Emissao == Movimento_NFe.MODELO.NFSe)
                return NFSe;
            else
                return NFe;
        }

        set
        {
            if (this.setTipo_NFe_Emissao == Movimento_NFe.MODELO.NFCe)
                this.NFCe = value;
            else
            if (this.setTipo_NFe_Emissao == Movimento_NFe.MODELO.MDFE)
                this.MDFe = value;
            else
            if (this.setTipo_NFe_Emissao == Movimento_NFe.MODELO.CFe)
                this.CFe = value;
            else
            if (this.setTipo_NFe_Emissao == Movimento_NFe.MODELO.NFSe)
                this.NFSe = value;
            else
                this.NFe = value;
        }
    }

    public int getIndFinal
    {
        get
        {
            // Resolved only while the stored value is None: non-contribuinte gives
            // ConsumidorFinal, otherwise the NFe model gives Normal and other models give
            // ConsumidorFinal. The result is stored, so later client changes do not change it.
            if (this.IndicadorConsumidorFinal
                .Equals(DfeEnumerators.IndicadorConsumidorFinalEnumerator.None
                    .toInt()))
            {
                if (getIndIEDest.Equals(INDICADOR_IE.NAO_CONTRIBUINTE.toInt()))
                    this.IndicadorConsumidorFinal =
                        DfeEnumerators.IndicadorConsumidorFinalEnumerator.ConsumidorFinal.toInt();
                else
                    if (Dados_NFe.Modelo.Equals(Movimento_NFe.MODELO.NFe.toInt()))
                    this.IndicadorConsumidorFinal = DfeEnumerators.IndicadorConsumidorFinalEnumerator.Normal.toInt();
                else
                    this.IndicadorConsumidorFinal =
                        DfeEnumerators.IndicadorConsumidorFinalEnumerator.ConsumidorFinal.toInt();
            }

            return this.IndicadorConsumidorFinal;
        }
    }

    public int getIdDest()
    {
        // 1:Inter-operação; 2: Interestadual; 3: Exterior
        bool operacaoInterna = true;

        // Left as internal unless all three hold: the client UF differs from the logged-in filial
        // UF, ignoring case, the document is not NFCe, and not every ajuste/complementar item has
        // a CFOP starting with "5". In that case it stays internal only for UF "EX" with country
        // code "1058".
        if (!this.Cli_For.UF.ToUpper().Equals(Login.get.Filial.UF.ToUpper()) &&
            !this.Dados_NFe.Modelo.Equals(Movimento_NFe.MODELO.NFCe.toInt()) &&
            !this.ProdutosOnlyEntradaSaidaAjusteComplementar.All(i => i.CFOP.ToString().StartsWith("5")))
            operacaoInterna = this.Cli_For.UF.Equals("EX") && this.Cli_For.Pais.Codigo__Pais.Equals("1058");

        // A non-internal "EX" client with any other country code returns Exterior; every other
        // non-internal case returns Interestadual. Example: NFe, a different UF and one CFOP
        // beginning with 6 gives Interestadual. These "EX" checks are case-sensitive, unlike the
        // UF comparison above.
        if (operacaoInterna)
            return DfeEnumerators.IdentificadorLocalDestinoEnumerator.Interna.toInt();
        else
            if (this.Cli_For.UF.Equals("EX") &&
            !this.Cli_For.Pais.Codigo__Pais.Equals("1058"))
            return DfeEnumerators.IdentificadorLocalDestinoEnumerator.Exterior.toInt();
        else
            return DfeEnumerators.IdentificadorLocalDestinoEnumerator.Interestadual.toInt();
    }

    public int getIndIEDest
    {
        get
        {
            // NFCe, UF "EX" and a natural-person client without InscricaoEstadualPf are all
            // treated as non-contribuinte; every other case uses the client's own getTipo_IE__NFe.
            if (this.Dados_NFe.Modelo.Equals(Movimento_NFe.MODELO.NFCe.toInt()) ||
                this.Cli_For.UF.Equals("EX") ||
                (this.Cli_For.FisicaJuridica.Equals("F") && this.Cli_For.InscricaoEstadualPf.isEmpty()))
            {
                return INDICADOR_IE.NAO_CONTRIBUINTE.toInt();
            }
            
            return this.Cli_For.getTipo_IE__NFe;
        }
    }

    /// <summary>
    /// Only NFCe and CFe can go without a recipient, and the checks run in order: delivery without
    /// CPF returns false first, then EntregaDomicilio presence returns true, then an empty
    /// formatted document returns false.
    /// </summary>
    public bool nfeExigeDestinatario()
    {
        //NFC-e EXIGE CPF na identificação do destinatário
        if (this.setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.NFCe) || this.setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.CFe))
        {
            if (this.isDeliverySemCpf()) 
                return false;
            // getInd_Presencial may write IndicadorPresenca while it is being read here.
            if (this.getInd_Presencial.Equals(DfeEnumerators.IndicadorPresencaEnumerator.EntregaDomicilio.toInt()))
                return true;
            if (string.IsNullOrEmpty(this.Cli_For.getFormatCNPJ))
                return false;
            else
            {
                // A natural person whose document is eleven zeros, or a legal entity whose
                // document is fourteen zeros, does not require a recipient; any other
                // FisicaJuridica value does.
                if (this.Cli_For.FisicaJuridica.Equals("F"))
                {
                    if (this.Cli_For.getFormatCNPJ.Equals("00000000000"))
                        return false;
                    else return true;
                }
                else
                    if (this.Cli_For.FisicaJuridica.Equals("J"))
                {
                    if (this.Cli_For.getFormatCNPJ.Equals("00000000000000"))
                        return false;
                    else return true;
                }
                else
                    return true;
            }
        }
        else
        {
            return true;
        }
    }

    public bool nfeExigeDestinatarioNome()
    {
        // NFCe and CFe require a name that is still non-empty after toNFeRemoveEspeciais; other
        // models always pass.
        return this.setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.NFCe) || this.setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.CFe)
            ? !this.Cli_For.Nome.toNFeRemoveEspeciais().isEmpty()
            : true;
    }

    public string getSeqOrIde {
        // Sequencia 0 falls back to Ide.
        get { return this.Sequencia == 0 ? this.Ide.ToString() : this.Sequencia.ToString(); }
        private set { }
    }

    public decimal getValorOutro
    {
        get
        {
            // Valor_Outro and FormaPagamentoTotalJuros are the values filled by calcTotais, so
            // this is current only after calcTotais has run.
            return 
                this.Valor_Outro +
                this.FormaPagamentoTotalJuros +
                this.ProdutosOnlyEntradaSaida.Where(i => i.SomaComissao).Sum(i => i.getTotalComissao());
        }
    }

    public decimal getValorOutroNfe
    {
        get
        {
            // For delivery without CPF the freight is counted as other charges.
            return this.isDeliverySemCpf() ? getValorOutro + getValor_Frete : getValorOutro;
        }
    }

    /// <summary>
    /// The Id is prefixed with an asterisk.
    /// </summary>
    public string getIdCompress { get { return $"*{this.Id}"; } private set { } }

    public int getInd_Presencial
    {
        get
        {
            // NFCe or CFe delivery without CPF forces Presencial on every read and overwrites any
            // stored value; otherwise a value is chosen only while it is None.
            if ((this.setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.NFCe) || this.setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.CFe)) &&
                this.isDeliverySemCpf())
                this.IndicadorPresenca = DfeEnumerators.IndicadorPresencaEnumerator.Presencial.toInt();
            else if (this.IndicadorPresenca.Equals(DfeEnumerators.IndicadorPresencaEnumerator.None.toInt()))
                this.IndicadorPresenca = !this.isNotDeliverySemCpf() ||
                                         (this.Frete_Tipo.Equals(
                                              MovimentoEnumerators.TipoFreteEnumerator.SemFrete
                                                  .toInt()) ||
                                          (!this.Valor_Frete.isGreaterThanZero() &&
                                           (!this.Valor_Frete.isZero() || !this.isDelivery()) ||
                                           !this.Dados_NFe.isNfce()))
                    ? DfeEnumerators.IndicadorPresencaEnumerator.Presencial.toInt()
                    : DfeEnumerators.IndicadorPresencaEnumerator.EntregaDomicilio.toInt();

            return this.IndicadorPresenca;
        }
    }

    public int getFrete_TipoNF
    {
        get
        {
            // Presential NFCe always reports SemFrete; Emitente or Destinatario freight carried by
            // that same party becomes ProprioRemetente or ProprioDestinatario; otherwise
            // Frete_Tipo is returned unchanged.
            if (this.Dados_NFe.isNfce() && this.getInd_Presencial.Equals(DfeEnumerators.IndicadorPresencaEnumerator.Presencial.toInt()))
                return MovimentoEnumerators.TipoFreteEnumerator.SemFrete.toInt();
            else
            if (this.Frete_Tipo.Equals(MovimentoEnumerators.TipoFreteEnumerator.Emitente.toInt()) &&
                this.Transp_Por.Equals(Movimento.TRANSPORTE_POR.EMITENTE.toStringDescription()))
                return MovimentoEnumerators.TipoFreteEnumerator.ProprioRemetente.toInt();
            else
            if (this.Frete_Tipo.Equals(MovimentoEnumerators.TipoFreteEnumerator.Destinatario.toInt()) &&
                this.Transp_Por.Equals(Movimento.TRANSPORTE_POR.DESTINATARIO.toStringDescription()))
                return MovimentoEnumerators.TipoFreteEnumerator.ProprioDestinatario.toInt();
            else
                return this.Frete_Tipo;
        }
    }

    //Deve calcular quando for consumidor final, não contribuinte e com destino pra outro estado
    public bool checkExigePartilhaICMS() => 
        getIdDest().Equals(DfeEnumerators.IdentificadorLocalDestinoEnumerator.Interestadual.toInt()) &&
        isConsumidorFinal() &&
        getIndIEDest.Equals(INDICADOR_IE.NAO_CONTRIBUINTE.toInt());

    /// <summary>
    /// Goes through getIndFinal, so it can store IndicadorConsumidorFinal as a side effect.
    /// </summary>
    public bool isConsumidorFinal() => this.getIndFinal
        .Equals(DfeEnumerators.IndicadorConsumidorFinalEnumerator.ConsumidorFinal.toInt());

    /// <summary>
    /// True when any ajuste/complementar item reports it needs ICMS UF destino for this movement.
    /// </summary>
    public bool checkExigeICMSUFDest() => this.ProdutosOnlyEntradaSaidaAjusteComplementar
        .Any(i => i.checkExigeICMSUFDest(this));

    public bool checkExigeImpostoDevol()
    {
        // The IPI sum runs over all Produtos, not only entry/exit items.
        return this.Dados_NFe.Finalidade.Equals(Movimento_NFe.FINALIDADE.Devolucao.toInt()) &&
               this.Dados_NFe.Modelo.Equals(Movimento_NFe.MODELO.NFe.toInt()) && this.Produtos
                   .Sum(i => i.Valor_IPI) > 0;
    }

    /// <summary>
    /// The conditional applies to the whole or-expression: NFCe or CFe must have a valid main
    /// address, and other documents always pass.
    /// </summary>
    public bool nfeExigeEndereco() => this.isNfce() || this.isCfe()
        ? this.Cli_For.EnderecoPrincipal.isValidaEnderecoNFe()
        : true;
    
    public void calcTotais()
    {
        // Every header total is zeroed before the loop so that repeated calls do not add up twice.
        this.Total_Desconto = this.Total_Produtos = this.Total_Final = this.Base_ICMS = this.Valor_ICMS = this.Base_ICMS_ST =
            this.Valor_ICMS_ST = this.Valor_ICMS_Desonerado = this.ValorIcmsStDesonerado = this.Valor_PIS = this.Valor_COFINS =
                this.ValorPisSt = this.ValorCofinsSt = this.Valor_Aprox_Trib = this.Base_PIS = this.Base_COFINS = this.Valor_Outro = this.FormaPagamentoTotalDesconto = this.FormaPagamentoTotalJuros = this.Valor_Seguro = this.vFCP = this.vFCPST = this.vFCPSTRet = this.Total_Comissao =
                    this.Total_Promocao = this.ValorAproximadoTributosEstadual = this.ValorAproximadoTributosMunicipal = this.TotalServico = this.TotalComissaoServico = this.TotalDescontoValeComprasCresceVendas =
                        this.Base_IPI = this.Valor_IPI = this.vIs = 0M;

        // Freight is reset and rebuilt from the items only when the type is not SemFrete; with
        // SemFrete the existing Valor_Frete is kept.
        if (!this.Frete_Tipo.Equals(MovimentoEnumerators.TipoFreteEnumerator.SemFrete.toInt()))
            this.Valor_Frete = 0.0M;
        
        // Most amounts are rounded per item to two places, away from zero, before they are added,
        // so the total is a sum of rounded values: two items of 1.005 give 2.02. PIS, COFINS,
        // Valor_Outro, seguro and FCP values are added without rounding.
        foreach (Movimento_Produto mp in this.ProdutosOnlyEntradaSaidaAjusteComplementar)
        {
            this.Total_Produtos += decimal.Round(mp.Valor_Total, 2, MidpointRounding.AwayFromZero);
            this.Total_Comissao += mp.getTotalComissao().getRound();
            this.Total_Desconto += mp.Desc_Valor.getRound();
            this.Total_Promocao += decimal.Round(mp.Valor_Promocao, 2, MidpointRounding.AwayFromZero);
            this.Base_ICMS += decimal.Round(mp.Base_ICMS, 2, MidpointRounding.AwayFromZero);
            this.Valor_ICMS += decimal.Round(mp.Valor_ICMS, 2, MidpointRounding.AwayFromZero);
            this.Base_ICMS_ST += decimal.Round(mp.Base_ICMS_ST, 2, MidpointRounding.AwayFromZero);
            this.Valor_ICMS_ST += decimal.Round(mp.Valor_ICMS_ST, 2, MidpointRounding.AwayFromZero);
            this.Valor_ICMS_Desonerado += mp.vICMSDeson.getRound();
            this.ValorIcmsStDesonerado += mp.ValorIcmsStDesonerado.getRound();
            this.Valor_PIS += mp.Valor_PIS;
            this.Valor_COFINS += mp.Valor_COFINS;
            // The PIS and COFINS bases round the running total as well as each item on every pass.
            this.Base_PIS = decimal.Round(this.Base_PIS, 2, MidpointRounding.AwayFromZero) + decimal.Round(mp.Base_PIS, 2, MidpointRounding.AwayFromZero);
            this.Base_COFINS = decimal.Round(this.Base_COFINS, 2, MidpointRounding.AwayFromZero) + decimal.Round(mp.Base_COFINS, 2, MidpointRounding.AwayFromZero);
            this.Valor_Outro += mp.Valor_Outro;
            //FormaPagamentoDesconto já contempla o FormaPagamentoTotalDesconto, porém sera colocado neste campo para conter informação para a nfce
            this.FormaPagamentoTotalDesconto = this.FormaPagamentoTotalDesconto + mp.FormaPagamentoDesconto;
            this.FormaPagamentoTotalJuros = this.FormaPagamentoTotalJuros + mp.FormaPagamentoJuros;
            this.Valor_Seguro += mp.Valor_Seguro;
            this.vFCP += mp.vFCP;
            this.vFCPST += mp.vFCPST;
            this.vFCPSTRet += mp.vFCPSTRet;
            this.TotalServico = this.TotalServico + (mp.Produto.isServico() ? decimal.Round(mp.Valor_Total, 2, MidpointRounding.AwayFromZero) : 0);
            this.TotalComissaoServico = this.TotalComissaoServico + (mp.Produto.isServico() ? mp.getTotalComissao().getRound() : 0);
            this.TotalDescontoValeComprasCresceVendas += mp.DescontoValeComprasCresceVendas;
            this.Base_IPI += mp.Base_IPI.getRound();
            this.Valor_IPI += mp.Valor_IPI.getRound();
            this.ValorPisSt += mp.ValorPisSt;
            this.ValorCofinsSt += mp.ValorCofinsSt;
            this.Valor_Aprox_Trib += decimal.Round(mp.Valor_Aprox_Trib, 2, MidpointRounding.AwayFromZero);
            this.ValorAproximadoTributosEstadual += decimal.Round(mp.ValorAproximadoTributosEstadual, 2, MidpointRounding.AwayFromZero);
            this.ValorAproximadoTributosMunicipal += decimal.Round(mp.ValorAproximadoTributosMunicipal, 2, MidpointRounding.AwayFromZero);

            // Item freight is added only under the same non-SemFrete condition that reset it.
            if (!this.Frete_Tipo.Equals(MovimentoEnumerators.TipoFreteEnumerator.SemFrete.toInt()))
                this.Valor_Frete += decimal.Round(mp.Valor_Frete, 2, MidpointRounding.AwayFromZero);
            
            this.vIs += mp.vIs.getRound();
            this.Total_Final += decimal.Round(mp.Valor_Final, 2, MidpointRounding.AwayFromZero);

            // Commission is added to Total_Produtos unrounded, after the rounded Valor_Total, and
            // is not added to Total_Final here. Example: Valor_Total 10.004 with commission 0.5
            // adds 10.50.
            if (mp.SomaComissao)
                this.Total_Produtos += mp.getTotalComissao();
        }
    }

    /// <summary>
    /// Checks run in order and the first failed rule throws ExceptionFP, so the item is rejected
    /// before it is added.
    /// </summary>
    public void isValidAddItem(Movimento_Produto item, bool forcarVendaDeCouvert, bool permiteInsumo = false)
    {
        if (!permiteInsumo && item.Produto.Insumo)
            throw new ExceptionFP("Não é permitido a venda de insumos!");
        if (!forcarVendaDeCouvert && item.Produto.Produto_Couvert)
            throw new ExceptionFP("Não é permitido a venda de produtos marcados como couvert!");
        // Grade items must have a grade selected, and only items without a grade must have a
        // seller code other than zero.
        if (item.Produto.isGrade())
        {
            if (item.Produto.SelectedGrade.Ide.isEmpty())
                throw new ExceptionFP("Produto de grade. Pressione seta para cima para escolher a grade.");
        }
        else
        {
            if (item.Vendedor.Codigo == 0)
                throw new ExceptionFP("Vendedor no item é obrigatório");
        }

        // A table with StatusMesa equal to 4 rejects the item with the MOVIMENTO_MESCLADO message.
        if (this.Movimento_Mesa.StatusMesa.Equals(4))
            throw new ExceptionFP(MOVIMENTO_MESCLADO);
    }
}
