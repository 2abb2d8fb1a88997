/*
 * Holds one invoice or other movement, with its branch, customer or supplier, operation, products,
 * referenced documents and payments, and derives from it the fiscal indicators, dates, totals and
 * note text used for SPED, Sintegra and electronic documents. Five nested document records (NFe,
 * NFCe, MDFe, CFe, NFSe) exist side by side. The setTipo_NFe_Emissao setter picks the current one
 * and DadosNFe then routes reads and writes to it. That setter copies Ide, Filial, Tipo,
 * TipoOperacao and Operacao into the chosen record, so those must be filled before it is called.
 * Most getters read DadosNFe, the product and payment lists and the session in Login.@get, and two
 * of them, getIndFinal and getIndPresencial, write their result back into a property.
 */
using Entity;
using Entity.Enumerators;
using System;
using Util.Extensions;
using System.Collections.Generic;
using System.Linq;
using Util;
using static Entity.Movimento;
using static Entity.Movimento_NFe;
using static Entity.Operacao;
using MovimentoEnumerators = Entity.Enumerators.MovimentoEnumerators;
using OperacaoEnumerators = Entity.Enumerators.OperacaoEnumerators;
using SintegraSpedEnumerators = Entity.Enumerators.SintegraSpedEnumerators;

namespace Entity.Sped.ViewModel
{
    /// <summary>
    /// <para>Descrição:
    /// Guarda as informações do Nota Fiscal ou de outra operação</para>
    /// <seealso cref="Operacao"/>
    /// <seealso cref="MovimentoProduto"/>
    /// </summary>
    public class MovimentoSpedViewModel
    {
        #region DECLARAÇÃO DE CLASSES DE AUXÍLIO
        /// <summary>
        /// Backing field for setTipo_NFe_Emissao. The constructor never sets it, so until the
        /// setter runs it holds default(MODELO), and DadosNFe then falls through to the NFe record.
        /// getOperacao__ObsFiscais reads this field directly.
        /// </summary>
        private Movimento_NFe.MODELO tipo_NFe_Emissao;
        #endregion

        public Guid Ide { get; set; }
        public String Tipo { get; set; }
        public int Sequencia { get; set; }
        public int TipoEmissao { get; set; }
        public Sped.ViewModel.OperacaoSpedViewModel Operacao { get; set; }
        /// <summary>
        /// Creates an empty Operacao on first access when it is null, so code that fills or reads
        /// the flat Operacao__Codigo value never has to check for null first.
        /// </summary>
        public int Operacao__Codigo { get { if (Operacao == null) Operacao = new Sped.ViewModel.OperacaoSpedViewModel(); return Operacao.Codigo; } set { if (Operacao == null) Operacao = new Sped.ViewModel.OperacaoSpedViewModel(); Operacao.Codigo = value; } }
        public String TipoOperacao { get; set; }
        public Guid NFeIdentificador { get; set; }
        public Guid NFCeIdentificador { get; set; }
        public Guid MDFeIdentificador { get; set; }
        public Guid CFeIdentificador { get; set; }
        public Guid NFSeIdentificador { get; set; }
        public Sped.ViewModel.MovimentoNFeSpedViewModel NFe { get; set; }
        public Sped.ViewModel.MovimentoNFeSpedViewModel NFCe { get; set; }
        public Sped.ViewModel.MovimentoNFeSpedViewModel MDFe { get; set; }
        public Sped.ViewModel.MovimentoNFeSpedViewModel CFe { get; set; }
        public Sped.ViewModel.MovimentoNFeSpedViewModel NFSe { get; set; }
        public Sped.ViewModel.FilialSpedViewModel Filial { get; set; }
        public Sped.ViewModel.CliForSpedViewModel CliFor { get; set; }
        /// <summary>
        /// Same lazy creation as Operacao__Codigo, applied to CliFor for its code and its Ide.
        /// </summary>
        public long CliFor__Codigo { get { if (CliFor == null) CliFor = new Sped.ViewModel.CliForSpedViewModel(); return CliFor.Codigo; } set { if (CliFor == null) CliFor = new Sped.ViewModel.CliForSpedViewModel(); CliFor.Codigo = value; } }
        public Guid CliFor__Ide { get { if (CliFor == null) CliFor = new Sped.ViewModel.CliForSpedViewModel(); return CliFor.Ide; } set { if (CliFor == null) CliFor = new Sped.ViewModel.CliForSpedViewModel(); CliFor.Ide = value; } }
        public DateTime NotaEntradaEmissao { get; set; }
        public DateTime NotaEntradaRecebimento { get; set; }
        public DateTime Data { get; set; }
        public int NotaEntrada { get; set; }
        public string NotaEntradaChaveAcesso { get; set; }
        public int NotaEntradaModelo { get; set; }
        public String Observacao { get; set; }
        public decimal ValorAproxTrib { get; set; }
        public decimal ValorAproximadoTributosEstadual { get; set; }
        public decimal ValorAproximadoTributosMunicipal { get; set; }
        public decimal vFCP { get; set; }
        public decimal vFCPST { get; set; }
        public decimal vFCPSTRet { get; set; }
        public decimal ValorIPI { get; set; }
        public int FreteTipo { get; set; }
        public decimal ValorSeguro { get; set; }
        public decimal ValorFrete { get; set; }
        public decimal ValorOutro { get; set; }
        public bool Efetivado { get; set; }
        public bool Desefetivado { get; set; }
        public int NotaEntradaSerie { get; set; }
        public decimal TotalFinal { get; set; }
        public decimal ValorPIS { get; set; }
        public decimal TotalDesconto { get; set; }
        public decimal TotalProdutos { get; set; }
        public decimal ValorIcms { get; set; }
        public DateTime EfetivadoData { get; set; }
        public decimal Base_COFINS { get; set; }
        public decimal Valor_ICMS { get; set; }
        public decimal Base_ICMS { get; set; }
        public decimal Base_ICMS_ST { get; set; }
        public decimal Valor_ICMS_ST { get; set; }
        public decimal Valor_COFINS { get; set; }
        public int DeliveryStatus { get; set; }
        public int IndicadorPresenca { get; set; }
        public int IndicadorConsumidorFinal { get; set; }
        public string InformacoesFisco { get; set; }

