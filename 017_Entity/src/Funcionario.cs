/*
 * Gathers small data classes around employees: a named sector record, a wrapper that reaches an
 * employee's vehicle, and link records that tie an employee to a branch or to an operation. It
 * also holds two flat rows of quantities per product and branch, and a parameter object with a
 * list of person ids. The link classes expose the codes and ids of linked objects as pass-through
 * properties that write into those objects and create them on demand.
 */
using ConstantManager;
using Entity.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class FuncionarioSetor
    {
        #region Construtor

        /// <summary>
        /// Starts active, through Registro.Status.ATIVO converted to int, with the default change
        /// date.
        /// </summary>
        public FuncionarioSetor()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;
            this.Codigo = 0;
            this.Nome = string.Empty;
            this.DataAlteracao = Tool.getDefaultDateTime();
            this.Status = Registro.Status.ATIVO.toInt();
        }
        #endregion

        #region Properties
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Codigo { get; set; }
        public String Nome { get; set; }        
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        #endregion


    }

    /// <summary>
    /// There is no constructor, so Funcionario starts null. Both the Veiculo getter and
    /// setter create it when it is missing.
    /// </summary>
    [Serializable]
    public class FuncionarioWrapper
    {
        /// <summary>
        /// The getter creates both the Funcionario and its Veiculo when they are missing, so
        /// reading never returns null; the setter can still store null.
        /// </summary>
        public Veiculo Veiculo
        {
            get
            {
                if (this.Funcionario == null)
                    this.Funcionario = new Funcionario();
                if(this.Funcionario.Veiculo == null)
                    this.Funcionario.Veiculo = new Veiculo();
                return this.Funcionario.Veiculo;
            }
            set
            {
                if (this.Funcionario == null)
                    this.Funcionario = new Funcionario();
                this.Funcionario.Veiculo = value;
            }
        }
        public Funcionario Funcionario { get; set; }
    }

    [Serializable]
    public class Funcionario_Filial
    {
        #region Construtor

        /// <summary>
        /// Ativo starts true; Data_Alteracao is not set here and keeps DateTime's default value.
        /// </summary>
        public Funcionario_Filial()
        {
            this.Ide = Guid.Empty;
            this.Apenas_Relatorio = false;
            this.Ativo = true;
            this.Filial = new Filial();
            this.Funcionario = new Funcionario();
            this.Status = 0;
        }

        #endregion
        #region Properties

        public Guid Ide { get; set; }
        /// <summary>
        /// The getter reads Filial.Codigo without a null check, while the setter recreates Filial
        /// first.
        /// </summary>
        public int Filial__Codigo
        {
            get { return this.Filial.Codigo; }
            set
            {
                if (this.Filial == null) this.Filial = new Filial();
                this.Filial.Codigo = value;
            }
        }
        public Filial Filial { get; set; }
        public bool Apenas_Relatorio { get; set; }
        public bool Ativo { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public int Status { get; set; }
        public Funcionario Funcionario { get; set; }
        /// <summary>
        /// Both accessors create the Funcionario when it is null, so setting the id alone builds a
        /// minimal employee object that carries it.
        /// </summary>
        public Guid Funcionario__Ide
        {
            get { if (this.Funcionario == null) this.Funcionario = new Funcionario(); return this.Funcionario.Ide; }
            set { if (this.Funcionario == null) this.Funcionario = new Funcionario(); this.Funcionario.Ide = value; }
        }
        public int Funcionario__Codigo
        {
            get { if (this.Funcionario == null) this.Funcionario = new Funcionario(); return this.Funcionario.Codigo; }
            set { if (this.Funcionario == null) this.Funcionario = new Funcionario(); this.Funcionario.Codigo = value; }
        }

        #endregion
    }
    [Serializable]
    public class Funcionario_Operacao
    {
        #region Construtor

        public Funcionario_Operacao()
        {
            this.Ide = Guid.Empty;
            this.Operacao = new Operacao();
            this.Status = 0;
            this.Funcionario = new Funcionario();
        }

        #endregion
        #region Properties

        public Guid Ide { get; set; }
        /// <summary>
        /// The Operacao object is created on demand in the same way, so a record can be filled from
        /// codes alone.
        /// </summary>
        public int Operacao__Codigo
        {
            get { if (this.Operacao == null) this.Operacao = new Operacao(); return this.Operacao.Codigo; }
            set { if (this.Operacao == null) this.Operacao = new Operacao(); this.Operacao.Codigo = value; }
        }
        public Operacao Operacao { get; set; }
        public int Status { get; set; }
        public Funcionario Funcionario { get; set; }
        public Guid Funcionario__Ide
        {
            get { if (this.Funcionario == null) this.Funcionario = new Funcionario(); return this.Funcionario.Ide; }
            set { if (this.Funcionario == null) this.Funcionario = new Funcionario(); this.Funcionario.Ide = value; }
        }
        public int Funcionario__Codigo
        {
            get { if (this.Funcionario == null) this.Funcionario = new Funcionario(); return this.Funcionario.Codigo; }
            set { if (this.Funcionario == null) this.Funcionario = new Funcionario(); this.Funcionario.Codigo = value; }
        }

        #endregion
    }
     
    /// <summary>
    /// A flat row with branch code, effective date, operation type as text, product id and
    /// quantity; the type text is classified by the two methods below.
    /// </summary>
    public class MovimentoPedidoCompraVendaWrapper
    {
        public int    Filial__Codigo { get; set; }
        public DateTime    EfetivadoData { get; set; }
        public string TipoOperacao { get; set; }
        public Guid Produto__Ide { get; set; }
        public decimal     Qtde { get; set; }
        /// <summary>
        /// TipoOperacao must be set before calling. It is compared exactly and case-sensitively
        /// with the description text of Operacao.TIPO.COMPRA, so any other spelling yields false.
        /// </summary>
        public bool isCompra() => this.TipoOperacao.Equals(Operacao.TIPO.COMPRA.toStringDescription());
        /// <summary>
        /// A TipoOperacao that matches neither description makes both this method and isCompra
        /// return false.
        /// </summary>
        public bool isVenda() => this.TipoOperacao.Equals(Operacao.TIPO.VENDA.toStringDescription());

    }
    /// <summary>
    /// A flat row holding a quantity per product id and branch code, with no constructor or logic.
    /// </summary>
    public class MovimentoPedidoEstoqueAtualWrapper
    {
        public Guid Produto__Ide { get; set; }
        public int Filial__Codigo { get; set; }
        public decimal Qtde { get; set; }
    }
    
    
    public class FichaParameter
    {
        public List<Guid> ListIdesPessoas { get; set; }
        /// <summary>
        /// The list starts empty rather than null, so callers can add ids right away.
        /// </summary>
        public FichaParameter() => this.ListIdesPessoas = new List<Guid>();
    }
}
