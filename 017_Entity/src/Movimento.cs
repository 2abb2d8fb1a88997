/*
 * Holds one movement record as a flat set of public properties for amounts, flags, dates,
 * transport data and fiscal fields, plus references to related objects such as branch, operation,
 * customer, staff, cash register, table and delivery. Many related objects also get a flattened
 * `__Codigo` or `__Ide` property that reads or writes straight into the nested object, so callers
 * can set keys without building the object themselves. Some of these accessors create the nested
 * object on first use, while others read it directly and need it assigned beforehand. Only members
 * marked DataMember take part in DataContractSerializer output.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Entity.Models.View.FuncionarioViewModels;

namespace Entity
{
    [Serializable]
    [DataContract]
    public partial class Movimento : ICloneable
    {
        #region Mensagens

        /// <summary>
        /// User-facing message texts kept as public constants so callers share one wording. Because
        /// they are `const`, their values are copied into calling assemblies at compile time, so a
        /// changed text reaches callers only once those callers are recompiled.
        /// </summary>
        public const string EXCEPTION_MOVIMENTO_PRODUTO_FATOR_INCORRETO = "A quantidade informada não condiz com o fator de conversão do produto";

        public const string MOVIMENTO_EFETIVADO = "Movimento já efetivado.";
        public const string MOVIMENTO_MESCLADO = "Movimento mesclado para outra mesa/comanda. Não é possível alterar";
        public const string SELECIONE_ITEM_CANCELAMENTO = "Selecione um item para o cancelamento";
        public const string ITEM_JA_CANCELADO = "O item já se encontra cancelado";
        public const string CARREGUE_TODOS_OS_ITENS = "Carregue todos os itens para cancelar.";
        public const string ITEM_JA_EFETIVADO = "O item já se encontra efetivado, não é possível cancelar";
        public const string MOVIMENTO_MODO_RECEBIMENTO = "Movimento em modo recebimento.";
        /// <summary>
        /// The embedded `\n` splits this message over two lines wherever it is shown, so keep the
        /// escape if the wording changes.
        /// </summary>
        public const string MOVIMENTO_MODO_RECEBIMENTO_CLI_TROCA = "Movimento em modo recebimento. \nNão é permitido trocar para cliente que tenha desconto, ou tabela, ou vendedor obrigatório.";
        public const string CANCELAR_MODO_RECEBIMENTO = "Deseja cancelar o modo recebimento?";
        public const string TROCA_VALOR_IGUAL = "Não é permitido recebimento em dinheiro com troco para movimentos com Troca de valores iguais";
        public const string EXCEPTION_MOV_ANTERIOR_NAO_ENCONTRADO = "Não foi encontrado um movimento anterior";
        public const string EXCEPTION_MOV_POSTERIOR_NAO_ENCONTRADO = "Não foi encontrado um movimento posterior";
        public const string LINHA_NAO_ENCONTRADA = "Linha não encontrada, verifique.";
        public const string CANCELAR_MODO_CONFERENCIA_MESA = "Deseja cancelar a conferência de mesa?";
        public const string EXCEPTION_FECHAR_MOVIMENTO_SEM_MESA = "Não é possível fechar mesa de movimentos não relacionados a uma mesa/comanda";
        public const string ENCONTRE_GRAVE_MOV_ANTES = "Encontre ou grave uma Saída antes";
        public const string SEQUENCIA_OBRIGATORIO_BRIDGE = "Sequencia é obrigatório fora do modo Bridge";
        public const string SELECIONE_CLIENTE = "Escolha um cliente/fornecedor antes";

        #endregion

        #region ProtectedVars
        /// <summary>
        /// Private and without a DataMember attribute, so DataContractSerializer skips it.
        /// Field-based serialization enabled by [Serializable] still carries it along with the
        /// backing fields of the auto-properties.
        /// </summary>
        private Movimento_NFe.MODELO tipo_NFe_Emissao;

        #endregion

        #region Properties

        /// <summary>
        /// ID final dentro do BD.
        /// </summary>
        [DataMember]
        public Guid Ide { get; set; }
        /// <summary>
        /// Reached either directly or through Filial__Codigo. Both paths use the same instance, so
        /// changing the code through the flattened property edits whatever Filial object is
        /// currently assigned.
        /// </summary>
        public Filial Filial { get; set; }
        /// <summary>
        /// Flattened key accessor. A read or write while Filial is null first creates an empty
        /// Filial, so neither direction throws. The getter therefore has a side effect: after a
        /// read, Filial is no longer null.
        /// </summary>
        public int Filial__Codigo
        {
            get {
                if (this.Filial == null)
                    this.Filial = new Filial();

                // Returns whatever Codigo the Filial carries. When the object was created just
                // above, that is the Filial type's own default.
                return this.Filial.Codigo;
            }
            set {
                if (this.Filial == null)
                    this.Filial = new Filial();

                this.Filial.Codigo = value;
            }
        }

        public int Sequencia { get; set; }
        public string Tipo { get; set; }
        public Operacao Operacao { get; set; }
        /// <summary>
        /// Creates Operacao on demand, like Filial__Codigo. Operacao__Ide further down does not, so
        /// reading or setting the Guid first on a fresh instance throws NullReferenceException.
        /// Touching Operacao__Codigo first creates the object and lets the Guid accessor succeed.
        /// </summary>
        public int Operacao__Codigo
        {
            get {
                if (this.Operacao == null)
                    this.Operacao = new Operacao();

                return this.Operacao.Codigo;
            }
            set {
                if (this.Operacao == null)
                    this.Operacao = new Operacao();

                this.Operacao.Codigo = value;
            }
        }
        public string Tipo_Operacao { get; set; }
        /// <summary>
        /// DateTime is a struct, so this and the other date members hold DateTime.MinValue until
        /// assigned, never null. A check for a missing date has to compare against that value.
        /// </summary>
        public DateTime Data { get; set; }
        /// <summary>
        /// Serialized as a whole object. Its Codigo and Ide therefore travel with it even though
        /// the flattened Cli_For__Codigo and Cli_For__Ide properties are not data members
        /// themselves.
        /// </summary>
        [DataMember]
        public Cli_For Cli_For { get; set; }
        /// <summary>
        /// Typed Int64, unlike the int codes of the other related objects, so values here can
        /// exceed the int range used by Filial__Codigo or Vendedor__Codigo.
        /// </summary>
        public Int64 Cli_For__Codigo
        {
            get
            {
                if (this.Cli_For == null)
                    this.Cli_For = new Cli_For();

                return this.Cli_For.Codigo;
            }
            set
            {
                if (this.Cli_For == null)
                    this.Cli_For = new Cli_For();

                this.Cli_For.Codigo = value;
            }
        }
        /// <summary>
        /// Shares the lazily created Cli_For with Cli_For__Codigo. Example: with Cli_For null,
        /// setting Cli_For__Ide creates one Cli_For and stores the Guid in it. A later
        /// Cli_For__Codigo = 5 writes into that same object, so both keys end up on one instance.
        /// </summary>
        public Guid Cli_For__Ide
        {
            get 
            {
                if (this.Cli_For == null)
                    this.Cli_For = new Cli_For();

                return this.Cli_For.Ide;
            } 
            set 
            {
                if (this.Cli_For == null)
                    this.Cli_For = new Cli_For();

                this.Cli_For.Ide = value;
            }
        }
        public Funcionario Operador { get; set; }
        /// <summary>
        /// No lazy creation here. Operador must be assigned before this accessor is read or
        /// written, or a NullReferenceException follows.
        /// </summary>
        public Guid Operador__Ide
        {
            get { return this.Operador.Ide; }
            set { this.Operador.Ide = value; }
        }
        /// <summary>
        /// Serialized as a whole object. Vendedor__Codigo and Vendedor__Ide both feed this one
        /// instance, creating it on demand.
        /// </summary>
        [DataMember]
        public Funcionario Vendedor { get; set; }
        public int Vendedor__Codigo
        {
            get
            {
                if (Vendedor == null)
                    Vendedor = new Funcionario();
                return Vendedor.Codigo; 
            }
            set 
            {
                if (Vendedor == null)
                    Vendedor = new Funcionario();
                Vendedor.Codigo = value; 
            }
        }
        public Guid Vendedor__Ide
        {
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

        public int Nota_Entrada { get; set; }
        public DateTime Nota_Entrada_Emissao { get; set; }
        public int Nota_Entrada_Serie { get; set; }
        public int Nota_Entrada_Modelo { get; set; }
        public string Nota_Entrada_Chave_Acesso { get; set; }
        public string Observacao { get; set; }
        public string Ref_Interna { get; set; }
        /// <summary>
        /// String view over TabelaPreco.Nome. It needs TabelaPreco to be assigned, because neither
        /// accessor creates the object. It shares that instance with TabelaPreco__Ide, so setting
        /// the name and the Guid edits one object.
        /// </summary>
        public string Tabela_Preco
        {
            get
            {
                return this.TabelaPreco.Nome;
            }

            set
            {
                this.TabelaPreco.Nome = value;
            }
        }
        public DateTime Data_Alteracao { get; set; }
        public decimal Total_Produtos { get; set; }
        public decimal Total_Desconto { get; set; }
        /// <summary>
        /// Of the total fields, only this one is a data member. A DataContractSerializer receiver
        /// gets the final total but not Total_Produtos, Total_Desconto or the tax totals next to
        /// it.
        /// </summary>
        [DataMember]
        public decimal Total_Final { get; set; }
        public decimal Base_ICMS { get; set; }
        public decimal Valor_ICMS { get; set; }
        public decimal Base_ICMS_ST { get; set; }
        public decimal Valor_ICMS_ST { get; set; }
        public decimal Valor_PIS { get; set; }
        public decimal Valor_COFINS { get; set; }
        public decimal Valor_Aprox_Trib { get; set; }
        public int Frete_Tipo { get; set; }
        /// <summary>
        /// Only the flag is serialized. Efetivado_Data and the Funcionario_Efetivacao behind
        /// Efetivado_Por are not data members.
        /// </summary>
        [DataMember]
        public bool Efetivado { get; set; }
        public DateTime Efetivado_Data { get; set; }
        public Funcionario Funcionario_Efetivacao { get; set; }
        /// <summary>
        /// Int code of the staff member stored on Funcionario_Efetivacao. It is created on first
        /// access, like the other lazy accessors, and shares that object with Efetivado_Por__Ide.
        /// </summary>
        public int Efetivado_Por
        {
            get
            {
                if (Funcionario_Efetivacao == null) Funcionario_Efetivacao = new Funcionario();
                return Funcionario_Efetivacao.Codigo; 
            }
            set 
            {
                if (Funcionario_Efetivacao == null) Funcionario_Efetivacao = new Funcionario();
                Funcionario_Efetivacao.Codigo = value; 
            }
        }
        public Guid Efetivado_Por__Ide
        {
            get
            {
                if (Funcionario_Efetivacao == null) Funcionario_Efetivacao = new Funcionario();
                return Funcionario_Efetivacao.Ide;
            }
            set
            {
                if (Funcionario_Efetivacao == null) Funcionario_Efetivacao = new Funcionario();
                Funcionario_Efetivacao.Ide = value;
            }
        }
        [DataMember]
        public bool Desefetivado { get; set; }
        public DateTime Desefetivado_Data { get; set; }
        /// <summary>
        /// Kept separate from Funcionario_Efetivacao, so the staff member who reverses the movement
        /// is recorded without overwriting the one who confirmed it.
        /// </summary>
        public Funcionario Funcionario_Desefetivacao { get; set; }
        public int Desefetivado_Por
        {
            get
            {
                if (Funcionario_Desefetivacao == null) Funcionario_Desefetivacao = new Funcionario();
                return Funcionario_Desefetivacao.Codigo;
            }
            set
            {
                if (Funcionario_Desefetivacao == null) Funcionario_Desefetivacao = new Funcionario();
                Funcionario_Desefetivacao.Codigo = value;
            }
        }
        public Guid Desefetivado_Por__Ide
        {
            get
            {
                if (Funcionario_Desefetivacao == null) Funcionario_Desefetivacao = new Funcionario();
                return Funcionario_Desefetivacao.Ide;
            }
            set
            {
                if (Funcionario_Desefetivacao == null) Funcionario_Desefetivacao = new Funcionario();
                Funcionario_Desefetivacao.Ide = value;
            }
        }
        /// <summary>
        /// Each Guid sits beside a matching Movimento_NFe property further down, but this class
        /// does not link them. Assigning NFe leaves NFe_Identificador unchanged, and the reverse
        /// holds too.
        /// </summary>
        public Guid NFe_Identificador { get; set; }
        public Guid NFCe_Identificador { get; set; }
        public Guid MDFeIdentificador { get; set; }
        public Guid CFeIdentificador { get; set; }
        public Guid NFSeIdentificador { get; set; }
        public string CidadeFimMDFe { get; set; }
        public Caixa Caixa { get; set; }
        /// <summary>
        /// Creates Caixa on demand. Caixa__Ide near the end does not, so the Guid accessor needs
        /// Caixa to exist first, for example by assigning it or touching this property.
        /// </summary>
        public int Caixa__Codigo
        {
            get
            {
                if (this.Caixa == null)
                    this.Caixa = new Caixa();
                return this.Caixa.Codigo;
            }
            set
            {
                if (this.Caixa == null)
                    this.Caixa = new Caixa();
                this.Caixa.Codigo = value;
            }
        }
        /// <summary>
        /// Serialized together with Valor_Outro and Total_Final. The other freight-related values,
        /// such as Valor_Seguro and the Transp_ fields, are not data members.
        /// </summary>
        [DataMember]
        public decimal Valor_Frete { get; set; }
        public Int64 Transportadora_ID { get; set; }
        public string Transp_Por { get; set; }
        public string Transp_Fisica_Juridica { get; set; }
        public string Transp_CNPJ { get; set; }
        public string Transp_Nome { get; set; }
        public string Transp_Tipo_IE { get; set; }
        public string Transp_IE { get; set; }
        public string Transp_Endereco { get; set; }
        public string Transp_Numero { get; set; }
        public string Transp_Complemento { get; set; }
        public string Transp_Bairro { get; set; }
        public string Transp_Cidade { get; set; }
        public string Transp_UF { get; set; }
        public string Transp_Placa { get; set; }
        public string Transp_Placa_UF { get; set; }
        public string Transp_RNTC { get; set; }
        /// <summary>
        /// Quantity is kept as text like the rest of the transport block, so any numeric use has to
        /// parse it first.
        /// </summary>
        public string Transp_Qtde { get; set; }
        public string Transp_Especie { get; set; }
        public string Transp_Marca { get; set; }
        public string Transp_Numeracao { get; set; }
        public decimal Peso_Liquido { get; set; }
        public decimal Peso_Bruto { get; set; }
        public int Pagamento_Frete { get; set; }
        public decimal Valor_ICMS_Desonerado { get; set; }
        public bool Cupom { get; set; }
        public int CCF { get; set; }
        public int COO { get; set; }
        public string CF_Imp_Modelo { get; set; }
        public string CF_Imp_Serial { get; set; }
        public int Troca_Sequencia { get; set; }
        public decimal Valor_Seguro { get; set; }
        [DataMember]
        public decimal Valor_Outro { get; set; }
        public decimal Base_IPI { get; set; }
        public decimal Valor_IPI { get; set; }
        public decimal Base_PIS { get; set; }
        public decimal Base_COFINS { get; set; }
        /// <summary>
        /// A third confirmation trio besides Efetivado and Desefetivado: stock confirmation has its
        /// own flag, date and staff object, so it can be set apart from the general confirmation.
        /// </summary>
        public bool EfetivadoEstoque { get; set; }
        public DateTime EfetivadoEstoqueData { get; set; }
        public Funcionario Funcionario_Efetivacao_Estoque { get; set; }
        /// <summary>
        /// The naming style differs from Efetivado_Estoque_Por__Ide, but both write into the same
        /// Funcionario_Efetivacao_Estoque, created lazily on first access.
        /// </summary>
        public int EfetivadoEstoquePor
        {
            get
            {
                if (Funcionario_Efetivacao_Estoque == null) Funcionario_Efetivacao_Estoque = new Funcionario();
                return Funcionario_Efetivacao_Estoque.Codigo; 
            }
            set 
            {
                if (Funcionario_Efetivacao_Estoque == null) Funcionario_Efetivacao_Estoque = new Funcionario();
                Funcionario_Efetivacao_Estoque.Codigo = value; 
            }
        }
        public Guid Efetivado_Estoque_Por__Ide
        {
            get 
            {
                if (Funcionario_Efetivacao_Estoque == null) Funcionario_Efetivacao_Estoque = new Funcionario();
                return Funcionario_Efetivacao_Estoque.Ide;
            }
            set 
            {
                if (Funcionario_Efetivacao_Estoque == null) Funcionario_Efetivacao_Estoque = new Funcionario();
                Funcionario_Efetivacao_Estoque.Ide = value;
            }
        }
        public bool EfetivadoFinanceiro { get; set; }
        public DateTime EfetivadoFinanceiroData { get; set; }
        public Funcionario Funcionario_Efetivacao_Financeiro { get; set; }
        /// <summary>
        /// Follows the stock pattern for the financial confirmation, with both the code and the
        /// Guid accessor targeting Funcionario_Efetivacao_Financeiro.
        /// </summary>
        public int EfetivadoFinanceiroPor
        {
            get
            {
                if (Funcionario_Efetivacao_Financeiro == null) Funcionario_Efetivacao_Financeiro = new Funcionario();
                return Funcionario_Efetivacao_Financeiro.Codigo; 
            }
            set 
            {
                if (Funcionario_Efetivacao_Financeiro == null) Funcionario_Efetivacao_Financeiro = new Funcionario();
                Funcionario_Efetivacao_Financeiro.Codigo = value;
            }
        }
        public Guid Efetivado_Financeiro_Por__Ide
        {
            get 
            {
                if (Funcionario_Efetivacao_Financeiro == null) Funcionario_Efetivacao_Financeiro = new Funcionario();
                return Funcionario_Efetivacao_Financeiro.Ide;
            }
            set 
            {
                if (Funcionario_Efetivacao_Financeiro == null) Funcionario_Efetivacao_Financeiro = new Funcionario();
                Funcionario_Efetivacao_Financeiro.Ide = value;
            }
        }
        /// <summary>
        /// The item list is serialized, Financeiro is not. Neither list is initialized in this
        /// class, so both stay null until assigned and need a null check before use.
        /// </summary>
        [DataMember]
        public List<Movimento_Produto> Produtos { get; set; }
        public List<Movimento_Financeiro> Financeiro { get; set; }
        /// <summary>
        /// The five fiscal document slots share the Movimento_NFe type and are independent
        /// instances. Filling one leaves the others untouched.
        /// </summary>
        public Movimento_NFe NFe { get; set; }
        public Movimento_NFe NFCe { get; set; }
        public Movimento_NFe MDFe { get; set; }
        public Movimento_NFe CFe { get; set; }
        public Movimento_NFe NFSe { get; set; }
        public Guid Caixa_MovIde { get; set; }
        /// <summary>
        /// Serialized as a whole object. Movimento_Mesa__Ide below creates it on demand, so reading
        /// the Guid on a movement without a table leaves an empty Movimento_Mesa behind.
        /// </summary>
        [DataMember]
        public Movimento_Mesa Movimento_Mesa { get; set; }
        public Guid Movimento_Mesa__Ide
        {
            // This getter's side effect changes serialized output: after the read, Movimento_Mesa
            // is an empty object instead of null, and DataContractSerializer writes it as such.
            get
            {
                if (this.Movimento_Mesa == null)
                    this.Movimento_Mesa = new Movimento_Mesa();
                return this.Movimento_Mesa.Ide;
            }
            set
            {
                if (this.Movimento_Mesa == null)
                    this.Movimento_Mesa = new Movimento_Mesa();
                this.Movimento_Mesa.Ide = value;
            }
        }
        public Guid Troca__Ide { get; set; }
        public bool Efetivado_Estoque_Bridge { get; set; }
        public bool Desefetivado_Estoque_Bridge { get; set; }
        public int Id { get; set; }
        public string Save_Machine_Name { get; set; }
        public string Save_Versao { get; set; }
        public string Efetivado_Machine_Name { get; set; }
        public string Efetivado_Versao { get; set; }
        public string Desefetivado_Machine_Name { get; set; }
        public string Desefetivado_Versao { get; set; }
        public Guid Transferencia__Ide { get; set; }
        public int Pedido_Filial { get; set; }
        public DateTime Pedido_Previsao { get; set; }
        public int Pedido_Numero { get; set; }
        public decimal Total_Promocao { get; set; }
        public string Save_Machine_Mac { get; set; }
        public string Efetivado_Machine_Mac { get; set; }
        public string Desefetivado_Machine_Mac { get; set; }
        public string Machine_Name_Alteracao { get; set; }
        public string Machine_Mac_Alteracao { get; set; }
        public string Contagem_Comportamento { get; set; }
        public int Status { get; set; }
        public Fuel_Abastecimento Abastecimento { get; set; }
        /// <summary>
        /// Creates the Fuel_Abastecimento on demand, so reading or setting the Guid never throws,
        /// even on a movement with no fueling attached.
        /// </summary>
        public Guid Abastecimento__Ide
        {
            get
            {
                if (Abastecimento == null) Abastecimento = new Fuel_Abastecimento();
                return Abastecimento.Ide;
            }
            set
            {
                if (Abastecimento == null) Abastecimento = new Fuel_Abastecimento();
                Abastecimento.Ide = value;
            }
        }
        public decimal Total_Comissao { get; set; }
        public int Delivery_Status { get; set; }
        /// <summary>
        /// Left null until assigned, like the other lists. Delivery_Status above is a separate
        /// plain int, not derived from this history.
        /// </summary>
        public List<Movimento_Delivery_Status> Delivery_Status_History { get; set; }
        public Delivery Delivery { get; set; }
        /// <summary>
        /// Uses the lazy pattern, so reading the Guid while Delivery is null creates an empty
        /// Delivery.
        /// </summary>
        public Guid Delivery__Ide
        {
            get 
            {
                if (this.Delivery == null)
                    this.Delivery = new Delivery();

                return this.Delivery.Ide;
            }
            set 
            {
                if (this.Delivery == null)
                    this.Delivery = new Delivery();

                this.Delivery.Ide = value;
            }
        }
        public decimal vFCP { get; set; }
        public decimal vFCPST { get; set; }
        public decimal vFCPSTRet { get; set; }
        public int Liberar_Movimento { get; set; }
        public System.DateTime Data_Saida { get; set; }
        public string xNEmp { get; set; }
        public string xPed { get; set; }
        public string xCont { get; set; }
        public Movimento_OS Movimento_OS { get; set; }
        /// <summary>
        /// Creates Movimento_OS on demand, the same way as Delivery__Ide.
        /// </summary>
        public Guid Movimento_OS__Ide
        {
            get
            {
                if (this.Movimento_OS == null)
                    this.Movimento_OS = new Movimento_OS();

                return this.Movimento_OS.Ide;
            }
            set
            {
                if (this.Movimento_OS == null)
                    this.Movimento_OS = new Movimento_OS();

                this.Movimento_OS.Ide = value;
            }
        }
        public string UFIniMDFe { get; set; }
        public string UFFimMDFe { get; set; }
        public int QtdeNFeRelMDFe { get; set; }
        /// <summary>
        /// valor total dos documentos fiscais vinculados ao MDF-e; formato: 13v2
        /// </summary>
        public decimal ValorCargaMDFe { get; set; }
        /// <summary>
        /// 01-KG ; 02-Ton ; 03-Unidade(litros, m3, MT, un, etc...) ; 04-Mil Unidades
        /// </summary>
        public int CodUnidMedidaCargaMDFe { get; set; }
        public decimal PesoTotalCargaMDFe { get; set; }
        public Veiculo Veiculo { get; set; }
        /// <summary>
        /// Creates the Veiculo on first access to its Guid, so setting a vehicle key on a fresh
        /// movement needs no prior assignment.
        /// </summary>
        public Guid Veiculo__Ide
        {
            get
            {
                if (this.Veiculo == null)
                    this.Veiculo = new Veiculo();

                return this.Veiculo.Ide;
            }
            set
            {
                if (this.Veiculo == null)
                    this.Veiculo = new Veiculo();

                this.Veiculo.Ide = value;
            }
        }
        public Romaneio Romaneio { get; set; }
        /// <summary>
        /// Unlike Veiculo__Ide just above, this accessor does not create the object. Romaneio must
        /// be assigned before the Guid is read or written.
        /// </summary>
        public Guid Romaneio__Ide
        {
            get 
            { return this.Romaneio.Ide; } 
            set 
            { this.Romaneio.Ide = value; }
        }
        public DateTime DataAcerto { get; set; }
        public Guid TokenBridge { get; set; }
        public DateTime NotaEntradaRecebimento { get; set; }
        public decimal FormaPagamentoTotalJuros { get; set; }
        public decimal FormaPagamentoTotalDesconto { get; set; }
        public int IdMercos { get; set; }
        public List<MovimentoDocumentoReferenciado> DocumentosReferenciados { get; set; }
        public Guid IdIfood { get; set; }
        public string ReferenceIfood { get; set; }
        public int NroPedidoCcm { get; set; }
        public bool PendenteCcmPedido { get; set; }
        public int NroPedidoTelriBex { get; set; }
        public bool PendenteTelriBex { get; set; }
        public bool RetiradaLojaIfood { get; set; }
        public int SenhaPedido { get; set; }
        public bool PendenteIfood { get; set; }
        public Cidades CidadePrestacao { get; set; }

        public Guid MovimentoRelacionadoPai__Ide { get; set; }
        /// <summary>
        /// Needs CidadePrestacao to be assigned. There is no lazy creation here.
        /// </summary>
        public Guid CidadePrestacao__Ide
        {
            get { return this.CidadePrestacao.Ide; }
            set { this.CidadePrestacao.Ide = value; }
        }
        public bool RetiradaLoja { get; set; }
        public Guid MotivoCancelamento__Ide { get; set; }
        public int MotivoCancelamento__Codigo { get; set; }
        public Cli_For ClienteComissionado1 { get; set; }
        /// <summary>
        /// Reads the separate Cli_For held in ClienteComissionado1, not the main Cli_For. It needs
        /// that object assigned first.
        /// </summary>
        public Guid ClienteComissionado1__Ide
        {
            get
            {
                return ClienteComissionado1.Ide;
            }
            set
            {
                ClienteComissionado1.Ide = value;
            }
        }
        public Cli_For ClienteComissionado2 { get; set; }
        /// <summary>
        /// Same rule for the second commissioned customer, which is an independent Cli_For
        /// instance.
        /// </summary>
        public Guid ClienteComissionado2__Ide
        {
            get
            {
                return ClienteComissionado2.Ide;
            }
            set
            {
                ClienteComissionado2.Ide = value;
            }
        }
        public int SituacaoMovimento { get; set; }
        public int SincronizadoScanntech { get; set; }

        /// <summary>
        /// Serialized as a whole object. TicketImpressoPor__Ide reads it directly, so it must be
        /// non-null before that accessor is used.
        /// </summary>
        [DataMember]
        public Funcionario TicketImpressoPor { get; set; }
        public Guid TicketImpressoPor__Ide
        {
            get { return TicketImpressoPor.Ide; }
            set { TicketImpressoPor.Ide = value; }
        }
        public DateTime TicketImpressoData { get; set; }
        public EnderecoPessoa EnderecoEntrega { get; set; }
        /// <summary>
        /// The Guid accessor names put the words in a different order from the object properties:
        /// EntregaEndereco__Ide targets EnderecoEntrega, and CobrancaEndereco__Ide targets
        /// EnderecoCobranca. Both need their address assigned.
        /// </summary>
        public Guid EntregaEndereco__Ide
        {
            get { return EnderecoEntrega.Ide; }
            set { EnderecoEntrega.Ide = value; }
        }
        public EnderecoPessoa EnderecoCobranca { get; set; }
        public Guid CobrancaEndereco__Ide
        {
            get { return EnderecoCobranca.Ide; }
            set { EnderecoCobranca.Ide = value; }
        }
        public Cli_For_Contato Recebedor { get; set; }
        /// <summary>
        /// The accessor name differs from the property: PessoaContatoRecebedor__Ide reads
        /// Recebedor, which must be assigned first.
        /// </summary>
        public Guid PessoaContatoRecebedor__Ide
        {
            get { return Recebedor.Ide; }
            set { Recebedor.Ide = value; }
        }
        public string TransportadoraCep { get; set; }
        public string AutorizadoDownloadXmlNfe { get; set; }
        public decimal ValorAproximadoTributosEstadual { get; set; }
        public decimal ValorAproximadoTributosMunicipal { get; set; }
        public Guid MotivoDescontoAcrescimo__Ide { get; set; }
        public bool TicketImpresso { get; set; }
        /// <summary>
        /// Declared above its PessoaContato property, which C# allows, and it needs PessoaContato
        /// to be non-null.
        /// </summary>
        public Guid PessoaContato__Ide
        {
            get { return PessoaContato.Ide; }
            set { PessoaContato.Ide = value; }
        }
        public Cli_For_Contato PessoaContato { get; set; }
        public Funcionario ConferidoPor { get; set; }
        /// <summary>
        /// Needs ConferidoPor to be assigned before the Guid is read or written.
        /// </summary>
        public Guid ConferidoPor__Ide
        {
            get { return ConferidoPor.Ide; }
            set
            {
                ConferidoPor.Ide = value;
            }
        }
        public DateTime DataConferencia { get; set; }
        public decimal TotalServico { get; set; }
        public decimal TotalComissaoServico { get; set; }
        public decimal ValorIcmsStDesonerado { get; set; }
        public decimal ValorPisSt { get; set; }
        public decimal ValorCofinsSt { get; set; }
        public MovimentoConferenciaPedido MovimentoConferenciaPedido { get; set; }
        /// <summary>
        /// Dereferences MovimentoConferenciaPedido directly, so the object must exist first.
        /// </summary>
        public Guid MovimentoConferenciaPedido__Ide
        {
            get { return this.MovimentoConferenciaPedido.Ide; }
            set { this.MovimentoConferenciaPedido.Ide = value; }
        }
        public long IdNuvemShop { get; set; }
        public int IndicadorPresenca { get; set; }
        public int IndicadorConsumidorFinal { get; set; }
        public TabelaPreco TabelaPreco { get; set; }
        /// <summary>
        /// Shares the TabelaPreco instance with the Tabela_Preco name accessor, and both need it
        /// assigned first.
        /// </summary>
        public Guid TabelaPreco__Ide
        {
            get { return this.TabelaPreco.Ide; }
            set { this.TabelaPreco.Ide = value; }
        }
        public bool SaveWeb { get; set; }
        /// <summary>
        /// Serialized, and typed as the commission view model from the imported namespace rather
        /// than Funcionario. It never shares an instance with Vendedor, and setting one seller
        /// leaves the other unchanged.
        /// </summary>
        [DataMember]
        public FuncionarioForComissaoViewModel Vendedor2 { get; set; }
        /// <summary>
        /// No lazy creation, unlike the Vendedor accessors. Vendedor2 must be assigned first.
        /// </summary>
        public Guid Vendedor2__Ide
        {
            get
            {
                 return Vendedor2.Ide;
            }
            set
            {
                 Vendedor2.Ide = value;
            }
        } 
        /// <summary>
        /// Unlike Operacao__Codigo, this accessor creates nothing. On a fresh instance it throws
        /// until Operacao is assigned or Operacao__Codigo has been touched.
        /// </summary>
        public Guid Operacao__Ide
        {
            get { return this.Operacao.Ide; }
            set { this.Operacao.Ide = value; }
        }
        /// <summary>
        /// Same pairing as Operacao: Caixa__Codigo creates the object on demand, while this Guid
        /// accessor expects it to exist already.
        /// </summary>
        public Guid Caixa__Ide
        {
            get { return this.Caixa.Ide; }
            set { this.Caixa.Ide = value; }
        }
        public DateTime DavImpressoData { get; set; }
        public int SincronizadoCresceVendas { get; set; }
        public decimal TotalDescontoValeComprasCresceVendas { get; set; }
        public Guid UltimoMovimentoImportado__Ide { get; set; }
        public int tpEnteGov { get; set; }
        public decimal pRedutor { get; set; }
        public int tpOperGov { get; set; }
        public decimal vIs { get; set; }
        public string InformacoesFisco { get; set; }
        public string PedidoCondicoesPagamento { get; set; }
        public string DefensivosAgricolas { get; set; }
        public int tpGuia { get; set; }
        public string UfGuia { get; set; }
        public string SerieGuia { get; set; }
        public string NumeroGuia { get; set; }

        #endregion
    }
}
