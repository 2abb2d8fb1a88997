
/*
 * Holds one line item of a movement as a flat set of properties: identity, quantity and money
 * values, tax bases, rates and amounts, cancellation and stock-posting audit data, and links to
 * related objects. Most links pair an object property with a flattened key property whose name has
 * a double underscore. The key property reads or writes a field on that object, so a row of keys
 * can be assigned without loading the objects. Many flattened keys create an empty object on first
 * touch, while others read through the object directly and need it set beforehand.
 */
using Entity.Models.View.FuncionarioViewModels;


using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Entity {
    public partial class Movimento_Produto : INotifyPropertyChanged, ICloneable {
        /// <summary>
        /// Because this is a public const, its text is copied into each compiled caller, so a
        /// change reaches other assemblies only after they are rebuilt.
        /// </summary>
        public const string EXCEPTION_MOVIMENTO_PRODUTO_CANCELADO = "Este item está cancelado";
        
        [DataMember]
        public Guid Ide { get; set; }
        [DataMember]
        public string Tipo { get; set; }
        public Filial Filial { get; set; }
        /// <summary>
        /// Both the getter and the setter create an empty Filial when none is set, so even a read
        /// changes the object. On a fresh item, reading Filial__Codigo leaves Filial non-null and
        /// returns whatever Codigo a new Filial holds. Assigning Filial later replaces that
        /// placeholder and any code set through it.
        /// </summary>
        public int Filial__Codigo {
            get {
                if (Filial == null)
                    Filial = new Filial();
                return Filial.Codigo;
            }
            set {
                if (Filial == null)
                    Filial = new Filial();
                Filial.Codigo = value;
            }
        }
        public int Sequencia { get; set; }
        /// <summary>
        /// This is a plain Guid that is not tied to any object here. Movimento_Origem__Ide further
        /// down is a different link, and it goes through a Movimento object.
        /// </summary>
        public Guid Movimento__Ide { get; set; }
        public int Linha { get; set; }
        [DataMember]
        public Produto Produto { get; set; }
        /// <summary>
        /// Uses the same create-on-touch rule as Filial__Codigo. Produto__Ide, Produto__Tipo and
        /// the grade accessors below read Produto without a null check, so touching Produto__Codigo
        /// first is what makes them usable on a fresh item.
        /// </summary>
        public string Produto__Codigo {
            get {
                if (Produto == null)
                    Produto = new Produto();
                return Produto.Codigo;
            }
            set {
                if (Produto == null)
                    Produto = new Produto();
                Produto.Codigo = value;
            }
        }
        /// <summary>
        /// Reads and writes through Produto with no guard, so Produto must already exist. Example:
        /// on a new item, setting Produto__Codigo = "A1" and then Produto__Ide works, while setting
        /// Produto__Ide first throws NullReferenceException.
        /// </summary>
        public Guid Produto__Ide { get => Produto.Ide; set => Produto.Ide = value; }
        /// <summary>
        /// Qtde, Valor_Unit, Valor_Total, Desc_Valor and Valor_Final are stored independently.
        /// Nothing here derives Valor_Total from Qtde times Valor_Unit, or Valor_Final from the
        /// discount, so the code that fills them must keep them in agreement.
        /// </summary>
        public decimal Qtde { get; set; }
        public decimal Valor_Unit { get; set; }
        [DataMember]
        public decimal Valor_Total { get; set; }
        [DataMember]
        public decimal Desc_Valor { get; set; }
        public decimal Valor_Final { get; set; }
        /// <summary>
        /// The tax bases, rates and amounts from here on are plain stored values with no rounding,
        /// range check or cross-check. A base and its amount can disagree if a caller updates only
        /// one of them.
        /// </summary>
        public decimal Base_ICMS { get; set; }
        public decimal Valor_ICMS { get; set; }
        public decimal Base_ICMS_ST { get; set; }
        public decimal Valor_ICMS_ST { get; set; }
        public decimal Valor_PIS { get; set; }
        public decimal Valor_COFINS { get; set; }
        public decimal Valor_Aprox_Trib { get; set; }
        public string ICMS_CST { get; set; }
        public string PIS_COFINS_ST { get; set; }
        public int CFOP { get; set; }
        public int CFOP_Original { get; set; }
        public decimal Total_Custo { get; set; }
        public decimal ICMS_Perc { get; set; }
        public decimal Perc_Cred_ICMS { get; set; }
        public decimal Valor_Cred_ICMS { get; set; }
        public decimal ICMS_BCST_MVA { get; set; }
        public decimal ICMS_Perc_ST { get; set; }
        public decimal Valor_Frete { get; set; }
        public decimal Valor_Seguro { get; set; }
        public decimal Valor_Outro { get; set; }
        public decimal Base_IPI { get; set; }
        public decimal Valor_IPI { get; set; }
        public decimal Base_PIS { get; set; }
        public decimal Base_COFINS { get; set; }
        public string Produto__Tipo { get => Produto.Tipo; set => Produto.Tipo = value; }
        /// <summary>
        /// Creates the selected grade when it is missing, but Produto itself must be non-null,
        /// because only SelectedGrade is guarded.
        /// </summary>
        public string Produto__Codigo_Grade { get { if (Produto.SelectedGrade == null) Produto.SelectedGrade = new ProdutoGrade(); return Produto.SelectedGrade.Codigo; } set { if (Produto.SelectedGrade == null) Produto.SelectedGrade = new ProdutoGrade(); Produto.SelectedGrade.Codigo = value; } }
        /// <summary>
        /// The guard is an if/else-if, so a Tamanho is created only when the grade already existed.
        /// When SelectedGrade is created in this same call, the code goes straight to
        /// SelectedGrade.Tamanho.Codigo and depends on whatever Tamanho a new ProdutoGrade holds.
        /// </summary>
        public int Produto__Tamanho { get { if (Produto.SelectedGrade == null) Produto.SelectedGrade = new ProdutoGrade(); else if (Produto.SelectedGrade.Tamanho == null) Produto.SelectedGrade.Tamanho = new Tamanho(); return Produto.SelectedGrade.Tamanho.Codigo; } set { if (Produto.SelectedGrade == null) Produto.SelectedGrade = new ProdutoGrade(); else if (Produto.SelectedGrade.Tamanho == null) Produto.SelectedGrade.Tamanho = new Tamanho(); Produto.SelectedGrade.Tamanho.Codigo = value; } }
        /// <summary>
        /// Reads the grade's own Tamanho__Ide rather than Tamanho.Codigo and guards nothing. Both
        /// Produto and Produto.SelectedGrade must therefore be set, and touching
        /// Produto__Codigo_Grade first satisfies that.
        /// </summary>
        public Guid Tamanho__Ide { get => Produto.SelectedGrade.Tamanho__Ide; set => Produto.SelectedGrade.Tamanho__Ide = value; }
        /// <summary>
        /// Has the same if/else-if shape as Produto__Tamanho, applied to Cor: a Cor is created only
        /// when the grade existed before the call.
        /// </summary>
        public int Produto__Cor { get { if (Produto.SelectedGrade == null) Produto.SelectedGrade = new ProdutoGrade(); else if (Produto.SelectedGrade.Cor == null) Produto.SelectedGrade.Cor = new Cor(); return Produto.SelectedGrade.Cor.Codigo; } set { if (Produto.SelectedGrade == null) Produto.SelectedGrade = new ProdutoGrade(); else if (Produto.SelectedGrade.Cor == null) Produto.SelectedGrade.Cor = new Cor(); Produto.SelectedGrade.Cor.Codigo = value; } }
        /// <summary>
        /// Like Tamanho__Ide, this needs Produto and Produto.SelectedGrade to be non-null before it
        /// is read or written.
        /// </summary>
        public Guid Cor__Ide { get => Produto.SelectedGrade.Cor__Ide; set => Produto.SelectedGrade.Cor__Ide = value; }
        [DataMember]
        public decimal Comissao { get; set; }
        [DataMember]
        public string Complemento { get; set; }
        public ProdutoComposicao Composicao { get; set; }
        public decimal vBCUFDest { get; set; }
        public decimal vBCFCPUFDest { get; set; }
        public decimal pFCPUFDest { get; set; }
        public decimal pICMSUFDest { get; set; }
        public decimal pICMSInter { get; set; }
        public decimal pICMSInterPart { get; set; }
        public decimal vFCPUFDest { get; set; }
        public decimal vICMSUFDest { get; set; }
        public decimal vICMSUFRemet { get; set; }
        public Guid Relacionado__Ide { get; set; }
        public TabelaPreco Tabela_Preco { get; set; }
        /// <summary>
        /// A create-on-touch link to the price table by Guid. Reading it on a fresh item leaves a
        /// placeholder TabelaPreco in Tabela_Preco.
        /// </summary>
        public Guid Tabela_Preco__Ide {
            get {
                if (Tabela_Preco == null)
                    Tabela_Preco = new TabelaPreco();
                return Tabela_Preco.Ide;
            }
            set {
                if (Tabela_Preco == null)
                    Tabela_Preco = new TabelaPreco();
                Tabela_Preco.Ide = value;
            }
        }
        public Funcionario Vendedor { get; set; }
        /// <summary>
        /// Vendedor__Codigo and Vendedor__Ide share one Funcionario instance, so they can be set in
        /// either order. Assigning Vendedor afterwards discards both values.
        /// </summary>
        public int Vendedor__Codigo {
            get {
                if (Vendedor == null)
                    Vendedor = new Funcionario();
                return Vendedor.Codigo;
            }
            set {
                if (Vendedor == null)
                    Vendedor = new Funcionario();
                Vendedor.Codigo = value;
            }
        }


        /// <summary>
        /// SomaComissao and Calcula_Comissao are separate flags, and nothing here ties either one
        /// to Comissao or to the other.
        /// </summary>
        public bool SomaComissao { get; set; }

        /// <summary>
        /// Cancellation data is spread over Cancelado_Data, Cancelado_Comentario and the employee
        /// reached through Cancelado_FuncionarioObj. This class neither sets nor clears any of them
        /// when an item changes state.
        /// </summary>
        public DateTime Cancelado_Data { get; set; }
        public Funcionario Cancelado_FuncionarioObj { get; set; }
        /// <summary>
        /// Cancelado_Funcionario and Cancelado_Funcionario__Ide both write into the same lazily
        /// created Funcionario, which is a different object from Vendedor.
        /// </summary>
        public int Cancelado_Funcionario {
            get {
                if (Cancelado_FuncionarioObj == null)
                    Cancelado_FuncionarioObj = new Funcionario();
                return Cancelado_FuncionarioObj.Codigo;
            }
            set {
                if (Cancelado_FuncionarioObj == null)
                    Cancelado_FuncionarioObj = new Funcionario();
                Cancelado_FuncionarioObj.Codigo = value;
            }
        }
        public string Cancelado_Comentario { get; set; }
        public string Save_Machine_Name { get; set; }
        public string Save_Versao { get; set; }

        /// <summary>
        /// Id is an int kept apart from the Guid Ide, and nothing here keeps the two related.
        /// </summary>
        public int Id { get; set; }
        public DateTime Impressao_Data { get; set; }
        public int Impressao_Por { get; set; }

        [DataMember]
        public int Adicional__Tipo { get; set; }
        /// <summary>
        /// Holds a list of the same type, so an item can carry child items, each with its own
        /// values, taxes and further Adicionais. Any code walking it has to handle that nesting to
        /// any depth.
        /// </summary>
        [DataMember]
        public List<Movimento_Produto> Adicionais { get; set; }
        public int Pedido_Filial { get; set; }
        [DataMember]
        public decimal Valor_Promocao { get; set; }
        public bool Calcula_Comissao { get; set; }
        public int Liberar_Movimento { get; set; }
        public string Save_Machine_Mac { get; set; }
        public decimal Qtde_Estoque_Atual { get; set; }
        public string Machine_Name_Alteracao { get; set; }
        public string Machine_Mac_Alteracao { get; set; }
        public decimal vBCFCP { get; set; }

        public decimal pFCP { get; set; }

        public decimal vFCP { get; set; }

        public decimal vBCFCPST { get; set; }

        public decimal pFCPST { get; set; }

        public decimal vFCPST { get; set; }

        public decimal vBCFCPSTRet { get; set; }

        public decimal pFCPSTRet { get; set; }

        public decimal vFCPSTRet { get; set; }

        public int CodEnqIPI { get; set; }

        public decimal Base_ICMS_ST_Ret { get; set; }

        public decimal Valor_ICMS_ST_Ret { get; set; }

        public decimal ICMS_Perc_ST_Ret { get; set; }

        public string IPI_CST { get; set; }

        public string PIS_CST { get; set; }

        public string COFINS_CST { get; set; }

        public decimal PIS_Perc { get; set; }

        public decimal COFINS_Perc { get; set; }

        public int Origem_Mercadoria { get; set; }

        public string CSOSN { get; set; }

        public int modBC { get; set; }

        public int modBCST { get; set; }

        public decimal pRedBC { get; set; }

        public decimal pRedBCST { get; set; }

        public decimal vICMSDeson { get; set; }

        public int motDesICMS { get; set; }

        public decimal vICMSOp { get; set; }

        public decimal pDif { get; set; }

        public decimal vICMSDif { get; set; }

        public decimal ICMS_BC_MVA { get; set; }

        public decimal Base_ICMS_ST_Ret_UF_Dest { get; set; }

        public decimal Valor_ICMS_ST_Ret_UF_Dest { get; set; }

        public decimal ICMS_Perc_ST_Ret_UF_Dest { get; set; }

        public string DctfNatRecPIS { get; set; }

        public string DctfNatRecCofins { get; set; }

        public decimal Contagem_Digitado { get; set; }
        public Delivery Delivery { get; set; }
        /// <summary>
        /// A create-on-touch link like Filial__Codigo: a read on a fresh item installs an empty
        /// Delivery.
        /// </summary>
        public Guid Delivery__Ide {
            get {
                if (Delivery == null)
                    Delivery = new Delivery();
                return Delivery.Ide;
            }
            set {
                if (Delivery == null)
                    Delivery = new Delivery();
                Delivery.Ide = value;
            }
        }
        /// <summary>
        /// Writes into the same Funcionario as Vendedor__Codigo, creating it when Vendedor is null.
        /// </summary>
        public Guid Vendedor__Ide {
            get {
                if (Vendedor == null)
                    Vendedor = new Funcionario();
                return Vendedor.Ide;
            }
            set {
                if (Vendedor == null)
                    Vendedor = new Funcionario();
                Vendedor.Ide = value;
            }
        }
        /// <summary>
        /// Shares the lazily created object with Cancelado_Funcionario, so setting both fills one
        /// Funcionario.
        /// </summary>
        public Guid Cancelado_Funcionario__Ide {
            get {
                if (Cancelado_FuncionarioObj == null)
                    Cancelado_FuncionarioObj = new Funcionario();
                return Cancelado_FuncionarioObj.Ide;
            }
            set {
                if (Cancelado_FuncionarioObj == null)
                    Cancelado_FuncionarioObj = new Funcionario();
                Cancelado_FuncionarioObj.Ide = value;
            }
        }
        [DataMember]
        public Movimento Movimento_Origem { get; set; }
        /// <summary>
        /// A create-on-touch link to the originating Movimento. The DataMember-marked
        /// Movimento_Origem carries the whole object, while this accessor exposes only its Ide.
        /// </summary>
        public Guid Movimento_Origem__Ide { get { if (Movimento_Origem == null) Movimento_Origem = new Movimento(); return Movimento_Origem.Ide; } set { if (Movimento_Origem == null) Movimento_Origem = new Movimento(); Movimento_Origem.Ide = value; } }
        public DateTime Data_Lancamento { get; set; }
        /// <summary>
        /// Has the same self-referencing list shape as Adicionais but is a separate collection, so
        /// child items of each kind are kept apart.
        /// </summary>
        [DataMember]
        public List<Movimento_Produto> Combinacoes { get; set; }
        /// <summary>
        /// Posting to stock and reversing it each record a flag, a date, the Guid of who did it, a
        /// machine MAC and name, and a version. The two groups are independent, and this class does
        /// not keep their flags mutually exclusive.
        /// </summary>
        public bool Efetivado_Estoque { get; set; }
        public DateTime Efetivado_Estoque_Data { get; set; }
        public Guid Efetivado_Estoque_Por { get; set; }
        public string Efetivado_Estoque_Machine_Mac { get; set; }
        public string Efetivado_Estoque_Machine_Name { get; set; }
        public string Efetivado_Estoque_Versao { get; set; }
        public bool Desefetivado_Estoque { get; set; }
        public DateTime Desefetivado_Estoque_Data { get; set; }
        public Guid Desefetivado_Estoque_Por { get; set; }
        public string Desefetivado_Estoque_Machine_Mac { get; set; }
        public string Desefetivado_Estoque_Machine_Name { get; set; }
        public string Desefetivado_Estoque_Versao { get; set; }
        /// <summary>
        /// The _Bridge flags are stored next to the main posting flags, and nothing here ties them
        /// together.
        /// </summary>
        public bool Efetivado_Estoque_Bridge { get; set; }
        public bool Desefetivado_Estoque_Bridge { get; set; }
        public int Tipo_Baixa_Composicao { get; set; }
        public string xPed { get; set; }
        public string nItemPed { get; set; }
        public bool DiminuirIcmsDesonerado { get; set; }
        public decimal IcmsEfetivoPercRedBc { get; set; }
        public decimal IcmsEfetivoBc { get; set; }
        public decimal IcmsEfetivoPerc { get; set; }
        public decimal IcmsEfetivoValor { get; set; }
        public DateTime DataAcerto { get; set; }
        public decimal EmprestimoTotalPendente { get; set; }
        public decimal QtdeConvertida { get; set; }
        public bool AlteradoXml { get; set; }
        public Guid AlteradoXmlPor { get; set; }
        public Guid TokenBridge { get; set; }
        public Guid MotivoCancelamento__Ide { get; set; }
        public string NatRecPisCofins { get; set; }
        public decimal FormaPagamentoJuros { get; set; }
        public decimal FormaPagamentoDesconto { get; set; }
        public int IdMercos { get; set; }
        public ProdutoPromocao ProdutoPromocao { get; set; }
        /// <summary>
        /// Has no guard, so ProdutoPromocao must be assigned before this is read or written, unlike
        /// the create-on-touch links.
        /// </summary>
        public Guid ProdutoPromocao__Ide { get => ProdutoPromocao.Ide; set => ProdutoPromocao.Ide = value; }
        /// <summary>
        /// The Iss values are per-item fields separate from the general tax fields. IssPisValor and
        /// Valor_PIS, for example, are different properties, and nothing keeps them in step.
        /// </summary>
        public int IssCst { get; set; }
        public int IssExigibilidade { get; set; }
        public bool IssRetido { get; set; }
        public decimal IssPerc { get; set; }
        public decimal IssValor { get; set; }
        public string IssProcessoSuspensao { get; set; }
        public int IssCodigoDeducao { get; set; }
        public string IssDeducao { get; set; }
        public decimal IssPisPerc { get; set; }
        public decimal IssCofinsPerc { get; set; }
        public decimal IssInssPerc { get; set; }
        public decimal IssIrPerc { get; set; }
        public decimal IssCsllPerc { get; set; }
        public decimal IssCppPerc { get; set; }
        public decimal IssOutrasPerc { get; set; }
        public decimal IssPisValor { get; set; }
        public decimal IssCofinsValor { get; set; }
        public decimal IssInssValor { get; set; }
        public decimal IssIrValor { get; set; }
        public decimal IssCsllValor { get; set; }
        public decimal IssCppValor { get; set; }
        public decimal IssOutrasValor { get; set; }
        public decimal CustoMedio { get; set; }
        public decimal ValorComissaoComissionado1 { get; set; }
        public decimal ValorComissaoComissionado2 { get; set; }
        public Guid MovimentoRelacionado__Ide { get; set; }
        /// <summary>
        /// Reaches into Produto.SelectedGrade with no guard. Assign the grade, or touch
        /// Produto__Codigo_Grade, before using this.
        /// </summary>
        public Guid ProdutoGrade__Ide { get => Produto.SelectedGrade.Ide; set { Produto.SelectedGrade.Ide = value; } }
        public decimal ValorDifal { get; set; }
        public decimal ValorAntecipacaoIcms { get; set; }
        public decimal ValorAproximadoTributosEstadual { get; set; }
        public decimal ValorAproximadoTributosMunicipal { get; set; }
        public string MotivoCancelamento { get; set; }
        public string MotivoDescontoAcrescimo { get; set; }
        public Guid MotivoDescontoAcrescimo__Ide { get; set; }
        public bool IcmsStSomaTotal { get; set; }
        public bool Adicional__PermiteRemover { get; set; }
        public decimal QtdeConferencia { get; set; }
        public decimal DimensaoLargura { get; set; }
        public decimal DimensaoAltura { get; set; }
        public decimal DimensaoProfundidade { get; set; }
        public int Status { get; set; }
        public bool InformarIcmsStDesonerado { get; set; }
        public decimal ValorIcmsStDesonerado { get; set; }
        public int MotDesIcmsSt { get; set; }
        public decimal PercFcpDif { get; set; }
        public decimal ValorFcpDif { get; set; }
        public decimal ValorFcpEfet { get; set; }
        public bool SomaPisSt { get; set; }
        public bool SomaCofinsSt { get; set; }
        public decimal BasePisSt { get; set; }
        public decimal BaseCofinsSt { get; set; }
        public decimal PisPercSt { get; set; }
        public decimal CofinsPercSt { get; set; }
        public decimal ValorPisSt { get; set; }
        public decimal ValorCofinsSt { get; set; }
        public decimal QtdeConferenciaPedido { get; set; }
        public bool SaveWeb { get; set; }
        public DateTime DataAlteracao { get; set; }
        public decimal AdRemIcmsMonofasico { get; set; }
        public decimal PercentualDestinoAdRemIcmsMonofasicoRetencao { get; set; }
        public decimal PercentualDiferimentoMonofasico { get; set; }
        public decimal AdRemIcmsMonofasicoRetido { get; set; }
        public decimal AdRemIcmsMonofasicoReducao { get; set; }
        public decimal ValorIcmsSubstituto { get; set; }
        public string CreditoPresumidoCodigoBenef { get; set; }
        public decimal CreditoPresumidoPerc { get; set; }
        public decimal CreditoPresumidoValor { get; set; }
        public string CodigoBenefRbc { get; set; }
        /// <summary>
        /// The second seller uses a commission view-model type rather than Funcionario, with its
        /// own ComissaoVendedor2 amount beside Comissao.
        /// </summary>
        public FuncionarioForComissaoViewModel Vendedor2 { get; set; }
        /// <summary>
        /// Has no guard, so Vendedor2 must be assigned first, unlike Vendedor__Ide, which creates
        /// its Funcionario when needed.
        /// </summary>
        public Guid Vendedor2__Ide { get => Vendedor2.Ide; set => Vendedor2.Ide = value; }
        public decimal ComissaoVendedor2 { get; set; }
        public int FilialEfetivaEstoque { get; set; }
        public string CodigoBenefUf { get; set; }
        public decimal CsllPerc { get; set; }
        public decimal CsllValor { get; set; }
        public decimal IrrfPerc { get; set; }
        public decimal IrrfValor { get; set; }
        public decimal DescontoValeComprasCresceVendas { get; set; }
        public decimal QtdePromocaoCresceVendas { get; set; }
        public string CstIs { get; set; }
        public string cClassTribIs { get; set; }
        public decimal pIs { get; set; }
        public decimal pIsEspec { get; set; }
        public decimal vBcIs { get; set; }
        public decimal vIs { get; set; }
        /// <summary>
        /// Writes straight into the Produto object, so the value is shared by anything else holding
        /// that same Produto instance. Produto must be non-null.
        /// </summary>
        public decimal ProdutoPercentualBiodisel { get => Produto.PercentualBiodiesel; set => Produto.PercentualBiodiesel = value; }
        /// <summary>
        /// This group of per-item fields is plain storage like the others: no amount in it is
        /// computed here from a rate or base field.
        /// </summary>
        public string CstIbsCbs { get; set; }
        public string cClassTribIbsCbs { get; set; }
        public decimal vBcIbsCbs { get; set; }
        public decimal pIbsUf { get; set; }
        public decimal pDifIbsUf { get; set; }
        public decimal vDifIbsUf { get; set; }
        public decimal vDevTribIbsUf { get; set; }
        public decimal pRedAliqIbsUf { get; set; }
        public decimal pAliqEfetIbsUf { get; set; }
        public decimal vIbsUf { get; set; }
        public decimal pIbsMun { get; set; }
        public decimal pDifIbsMun { get; set; }
        public decimal vDifIbsMun { get; set; }
        public decimal vDevTribIbsMun { get; set; }
        public decimal pRedAliqIbsMun { get; set; }
        public decimal pAliqEfetIbsMun { get; set; }
        public decimal vIbsMun { get; set; }
        public decimal pRedutor { get; set; }
        public decimal pCbs { get; set; }
        public decimal pDifCbs { get; set; }
        public decimal vDifCbs { get; set; }
        public decimal vDevTribCbs { get; set; }
        public decimal pRedAliqCbs { get; set; }
        public decimal pAliqEfetCbs { get; set; }
        public decimal vCbs { get; set; }
        public decimal adRemIbs { get; set; }
        public decimal adRemCbs { get; set; }
        public decimal vIbsMono { get; set; }
        public decimal vCbsMono { get; set; }
        public decimal adRemIbsReten { get; set; }
        public decimal adRemCbsReten { get; set; }
        public decimal vIbsMonoReten { get; set; }
        public decimal vCbsMonoReten { get; set; }
        public decimal adRemIbsRet { get; set; }
        public decimal adRemCbsRet { get; set; }
        public decimal vIbsMonoRet { get; set; }
        public decimal vCbsMonoRet { get; set; }
        public decimal pDifMonoIbs { get; set; }
        public decimal pDifMonoCbs { get; set; }
        public decimal vIbsMonoDif { get; set; }
        public decimal vCbsMonoDif { get; set; }
        public decimal pAliqIbsUf { get; set; }
        public decimal pAliqIbsMun { get; set; }
        public decimal pAliqCbs { get; set; }
        public decimal vTribIbsUf { get; set; }
        public decimal vTribIbsMun { get; set; }
        public decimal vTribCbs { get; set; }
        public decimal vBcCredPres { get; set; }
        public string cCredPres { get; set; }
        public decimal pCredPresIbs { get; set; }
        public decimal pCredPresCbs { get; set; }
        public decimal vCredPresIbs { get; set; }
        public decimal vCredPresCbs { get; set; }
        /// <summary>
        /// A plain Guid, like MovimentoRelacionado__Ide and Relacionado__Ide. These three links
        /// have no object behind them, and none is checked against the others.
        /// </summary>
        public Guid MovimentoDevolvido__Ide { get; set; }
        public int TribIssqn { get; set; }
        public int TpImunidade { get; set; }
        public int TpRetIssqn { get; set; }
        public string cIndOpIss { get; set; }
        public string nBM { get; set; }
        public decimal pRedBCBM { get; set; }
        public decimal vRedBCBM { get; set; }
        public int tpSusp { get; set; }
    }
}