        /// <summary>
        /// Fills every nested view model and list, so the getters below can enumerate Produtos,
        /// Financeiro and DocumentosReferenciados and read CliFor, Filial and the five document
        /// records without null checks.
        /// </summary>
        public MovimentoSpedViewModel()
        {
            Ide = default(System.Guid);
            Tipo = String.Empty;
            TipoOperacao = String.Empty;
            // Setting this already creates an Operacao through the lazy setter. A fresh
            // OperacaoSpedViewModel assigned further down in this constructor replaces that
            // instance.
            Operacao__Codigo = 0;
            NFeIdentificador = default(System.Guid);
            NFCeIdentificador = default(System.Guid);
            MDFeIdentificador = default(System.Guid);
            CFeIdentificador = default(Guid);
            NFSeIdentificador = default(Guid);
            NotaEntradaEmissao = Tool.getDefaultDateTime();
            NotaEntradaRecebimento = Tool.getDefaultDateTime();
            Data = Tool.getDefaultDateTime();
            NotaEntrada = 0;
            NotaEntradaChaveAcesso = String.Empty;
            NotaEntradaModelo = 0;
            Observacao = String.Empty;
            ValorAproxTrib = 0.00M;
            ValorAproximadoTributosEstadual = 0.00M;
            ValorAproximadoTributosMunicipal = 0.00M;
            vFCP = vFCPST = vFCPSTRet = ValorIPI = Decimal.Zero;
            FreteTipo = MovimentoEnumerators.TipoFreteEnumerator.SemFrete.toInt();
            ValorSeguro = ValorFrete = 0.00M;
            ValorOutro = Decimal.Zero;
            Efetivado = Desefetivado = false;
            NotaEntradaSerie = 0;
            TotalFinal = 0.00M;
            ValorPIS = 0.00M;
            TotalDesconto = 0.00M;
            TotalProdutos = 0.00M;
            ValorIcms = 0.00M;
            EfetivadoData = Util.Tool.getDefaultDateTime();
            Base_COFINS = Valor_ICMS = Base_ICMS = Base_ICMS_ST = Valor_ICMS_ST = Valor_COFINS = Decimal.Zero;
            DeliveryStatus = 0;
            IndicadorPresenca = DfeEnumerators.IndicadorPresencaEnumerator.None.toInt();
            IndicadorConsumidorFinal = DfeEnumerators.IndicadorConsumidorFinalEnumerator.None.toInt();
            InformacoesFisco = String.Empty;
            NFe = new Sped.ViewModel.MovimentoNFeSpedViewModel();
            NFCe = new Sped.ViewModel.MovimentoNFeSpedViewModel();
            MDFe = new Sped.ViewModel.MovimentoNFeSpedViewModel();
            CFe = new Sped.ViewModel.MovimentoNFeSpedViewModel();
            NFSe = new Sped.ViewModel.MovimentoNFeSpedViewModel();
            CliFor = new Sped.ViewModel.CliForSpedViewModel();
            Operacao = new Sped.ViewModel.OperacaoSpedViewModel();
            Filial = new Sped.ViewModel.FilialSpedViewModel();
            Produtos = new List<Sped.ViewModel.MovimentoProdutoSpedViewModel>();
            DocumentosReferenciados = new List<Sped.ViewModel.MovimentoDocumentoReferenciadoSpedViewModel>();
            Financeiro = new List<Sped.ViewModel.MovimentoFinanceiroSpedViewModel>();
        }

        /// <summary>
        /// Returns ValorIPI only when the current document's model is NFe and its purpose is
        /// Devolucao. Any other model or purpose gives 0, so InformacoesComplementares adds the
        /// returned-IPI sentence only for NF-e returns.
        /// </summary>
        public decimal getTotalIPIDevol
        {
            get
            {
                return this.DadosNFe.Modelo.Equals((int)MODELO.NFe) && this.DadosNFe.Finalidade.Equals((int)FINALIDADE.Devolucao) ? this.ValorIPI : 0.00M;
            }
        }

        public int IndiceInformacoesComplementares { get; set; }

        /// <summary>
        /// Documentos referenciados
        /// </summary>
        public List<Sped.ViewModel.MovimentoDocumentoReferenciadoSpedViewModel> DocumentosReferenciados { get; set; }
        /// <summary>
        /// Produtos da nota
        /// </summary>
        public List<Sped.ViewModel.MovimentoProdutoSpedViewModel> Produtos { get; set; }
        /// <summary>
        /// Rebuilds a new filtered list on each access, so adding items to the result does not
        /// change Produtos. Callers that read it several times filter it each time.
        /// </summary>
        public List<Sped.ViewModel.MovimentoProdutoSpedViewModel> ProdutosOnlyEntradaSaida
        {
            get
            {
                return this.Produtos.Where(i => i.isEntradaOuSaida()).ToList();
            }
        }

