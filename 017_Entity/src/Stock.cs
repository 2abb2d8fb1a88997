/*
 * Defines a label record and a wrapper around it. Etiqueta ties a product, an employee, a movement
 * and a quantity together, and keeps most codes and ids inside the linked Produto, Funcionario and
 * Movimento objects. EtiquetaWrapper exposes the label's product, along with that product's unit,
 * classification objects, selected grade, size, colour and prices, as its own properties, so
 * reading and writing them changes the product itself. It also picks the name and code to show:
 * either the grade code or one of several product codes, chosen by the PriorizarCodigo setting of
 * the branch in Login.get.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using ConstantManager;
using Entity.ViewModel;
using Newtonsoft.Json.Linq;
using Util;
using Util.Enumerators;
using Util.Extensions;
 
namespace Entity
{
    [Serializable]
    public class Etiqueta
    {
        #region Constructor

        public const string EXCEPTION_ETIQUETA_QTDE = "Quantidade deve ser superior a 0";

        /// <summary>
        /// Order matters here. Funcionario__Codigo is assigned while Funcionario is still null, so
        /// its setter creates the Funcionario that Funcionario__Ide then writes into. Produto is
        /// built before the Produto__ assignments, which write through to it.
        /// </summary>
        public Etiqueta()
        {
            this.Ide                   = Guid.Empty;
            this.Id                    = 0;
            this.Funcionario__Codigo   = 0;
            this.Funcionario__Ide      = Guid.Empty;
            this.Produto               = new Produto();
            this.Produto__Codigo       = string.Empty;
            this.Produto__Ide          = Guid.Empty;
            this.Produto__Tipo         = string.Empty;
            this.Produto__Codigo_Grade = string.Empty;
            this.Produto__Tamanho      = 0;
            this.Produto__Cor          = 0;
            this.Qtde                  = 0;
            this.Movimento             = new Movimento();
            this.Data_Alteracao        = Tool.getDefaultDateTime();
        }

        #endregion Constructor

        #region Properties

        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Funcionario__Codigo
        {
            get
            {
                if (Funcionario == null)
                    Funcionario = new Funcionario();
                return this.Funcionario.Codigo;
            }
            set
            {
                if (Funcionario == null)
                    Funcionario = new Funcionario();
                this.Funcionario.Codigo = value;
            }
        }
        public Guid Funcionario__Ide
        {
            get
            {
                if (Funcionario == null)
                    Funcionario = new Funcionario();
                return this.Funcionario.Ide;
            }
            set
            {
                if (Funcionario == null)
                    Funcionario = new Funcionario();
                this.Funcionario.Ide = value;
            }
        }
        public Funcionario Funcionario { get; set; }
        public string Produto__Codigo
        {
            get
            {
                if (Produto == null)
                    Produto = new Produto();
                return this.Produto.Codigo;
            }
            set
            {
                if (Produto == null)
                    Produto = new Produto();
                this.Produto.Codigo = value;
            }
        }
        /// <summary>
        /// Unlike Produto__Codigo, these accessors do not create Produto, so they need it to be
        /// non-null; the same holds for Movimento__Ide and ProdutoGrade__Ide.
        /// </summary>
        public Guid Produto__Ide
        {
            get => this.Produto.Ide;
            set => this.Produto.Ide = value;
        }
        public Produto Produto { get; set; }
        public string Produto__Tipo { get; set; }
        public string Produto__Codigo_Grade { get; set; }
        public int Produto__Tamanho { get; set; }
        public int Produto__Cor { get; set; }
        public int Qtde { get; set; }
        public Movimento Movimento { get; set; }
        public Guid Movimento__Ide
        {
            get => this.Movimento.Ide;
            set => this.Movimento.Ide = value;
        }
        public DateTime Data_Alteracao { get; set; }
        /// <summary>
        /// Reads and writes the id of the product's SelectedGrade, so it needs both Produto and a
        /// selected grade to be present.
        /// </summary>
        public Guid ProdutoGrade__Ide
        {
            get => this.Produto.SelectedGrade.Ide;
            set => this.Produto.SelectedGrade.Ide = value;
        }

        #endregion Properties

        /// <summary>
        /// Sequencia, getCodigo_PadraoFilial and getNome here forward to the same-named members of
        /// Produto; the wrapper below computes its own versions.
        /// </summary>
        public int? Sequencia => this.Produto.Sequencia__Etiqueta;
        
        public string getCodigo_PadraoFilial => this.Produto.getCodigo_PadraoFilial;

        public string getNome => this.Produto.getNome;
    }

    /// <summary>
    /// With no constructor, Etiqueta starts null, and only the Funcionario setter creates one, so
    /// Etiqueta must be assigned before the other members are used.
    /// </summary>
    [Serializable]
    public class EtiquetaWrapper
    { 
        public Guid Ide { get; set; }
        public Etiqueta Etiqueta { get; set; }
        public Movimento Movimento { get; set; }

        public int? Sequencia
        {
            get
            {
                if (Etiqueta.Produto == null)
                    Etiqueta.Produto = new Produto();
                return this.Etiqueta.Produto.Sequencia__Etiqueta;
            }
            set
            {
                if (Etiqueta.Produto == null)
                    Etiqueta.Produto = new Produto();
                // A null value is stored as 0, so writing null and reading back gives 0 rather
                // than null.
                this.Etiqueta.Produto.Sequencia__Etiqueta = value.HasValue ? value.Value : 0;
            }
        } 

        #region WRAPPER

        /// <summary>
        /// The members in this region forward to Etiqueta.Produto and its sub-objects without
        /// creating them, so they read and write the product itself.
        /// </summary>
        public Produto Produto
        {
            get
            {
                return this.Etiqueta.Produto;
            }
            set
            {
               this.Etiqueta.Produto = value;
            }
        }
        public UnidadeMedida Unidade
        {
            get => this.Produto.Unidade;
            set => this.Produto.Unidade = value;
        }

        public Classe Classe
        {
            get => this.Produto.objClasse;
            set => this.Produto.objClasse = value;
        }
        public Subclasse Subclasse
        {
            get => this.Produto.objSubclasse;
            set => this.Produto.objSubclasse = value;
        }
        public Grupo Grupo
        {
            get => this.Produto.objGrupo;
            set => this.Produto.objGrupo = value;
        }
        public Familia Familia
        {
            get => this.Produto.objFamilia;
            set => this.Produto.objFamilia = value;
        }
        public Marca Marca
        {
            get => this.Produto.objMarca;
            set => this.Produto.objMarca = value;
        }
        public ProdutoGrade Grade
        {
            get
            {
                return this.Produto.SelectedGrade;
            }
            set
            {
                this.Produto.SelectedGrade = value;
            }
        }
        public Tamanho Tamanho
        {
            get
            {
                // Never returns null: a missing SelectedGrade, or a grade without Tamanho, yields
                // a fresh empty Tamanho, and that object is not stored on the grade.
                var result = this.Produto.SelectedGrade == null ? new Tamanho() : this.Produto.SelectedGrade.Tamanho ?? new Tamanho();
                return result;
            }
            set
            {
                // With no selected grade, the assigned value is dropped.
                if (this.Produto.SelectedGrade != null)
                    this.Produto.SelectedGrade.Tamanho = value;
            }
        }
        public Cor Cor
        {
            get
            {
                var result = this.Produto.SelectedGrade == null ? new Cor() : this.Produto.SelectedGrade.Cor ?? new Cor();
                return result;
            }
            set
            {
                if (this.Produto.SelectedGrade != null)
                    this.Produto.SelectedGrade.Cor = value;
            }
        }
        /// <summary>
        /// The getter creates the employee on the label when it is missing but expects Etiqueta
        /// itself to exist; the setter also creates Etiqueta.
        /// </summary>
        public Funcionario Funcionario
        {
            get
            {
                if (this.Etiqueta.Funcionario == null)
                    this.Etiqueta.Funcionario = new Funcionario();
                return this.Etiqueta.Funcionario;
            }
            set
            {
                if (this.Etiqueta == null)
                    this.Etiqueta = new Etiqueta();
                this.Etiqueta.Funcionario = value;
            }
        }

        public List<ProdutoPreco> Precos
        {
            get
            {
                return this.Produto.Precos;
            }
            set
            {
                this.Produto.Precos = value;
            }
        }

        #endregion WRAPPER

        /// <summary>
        /// Because Tamanho and Cor never return null, a grade product with a selected grade always
        /// gets name, size and colour joined by spaces; for example, "Shirt" with size "M" and
        /// colour "Blue" gives "Shirt M Blue". Any other product gets only Produto.Nome, and the
        /// empty private setter discards values.
        /// </summary>
        public string getNome
        {
            get
            {
                if (this.Produto.isGrade() && Grade != null)
                {
                    if (this.Tamanho != null && this.Cor != null)
                        return this.Produto.Nome + " " + Tamanho.Nome + " " + Cor.Nome;
                    else
                        return this.Produto.Nome;
                }
                else
                    return this.Produto.Nome;
            }
            private set { }
        }
        /// <summary>
        /// The Tamanho and Cor checks always pass as well, so the grade code is returned whenever
        /// the product is a grade product with a selected grade; otherwise Produto.Codigo is
        /// returned.
        /// </summary>
        public string getCodigo
        {
            get
            {
                if (this.Produto.isGrade() && Grade != null && this.Tamanho != null && this.Cor != null)
                    return this.Grade.Codigo;
                else
                    return this.Produto.Codigo;
            }
            private set { }
        }
        /// <summary>
        /// Grade products with a selected grade use getCodigo. Otherwise the branch setting
        /// Login.get.Filial.PriorizarCodigo picks the code: "Codigo_EAN" with a non-empty EAN
        /// returns that EAN. An empty EAN, or any setting that matches no case, fails the guard and
        /// falls to the default, which returns Produto.Codigo.
        /// </summary>
        public string getCodigo_PadraoFilial
        {
            get
            {
                if (this.Produto.isGrade() && Grade != null)
                    return this.getCodigo;
                else
                    switch (Login.get.Filial.PriorizarCodigo)
                    {
                        case "Codigo_Fabricante1" when !string.IsNullOrEmpty(this.Produto.Codigo_Fabricante1):
                            return this.Produto.Codigo_Fabricante1;
                        case "Codigo_Fabricante2" when !string.IsNullOrEmpty(this.Produto.Codigo_Fabricante2):
                            return this.Produto.Codigo_Fabricante2;
                        case "Codigo_EAN" when !string.IsNullOrEmpty(this.Produto.Codigo_EAN):
                            return this.Produto.Codigo_EAN;
                        default:
                            return this.Produto.Codigo;
                    }
            }
            private set { }
        }
    }
}