        /// <summary>
        /// Wider filter than ProdutosOnlyEntradaSaida: it also keeps adjustment and complementary
        /// items. getIdDest checks the CFOPs of this set.
        /// </summary>
        public List<Sped.ViewModel.MovimentoProdutoSpedViewModel> ProdutosOnlyEntradaSaidaAjusteComplementar
        {
            get
            {
                return this.Produtos.Where(i => i.isEntradaOuSaidaOuAjusteComplementar()).ToList();
            }
        }

        /// <summary>
        /// Only documents whose Status is not marked deleted. This list decides both whether
        /// DescricaoNotasReferenciadas runs and what it prints.
        /// </summary>
        public List<Sped.ViewModel.MovimentoDocumentoReferenciadoSpedViewModel> DocumentosReferenciadosOnlyAtivos
        {
            get
            {
                return this.DocumentosReferenciados.Where(i => i.Status.isNotApagado()).ToList();
            }
        }

        public List<Sped.ViewModel.MovimentoFinanceiroSpedViewModel> Financeiro { get; set; }

        /// <summary>
        /// Tipo is compared with the enum description strings, so it must hold exactly that text.
        /// The constructor sets it to an empty string, which matches no movement type.
        /// </summary>
        public bool isEntradaOuAjusteComplementarEntrada()
        { return Tipo.Equals(TIPO_MOVIMENTO.ENTRADA.toStringDescription()) || Tipo.Equals(TIPO_MOVIMENTO.AjusteOuComplementarEntrada.toStringDescription()); }
        public int getIndIEDest 
        {
            get 
            {
                // Operator precedence groups this as (NFCe model || Uf "EX" || (individual "F" &&
                // empty Pf state registration)) ? non-contributor : CliFor.getTipo_IE__NFe. So an
                // NFC-e or a foreign client is always treated as a non-contributor, whatever its
                // registration says.
                return DadosNFe.Modelo == (int)MODELO.NFCe || CliFor.Uf.Equals("EX") ||
                    CliFor.FisicaJuridica.Equals("F") && CliFor.InscricaoEstadualPf.isEmpty() ? INDICADOR_IE.NAO_CONTRIBUINTE.toInt() : CliFor.getTipo_IE__NFe;
            }
        }
        public int getIndFinal
        {
            get
            {
                // Lazy default: it runs only while the stored indicator is still None, and it
                // saves the chosen value. A non-contributor becomes ConsumidorFinal, any other NFe
                // model becomes Normal, and other models become ConsumidorFinal. A value set
                // earlier by other code is returned unchanged.
                if (IndicadorConsumidorFinal.Equals((int)DfeEnumerators.IndicadorConsumidorFinalEnumerator.None))
                    if (getIndIEDest.Equals(INDICADOR_IE.NAO_CONTRIBUINTE.toInt()))
                        IndicadorConsumidorFinal = DfeEnumerators.IndicadorConsumidorFinalEnumerator.ConsumidorFinal.toInt();
                    else if (DadosNFe.Modelo.Equals((int)MODELO.NFe))
                        IndicadorConsumidorFinal = DfeEnumerators.IndicadorConsumidorFinalEnumerator.Normal.toInt();
                    else
                        IndicadorConsumidorFinal = DfeEnumerators.IndicadorConsumidorFinalEnumerator.ConsumidorFinal.toInt();

                return IndicadorConsumidorFinal;
            }
        }
        public bool isSaidaOuAjusteComplementarSaida()
        { return Tipo.Equals(TIPO_MOVIMENTO.SAIDA.toStringDescription()) || Tipo.Equals(TIPO_MOVIMENTO.AjusteOuComplementarSaida.toStringDescription()); }
        /// <summary>
        /// Reads getIndFinal, so calling this may store IndicadorConsumidorFinal as a side effect.
        /// </summary>
        public bool isConsumidorFinal() { return getIndFinal.Equals(DfeEnumerators.IndicadorConsumidorFinalEnumerator.ConsumidorFinal.toInt()); }
        /// <summary>
        /// Returns 0 only when the movement is not for a final consumer and vFCP is not above zero.
        /// In every other case vFCP is returned as it is. Example: non-final consumer with vFCP
        /// 12.50 gives 12.50; with vFCP 0 it gives 0.
        /// </summary>
        public decimal getValorFcp() { return !isConsumidorFinal() && !vFCP.isGreaterThanZero() ? 0.00M : vFCP; }
        public decimal getTotalTodosFcp() { return getValorFcp() + vFCPST + vFCPSTRet; }
        /// <summary>
        /// Sums TotalBaseImposto over entry or exit products only. InformacoesComplementares uses
        /// this sum as the base for the approximate-tax percentages.
        /// </summary>
        public decimal getTotalBaseImpostoOnlyProduto() { return ProdutosOnlyEntradaSaida.Sum(i => i.TotalBaseImposto); }
        public bool isEntrada() { return Tipo.Equals(TIPO_MOVIMENTO.ENTRADA.toStringDescription()); }
        public bool isTipoOperacaoNFeAjusteEntrada() { return TipoOperacao.Equals(Entity.Operacao.TIPO.NFeAjusteEntrada.toStringDescription()); }
        public bool isTipoOperacaoNFeAjusteSaida() { return TipoOperacao.Equals(Entity.Operacao.TIPO.NFeAjusteSaida.toStringDescription()); }
        public bool isTipoOperacaoNFeComplementarEntrada() { return TipoOperacao.Equals(Entity.Operacao.TIPO.ComplementarEntrada.toStringDescription()); }
        public bool isTipoOperacaoNFeComplementarSaida() { return TipoOperacao.Equals(Entity.Operacao.TIPO.ComplementarSaida.toStringDescription()); }
        public bool isTipoOperacaoDevolucaoCliente() { return TipoOperacao.Equals(Entity.Operacao.TIPO.DEVOLUCAO_CLIENTE.toStringDescription()); }
        public bool isTipoOperacaoDevolucaoFornecedor() { return TipoOperacao.Equals(Entity.Operacao.TIPO.DEVOLUCAO_FORNECEDOR.toStringDescription()); }
        #region MÉTODOS PARA AJUSTE E COMPLEMENTAR
        public bool isAjusteOuComplementarSaida() { return Tipo.Equals(TIPO_MOVIMENTO.AjusteOuComplementarSaida.toStringDescription()); }
        public bool isAjusteOuComplementarEntrada() { return Tipo.Equals(TIPO_MOVIMENTO.AjusteOuComplementarEntrada.toStringDescription()); }
        public bool isNFeAjusteOuComplementarEntradaSaida() { return isAjusteOuComplementarEntrada() || isAjusteOuComplementarSaida(); }
        #endregion
        #region MÉTODOS DE TIPO DE CUPOM OU NOTA FISCAL
        /// <summary>
        /// These checks use the model chosen through setTipo_NFe_Emissao, not the Modelo value
        /// stored inside the document record that DadosNFe.isNfe() reads.
        /// </summary>
        public bool isCfe() { return setTipo_NFe_Emissao.Equals(MODELO.CFe); }
        public bool isNotCfe() { return !isCfe(); }
        public bool isNfe() { return setTipo_NFe_Emissao.Equals(MODELO.NFe); }
        public bool isNfce() { return setTipo_NFe_Emissao.Equals(MODELO.NFCe); }
        public bool isMdfe() { return setTipo_NFe_Emissao.Equals(MODELO.MDFE); }
        public bool isNotMdfe() { return !isMdfe(); }
        public bool isNFSe() { return setTipo_NFe_Emissao.Equals(MODELO.NFSe); }
        #endregion

        public bool TotalizaSPED { get; set; }

        /// <summary>
        /// The getter only returns the chosen model. The setter also prepares the matching document
        /// record, so assign Ide, Filial, Tipo, TipoOperacao and Operacao before assigning this.
        /// </summary>
        public Movimento_NFe.MODELO setTipo_NFe_Emissao
        {
            get { return tipo_NFe_Emissao; }

            set
            {
                if (value.Equals(Movimento_NFe.MODELO.NFe))
                {
                    // Defaults are written only while this document's identifier is still the
                    // empty Guid. A record that already has an identifier keeps its series, dates
                    // and purpose, and only the selected model changes.
                    if (this.NFeIdentificador.Equals(default(System.Guid)))
                    {
                        NFe.Movimento__Ide = this.Ide;
                        NFe.TipoEmissao = (int)Movimento_NFe.TIPO_EMISSAO.NORMAL;
                        NFe.Serie = this.Filial.NFeSerie;
                        NFe.TipoAmbiente = this.Filial.NFeAmbiente;
                        // Emission date is the current local time at the moment the model is
                        // chosen, not Data.
                        NFe.DataEmissao = DateTime.Now;
                        NFe.Modelo = this.Filial.NFeModelo;
                        // Precedence gives isEntrada() || (adjustment/complementary &&
                        // Operacao.isEntrada()). Example: an adjustment movement whose operation
                        // is an exit yields SAIDA, and a plain entry always yields ENTRADA.
                        NFe.TipoDocumento = isEntrada() || isNFeAjusteOuComplementarEntradaSaida() && Operacao.isEntrada() ? Movimento_NFe.TIPO_DOCUMENTO.ENTRADA.toInt() : Movimento_NFe.TIPO_DOCUMENTO.SAIDA.toInt();

                        // Both return operation types map to Devolucao, complementary entry or
                        // exit to Complementar, adjustment entry or exit to Ajuste, and everything
                        // else to Normal. The first matching test wins.
                        if (isTipoOperacaoDevolucaoFornecedor())
                            NFe.Finalidade = Movimento_NFe.FINALIDADE.Devolucao.toInt();
                        else if (isTipoOperacaoDevolucaoCliente())
                            NFe.Finalidade = (int)Movimento_NFe.FINALIDADE.Devolucao;
                        else if (isTipoOperacaoNFeComplementarEntrada() || isTipoOperacaoNFeComplementarSaida())
                            NFe.Finalidade = Movimento_NFe.FINALIDADE.Complementar.toInt();
                        else if (isTipoOperacaoNFeAjusteEntrada() || isTipoOperacaoNFeAjusteSaida())
                            NFe.Finalidade = Movimento_NFe.FINALIDADE.Ajuste.toInt();
                        else
                            NFe.Finalidade = Movimento_NFe.FINALIDADE.Normal.toInt();
                    }
                }
                else if (value == Movimento_NFe.MODELO.NFCe)
                {
                    if (this.NFCeIdentificador.Equals(default(System.Guid)))
                    {
                        NFCe.Movimento__Ide = this.Ide;
                        // A TipoEmissao of 1 or less is normalised to NORMAL. A higher value
                        // already present on the record is kept.
                        NFCe.TipoEmissao = NFCe.TipoEmissao <= 1 ? (int)Movimento_NFe.TIPO_EMISSAO.NORMAL : NFCe.TipoEmissao;
                        NFCe.Serie = this.Filial.NFCeSerie;
                        NFCe.TipoAmbiente = this.Filial.NFCeAmbiente;
                        NFCe.DataEmissao = DateTime.Now;
                        // Unlike the NFe branch, NFC-e, MDF-e, CF-e and NFS-e always get
                        // TipoDocumento ENTRADA and purpose Normal, whatever the movement type.
                        NFCe.TipoDocumento = (int)Movimento_NFe.TIPO_DOCUMENTO.ENTRADA;
                        NFCe.Modelo = this.Filial.NFCeModelo;
                        NFCe.Finalidade = (int)Movimento_NFe.FINALIDADE.Normal;
                    }
                }
                else if (value == Movimento_NFe.MODELO.MDFE)
                {
                    if (this.MDFeIdentificador.Equals(default(System.Guid)))
                    {
                        MDFe.Movimento__Ide = Ide;
                        MDFe.TipoEmissao = MDFe.TipoEmissao <= 1 ? (int)Movimento_NFe.TIPO_EMISSAO.NORMAL : MDFe.TipoEmissao;
                        MDFe.Serie = Filial.MDFeSerie;
                        MDFe.TipoAmbiente = Filial.MDFeAmbiente;
                        MDFe.DataEmissao = DateTime.Now;
                        MDFe.TipoDocumento = (int)Movimento_NFe.TIPO_DOCUMENTO.ENTRADA;
                        MDFe.Modelo = Filial.MDFeModelo;
                        MDFe.Finalidade = (int)Movimento_NFe.FINALIDADE.Normal;
                    }
                }
                else if (value == Movimento_NFe.MODELO.CFe)
                {
                    if (CFeIdentificador.Equals(System.Guid.Empty))
                    {
                        CFe.Movimento__Ide = this.Ide;
                        CFe.TipoEmissao = CFe.TipoEmissao <= 1 ? (int)Movimento_NFe.TIPO_EMISSAO.NORMAL : CFe.TipoEmissao;
                        CFe.DataEmissao = DateTime.Now;
                        // CF-e and NFS-e take their model from the enum, not from Filial, and
                        // leave Serie and TipoAmbiente unchanged.
                        CFe.Modelo = MODELO.CFe.toInt();
                        CFe.TipoDocumento = (int)TIPO_DOCUMENTO.ENTRADA;
                        CFe.Finalidade = (int)FINALIDADE.Normal;
                    }
                }
                else if (value.Equals(Movimento_NFe.MODELO.NFSe))
                {
                    if (NFSeIdentificador.isEmpty())
                    {
                        NFSe.Movimento__Ide = this.Ide;
                        NFSe.TipoEmissao = NFSe.TipoEmissao <= 1 ? (int)Movimento_NFe.TIPO_EMISSAO.NORMAL : NFSe.TipoEmissao;
                        NFSe.DataEmissao = DateTime.Now;
                        NFSe.Modelo = Movimento_NFe.MODELO.NFSe.toInt();
                        NFSe.TipoDocumento = Movimento_NFe.TIPO_DOCUMENTO.ENTRADA.toInt();
                        NFSe.Finalidade = FINALIDADE.Normal.toInt();
                    }
                }

                // Stored last, so every check made while the record is being prepared runs on the
                // previously selected model.
                tipo_NFe_Emissao = value;
            }
        }

        /// <summary>
        /// Entry movements follow the session's entry date filter. EmissaoNota uses the document's
        /// emission date, but only when it has a note number and a set date, and otherwise uses
        /// NotaEntradaEmissao. AutorizacaoRecebimento uses the authorization date, and otherwise
        /// NotaEntradaRecebimento. Any other filter uses Data. Exit movements follow the exit
        /// filter the same way but have no fallback, so an unset authorization date is returned as
        /// it is.
        /// </summary>
        public DateTime getDataForSintegraOrSped
        {
            get
            {
                if (Tipo.Equals(TIPO_MOVIMENTO.ENTRADA.toStringDescription()))
                {
                    if (Login.@get.FiltroEntradasSpedSintegra.Equals(FiltroDataEntradaSpedSintegraEnumerator.EmissaoNota))
                        return DadosNFe.NumeroNota.isNotZero() && DadosNFe.DataEmissao.isNotDefaultDate() ? DadosNFe.DataEmissao : NotaEntradaEmissao;
                    else if (Login.@get.FiltroEntradasSpedSintegra.Equals(FiltroDataEntradaSpedSintegraEnumerator.AutorizacaoRecebimento))
                        return DadosNFe.DataAutorizacao.isNotDefaultDate() ? DadosNFe.DataAutorizacao : NotaEntradaRecebimento;
                    else
                        return Data;
                }
                else
                {
                    if (Login.@get.FiltroSaidasSpedSintegra.Equals(SintegraSpedEnumerators.FiltroDataSaidaSpedSintegraEnumerator.AutorizacaoRecebimento))
                        return DadosNFe.DataAutorizacao;
                    else if (Login.@get.FiltroSaidasSpedSintegra.Equals(SintegraSpedEnumerators.FiltroDataSaidaSpedSintegraEnumerator.EmissaoNota))
                        return DadosNFe.DataEmissao;
                    else
                        return Data;
                }
            }
        }

        /// <summary>
        /// For an entry with a typed emission date and no authorization date, NotaEntradaEmissao
        /// wins. Otherwise the result is whatever getDataForSintegraOrSped chooses.
        /// </summary>
        public DateTime getDataDocForSped { get { return Tipo.Equals(TIPO_MOVIMENTO.ENTRADA.toStringDescription()) && NotaEntradaEmissao.isNotDefaultDate() && DadosNFe.DataAutorizacao.isDefaultDate() ? NotaEntradaEmissao : getDataForSintegraOrSped; } }

        /// <summary>
        /// Both get and set dispatch on setTipo_NFe_Emissao. Any model not listed, including the
        /// unset default, maps to the NFe record.
        /// </summary>
        public Sped.ViewModel.MovimentoNFeSpedViewModel DadosNFe
        {
            get
            {
                if (setTipo_NFe_Emissao == Movimento_NFe.MODELO.NFCe)
                    return NFCe;
                else if (setTipo_NFe_Emissao == Movimento_NFe.MODELO.MDFE)
                    return MDFe;
                else if (setTipo_NFe_Emissao == Movimento_NFe.MODELO.CFe)
                    return CFe;
                else if (setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.NFSe))
                    return NFSe;
                else return NFe;
            }

            set
            {
                if (setTipo_NFe_Emissao == Movimento_NFe.MODELO.NFCe)
                    NFCe = value;
                else if (setTipo_NFe_Emissao == Movimento_NFe.MODELO.MDFE)
                    MDFe = value;
                else if (setTipo_NFe_Emissao == Movimento_NFe.MODELO.CFe)
                    CFe = value;
                else if (setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.NFSe))
                    NFSe = value;
                else NFe = value;
            }
        }

        /// <summary>
        /// True when the current document is an NF-e and the NFC-e or CF-e record carries an access
        /// key. InformacoesComplementares then cites that key.
        /// </summary>
        public bool isNfeComNfceOuCfeReferenciada() { return DadosNFe.isNfe() && (NFCe.ChaveAcesso.isNotEmpty() || CFe.ChaveAcesso.isNotEmpty()); }
        /// <summary>
        /// Builds the note text in a fixed order: Observacao, contingency reason, approximate
        /// taxes, FCP totals, operation notes, referenced documents, returned IPI. Pieces are
        /// appended with uneven spacing and only the final result is trimmed.
        /// </summary>
        public String InformacoesComplementares
        {
            get
            {
                String comp = Observacao;

                if (isNfe())
                {
                    // The contingency text is added only for an NF-e (by selected model) whose
                    // record reports SVC-AN/SVC-RS or FS-DA emission.
                    if (DadosNFe.isSVCAnOuSVCRs || DadosNFe.isTipoEmissaoFSDA)
                        comp += Sped.ViewModel.MovimentoNFeSpedViewModel.getMotivoContingenciaInformacaoesComplementares(DadosNFe.DataEmissao);
                }
                
                // Added when any of the three approximate-tax values is above zero. Each value is
                // formatted with "n" in the current culture and paired with calcPercByValor
                // against the product tax base, and that base is recomputed for each of the three
                // percentages.
                if (ValorAproxTrib.isGreaterThanZero() || ValorAproximadoTributosEstadual.isGreaterThanZero() || ValorAproximadoTributosMunicipal.isGreaterThanZero())
                    comp += String.Format(" Valor Aprox Tributos Federal R$ {0} ({1}%), Estadual R$ {2} ({3}%), Municipal R$ {4} ({5}%) Fonte: IBPT.", ValorAproxTrib.ToString("n"), ValorAproxTrib.calcPercByValor(getTotalBaseImpostoOnlyProduto(), 2), ValorAproximadoTributosEstadual.ToString("n"),
                        ValorAproximadoTributosEstadual.calcPercByValor(getTotalBaseImpostoOnlyProduto(), 2), ValorAproximadoTributosMunicipal.ToString("n"), ValorAproximadoTributosMunicipal.calcPercByValor(getTotalBaseImpostoOnlyProduto(), 2));

                // Example: vFCP 10, vFCPST 0, vFCPSTRet 5 on an NF-e gives "Info fisco: total FCP:
                // … total FCPSTRet: …." The zero item is skipped, and the trailing space is
                // trimmed before the period is added.
                if (DadosNFe.isNfe() && getTotalTodosFcp().isGreaterThanZero())
                {
                    comp += "Info fisco: ";
                    if (getValorFcp().isGreaterThanZero()) comp += "total FCP: " + getValorFcp().toCurrencyString() + " ";
                    if (vFCPST.isGreaterThanZero()) comp += "total FCPST: " + vFCPST.toCurrencyString() + " ";
                    if (vFCPSTRet.isGreaterThanZero()) comp += "total FCPSTRet: " + vFCPSTRet.toCurrencyString() + " ";
                    comp = comp.Trim() + ".";
                }

                if (getOperacao__ObsFiscais.isNotEmpty())
                    comp += " " + getOperacao__ObsFiscais.Trim();

                // Active referenced documents take precedence. The NFC-e or CF-e key is cited only
                // when there are none, and the NFC-e key is preferred over the CF-e key.
                if (DocumentosReferenciadosOnlyAtivos.Any())
                    comp += DescricaoNotasReferenciadas();
                else if (isNfeComNfceOuCfeReferenciada())
                    comp += "Chave NF referenciada: " + (NFCe.ChaveAcesso.isNotEmpty() ? NFCe.ChaveAcesso : CFe.ChaveAcesso) + ".";

                if (getTotalIPIDevol.isGreaterThanZero())
                    comp += "Valor do IPI devolvido: " + getTotalIPIDevol.toCurrencyString() + ".";

                return comp.Trim();
            }
        }

        /// <summary>
        /// Starts from ObsNFCe when the selected model is NFCe and from ObsFiscais otherwise, then
        /// replaces placeholder tokens whose text comes from the AtalhoObsEnumerator descriptions.
        /// </summary>
        public String getOperacao__ObsFiscais
        {
            get
            {
                var obs = String.Empty;
                if (tipo_NFe_Emissao == MODELO.NFCe) obs = Operacao.ObsNFCe;
                else obs = Operacao.ObsFiscais;

                if (obs.Contains(OperacaoEnumerators.AtalhoObsEnumerator.PercentualIcmsAprov.toStringDescription()))
                {
                    var percIcmsAprov = ProdutosOnlyEntradaSaida.Where(i => i.PercCredICMS.isGreaterThanZero()).Any() ? ProdutosOnlyEntradaSaida.Where(i => i.PercCredICMS.isGreaterThanZero()).Average(j => j.PercCredICMS) : 0.00M;
                    // The percentage placeholder is filled from Filial.SimplesPercAprov with two
                    // decimals.
                    obs = obs.Replace(OperacaoEnumerators.AtalhoObsEnumerator.PercentualIcmsAprov.toStringDescription(), Filial.SimplesPercAprov.toStringFormat(2));
                }
                if (obs.Contains(OperacaoEnumerators.AtalhoObsEnumerator.ValorIcmsCred.toStringDescription()))
                {
                    // The credited-ICMS placeholder is filled with the sum of ValorCredICMS over
                    // entry or exit products, formatted with two decimals.
                    var valorIcmsCred = ProdutosOnlyEntradaSaida.Sum(i => i.ValorCredICMS);
                    obs = obs.Replace(OperacaoEnumerators.AtalhoObsEnumerator.ValorIcmsCred.toStringDescription(), valorIcmsCred.toStringFormat(2));
                }
                return obs;
            }
        }

        /// <summary>
        /// Lists at most 10 documents with an access key, after a single "Chave NF referenciada: "
        /// label, then at most 10 without a key as "Nota: number cpf/cnpj". Every entry ends with a
        /// comma, so up to 20 entries can appear.
        /// </summary>
        public string DescricaoNotasReferenciadas()
        {
            string chaves = string.Empty;
            if (DocumentosReferenciadosOnlyAtivos.Any(i => i.ChaveAcesso.isNotEmpty()))
            {
                chaves = "Chave NF referenciada: ";
                foreach (var item in DocumentosReferenciadosOnlyAtivos.Where(i => i.ChaveAcesso.isNotEmpty()).Take(10))
                    chaves += item.ChaveAcesso + ",";
            }

            if (DocumentosReferenciadosOnlyAtivos.Any(i => i.ChaveAcesso.isEmpty()))
            {
                foreach (var item in DocumentosReferenciadosOnlyAtivos.Where(i => i.ChaveAcesso.isEmpty()).Take(10))
                    chaves += String.Format("Nota: {0} {1},", item.Numero, item.getDescricaoCpfCnpj());
            }
            // InformacoesComplementares calls this only when active references exist, so at least
            // one loop has run and the text ends with a comma. Length - 1 is passed to
            // formatMaxLenght to cut that last character.
            string str = chaves.formatMaxLenght(chaves.Length - 1);
            return str;
        }

        public Movimento.TIPO_EMISSAO getTipoEmissao
        {
            get
            {
                // NOTA_ACERTO when neither the NFe nor the NFCe record has a note number, NORMAL
                // otherwise. The setter ignores any value assigned.
                return NFe.NumeroNota.Equals(0) && NFCe.NumeroNota.Equals(0) ? Movimento.TIPO_EMISSAO.NOTA_ACERTO : Movimento.TIPO_EMISSAO.NORMAL;
            }

            set
            {
            }
        }

        /// <summary>
        /// Returns Interna when the client's UF equals the session branch's UF, compared
        /// case-insensitively, or when the model is NFCe. Otherwise, all CFOPs starting with "5",
        /// or an "EX" client with country code 1058, also give Interna. An "EX" client with any
        /// other country gives Exterior, and everything else gives Interestadual. All() is true on
        /// an empty product list, so a movement with no products counts as Interna.
        /// </summary>
        public int getIdDest()
        {
            if (!CliFor.Uf.ToUpper().Equals(Login.@get.Filial.UF.ToUpper()))
                if (!DadosNFe.Modelo.Equals((int)MODELO.NFCe))
                    if (ProdutosOnlyEntradaSaidaAjusteComplementar.All(i => i.Cfop.ToString().StartsWith("5")) || (CliFor.Uf.Equals("EX") && CliFor.Pais.Codigo__Pais.Equals("1058")))
                        return DfeEnumerators.IdentificadorLocalDestinoEnumerator.Interna.toInt();
                    else if (CliFor.Uf.Equals("EX") && !CliFor.Pais.Codigo__Pais.Equals("1058"))
                        return DfeEnumerators.IdentificadorLocalDestinoEnumerator.Exterior.toInt();
                    else
                        return DfeEnumerators.IdentificadorLocalDestinoEnumerator.Interestadual.toInt();
            return DfeEnumerators.IdentificadorLocalDestinoEnumerator.Interna.toInt();
        }

        public int getIndPresencial
        {
            get
            {
                // Lazy default like getIndFinal. EntregaDomicilio requires all of these: not
                // delivery-without-CPF, a freight type other than SemFrete, freight above zero,
                // and an NFC-e document. Otherwise the stored value becomes Presencial.
                if (this.IndicadorPresenca.Equals((int)DfeEnumerators.IndicadorPresencaEnumerator.None))
                    IndicadorPresenca = isNotDeliverySemCpf() && (!FreteTipo.Equals((int)MovimentoEnumerators.TipoFreteEnumerator.SemFrete) && ValorFrete.isGreaterThanZero() && DadosNFe.isNfce()) ? (int)DfeEnumerators.IndicadorPresencaEnumerator.EntregaDomicilio : (int)DfeEnumerators.IndicadorPresencaEnumerator.Presencial;

                return IndicadorPresenca;
            }
        }

        public bool isNotDeliverySemCpf() { return !isDeliverySemCpf(); }
        /// <summary>
        /// Requires an interstate destination, a final consumer and a non-contributor recipient
        /// together. isConsumidorFinal may store IndicadorConsumidorFinal along the way.
        /// </summary>
        public bool checkExigePartilhaICMS() { return getIdDest().Equals(DfeEnumerators.IdentificadorLocalDestinoEnumerator.Interestadual.toInt()) && isConsumidorFinal() && getIndIEDest.Equals(INDICADOR_IE.NAO_CONTRIBUINTE.toInt()); }

        public List<Sped.ViewModel.MovimentoFinanceiroSpedViewModel> FinanceiroOnlyAtivos
        {
            get
            {
                return this.Financeiro.Where(i => i.Status.isNotApagado()).ToList();
            }
        }
        public decimal RecebidoCheques
        {
            get
            {
                // Cheque, installment and card totals use active items of type "C", "P" or "T",
                // and each also excludes items with Status -1.
                return this.FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals("C") && !i.Status.Equals(-1)).Sum(i => i.Valor);
            }
        }
        public decimal RecebidoParcelamento
        {
            get
            {
                return this.FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals("P") && !i.Status.Equals(-1)).Sum(i => i.Valor);
            }
        }
        public decimal RecebidoCartao
        {
            get
            {
                return FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals("T") && !i.Status.Equals(-1)).Sum(i => i.Valor);
            }
        }
        public decimal RecebidoDinheiro
        {
            get
            {
                // Cash sums every active item of type "D". Unlike the three totals above, it
                // applies no separate Status -1 check.
                decimal totalDinheiro = 0.00M;
                foreach (var item in FinanceiroOnlyAtivos)
                    if (item.Tipo.Equals("D"))
                        totalDinheiro += item.Valor;

                return totalDinheiro;
            }
        }

        public String getIndPag
        {
            get
            {
                // Any cheque, installment or card amount gives "1", even when cash was also
                // received. Cash alone gives "0", and no payment gives "2". Example: 50 cash plus
                // 20 card gives "1". In the NF-e layout, 0 means paid in full, 1 deferred and 2
                // other.
                if (RecebidoCheques > 0.00M || RecebidoParcelamento > 0.00M || RecebidoCartao > 0.00M)
                    return "1";
                else if (RecebidoDinheiro > 0.00M)
                    return "0";
                else return "2";
            }

            private set { }
        }
        public decimal getValorFrete
        {
            get
            {
                // Freight counts only when a freight type is set. A ValorFrete left on a SemFrete
                // movement gives 0.
                if (FreteTipo != (int)MovimentoEnumerators.TipoFreteEnumerator.SemFrete)
                    return ValorFrete;
                else return 0.00M;
            }
        }
        public Movimento.TIPO_EMISSAO getTipoEmissaoSintegra
        {
            get
            {
                // NORMAL requires an NFe or NFCe number and a NotaEntrada of zero. An entry whose
                // number was typed in NotaEntrada gives NOTA_ACERTO even when a document number
                // exists.
                return (NFe.NumeroNota.isNotZero() || NFCe.NumeroNota.isNotZero()) && NotaEntrada.isZero() ? Movimento.TIPO_EMISSAO.NORMAL : Movimento.TIPO_EMISSAO.NOTA_ACERTO;
            }
        }

        /// <summary>
        /// DeliveryStatus counts as no delivery only when it is SEM_DELIVERY or CANCELADO. Any
        /// other status is treated as a delivery.
        /// </summary>
        public bool isNotDelivery() { List<int> list = new List<int> { (int)Movimento_Delivery_Status.DELIVERY_STATUS.SEM_DELIVERY, (int)Movimento_Delivery_Status.DELIVERY_STATUS.CANCELADO }; return list.Contains(DeliveryStatus); }
        public bool isDelivery() { return !isNotDelivery(); }
        public decimal getValorFreteNfe
        {
            get
            {
                // Freight is dropped from the document when the movement is a delivery without
                // CPF, otherwise it follows getValorFrete.
                if (isDeliverySemCpf())
                    return 0.00M;
                else return getValorFrete;
            }
        }
        public bool isDeliverySemCpf()
        {
            // True when the movement is a delivery or carries freight, and the session's Gourmet
            // or PDV settings (whichever is present) enable NFC-e delivery without CPF.
            return (isDelivery() || getValorFrete.isGreaterThanZero()) && (Login.@get.Gourmet.isNotNull() && Login.@get.Gourmet.HabilitaNfceDeliverySemCpf || Login.@get.PDV.isNotNull() && Login.@get.PDV.HabilitaNfceDeliverySemCpf);
        }

        /// <summary>
        /// Uses EfetivadoData when it has been set and falls back to Data otherwise.
        /// </summary>
        public DateTime getEfetivadoDataOrMovimentoData() { return this.EfetivadoData.isNotDefaultDate() ? this.EfetivadoData : this.Data; }
        /// <summary>
        /// In the NF-e access key, characters 6 to 19 hold the issuer's CNPJ. The key must
        /// therefore have at least 20 characters, and it is compared with the session branch's CNPJ
        /// as returned by getFormatCNPJ(true).
        /// </summary>
        public bool notaEntradaNotCnpjProprio() { return NotaEntradaChaveAcesso.Substring(6, 14).isNotEquals(Login.@get.Filial.getFormatCNPJ(true)); }
    }
}
