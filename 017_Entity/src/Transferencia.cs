/*
 * Models a stock transfer between two branches: header data, who posted, received or reversed it,
 * and its Transferencia_Produto lines. The int branch properties and the Funcionario code and Ide
 * properties read and write directly into the linked Filial and Funcionario objects, so flat
 * columns and object graphs stay in step. Situacao holds a SITUACAO value as an int, and the icon
 * path and description text are derived from it. Cancelled lines are marked through their Tipo
 * text rather than removed, and TransferenciaProdutoOnlyNaoCancelado filters them out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using System.ComponentModel;
using Util.Extensions;
using Util.Enumerators;

namespace Entity
{
    [Serializable]
    public class Transferencia
    {
        /// <summary>
        /// Stored in Situacao as an int. The switch in getImageSituacaoSource uses the same numbers
        /// 0 to 5, so the two must change together.
        /// </summary>
        public enum SITUACAO
        {
            [Description("Andamento")]
            ANDAMENTO = 0,
            [Description("Separação")]
            SEPARACAO = 1,
            [Description("Transporte")]
            TRANSPORTE = 2,
            [Description("Conferência")]
            CONFERENCIA = 3,
            [Description("Concluída")]
            CONCLUIDA = 4,
            [Description("Cancelada")]
            Cancelada = 5,
            // The names TransferenciaBLL uses: the situation a reversal leaves (EmAberto) and the
            // one a posted transfer takes (Separacao), as its save's checks allow them.
            [System.ComponentModel.Description("Cancelada")] EmAberto = Cancelada,
            [System.ComponentModel.Description("Transporte")] Separacao = TRANSPORTE,
            [System.ComponentModel.Description("Concluída")] Concluido = CONCLUIDA,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("Cancelada")] Desefetivado = Cancelada,
            /// <summary>
            /// Aliases add no new numbers: casting 4 back gives the same value as CONCLUIDA. Each
            /// alias carries its target's Description, so the text reads the same whichever name is
            /// used.
            /// </summary>
            [System.ComponentModel.Description("Concluída")] Efetivado = CONCLUIDA,
            [System.ComponentModel.Description("Concluída")] Recebido = CONCLUIDA,
        }

        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Filial Origem { get; set; }
        /// <summary>
        /// Reads and writes the code inside Origem, creating an empty Filial first when Origem is
        /// null. This lets the code be set before a branch object exists; the constructor's
        /// assignment of 0 creates Origem this way.
        /// </summary>
        public int Filial_Origem
        {
            get
            {
                if (Origem == null)
                    Origem = new Filial();

                return Origem.Codigo;
            }
            set
            {
                if (Origem == null)
                    Origem = new Filial();

                Origem.Codigo = value;
            }
        }
        public Filial Destino { get; set; }
        /// <summary>
        /// Applies the same lazy creation to Destino.
        /// </summary>
        public int Filial_Destino
        {
            get
            {
                if (Destino == null)
                    Destino = new Filial();

                return Destino.Codigo;
            }
            set
            {
                if (Destino == null)
                    Destino = new Filial();

                Destino.Codigo = value;
            }
        }
        public DateTime Data { get; set; }
        public int Sequencia { get; set; }
        public bool Efetivado { get; set; }
        public DateTime Efetivado_Data { get; set; }
        /// <summary>
        /// Forwards to FuncionarioEfetivacao's code. There is no lazy creation here, so it relies
        /// on that object being present, as the constructor creates it.
        /// </summary>
        public int Efetivado_Por
        {
            get => FuncionarioEfetivacao.Codigo;
            set => FuncionarioEfetivacao.Codigo = value;
        }
        public string Descricao { get; set; }
        public bool Confirmacao_Recebimento { get; set; }
        public bool Recebido { get; set; }
        public DateTime Recebido_Data { get; set; }
        public int Recebido_Por
        {
            get => FuncionarioRecebimento.Codigo;
            set => FuncionarioRecebimento.Codigo = value;
        }
        public DateTime Data_Alteracao { get; set; }
        public int Situacao { get; set; }                
        public int Status { get; set; }

        public Funcionario FuncionarioEfetivacao { get; set; }

        public Guid Efetivado_Por__Ide
        {
            get => FuncionarioEfetivacao.Ide;
            set => FuncionarioEfetivacao.Ide = value;
        }

        public Funcionario FuncionarioRecebimento { get; set; }

        public Guid Recebido_Por__Ide
        {
            get => FuncionarioRecebimento.Ide;
            set => FuncionarioRecebimento.Ide = value;
        }
        
        public bool Desefetivado { get; set; }
        public Funcionario FuncionarioDesefetivacao { get; set; }

        /// <summary>
        /// Reversal data mirrors the posting pair: both the code and the Ide forward to
        /// FuncionarioDesefetivacao.
        /// </summary>
        public int DesefetivadoPor
        {
            get => FuncionarioDesefetivacao.Codigo;
            set => FuncionarioDesefetivacao.Codigo = value;
        }

        public Guid DesefetivadoPor__Ide
        {
            get => FuncionarioDesefetivacao.Ide;
            set => FuncionarioDesefetivacao.Ide = value;
        }
        public DateTime DesefetivadoData { get; set; }
        public string DesefetivadoVersao { get; set; }

        public decimal MargemErroQuantidade { get; set; }
        public decimal MargemErroFracionado { get; set; }
        public bool SaveWeb { get; set; }


        public Funcionario Funcionario { get; set; } 

        public Guid Funcionario__Ide { get => this.Funcionario.Ide; set => this.Funcionario.Ide = value; }


        /// <summary>
        /// Ide starts as Guid.Empty rather than a new Guid, so an unsaved transfer with Sequencia 0
        /// shows the empty Guid in getSeqOrIde. Situacao starts at ANDAMENTO (0) and Status at
        /// Ativo.
        /// </summary>
        public Transferencia()
        {
            Ide = Guid.Empty;
            Id = 0;
            Filial_Origem = 0;
            Filial_Destino = 0;
            Data = Tool.getDefaultDateTime();
            FuncionarioEfetivacao = new Funcionario();
            FuncionarioRecebimento = new Funcionario();
            FuncionarioDesefetivacao = new Funcionario();
            Sequencia = 0;
            Efetivado = false;
            Efetivado_Data = Tool.getDefaultDateTime();
            Descricao = string.Empty;
            Confirmacao_Recebimento = false;
            Recebido = false;
            Recebido_Data = Tool.getDefaultDateTime();
            Data_Alteracao = Tool.getDefaultDateTime();
            Transferencia_Produtos = new List<Transferencia_Produto>();
            Status = Registro.Status.Ativo.toInt();
            Situacao = SITUACAO.ANDAMENTO.toInt();
            Desefetivado = false;
            DesefetivadoData = Tool.getDefaultDateTime();
            DesefetivadoVersao = string.Empty;
            MargemErroFracionado = MargemErroQuantidade = 0;
            SaveWeb = false;
            this.Funcionario = new Funcionario();
        }

        public List<Transferencia_Produto> Transferencia_Produtos { get; set; }


        /// <summary>
        /// Maps Situacao 0 to 5 to an icon path; for example, 2 gives transporte.png. Any other
        /// number yields an empty string, and the empty private setter makes assignments do
        /// nothing.
        /// </summary>
        public string getImageSituacaoSource
        {
            get
            {
                switch (Situacao)
                {
                    case 0:
                        return "/Resources/img/icons/andamento.png";
                    case 1:
                        return "/Resources/img/icons/separacao.png";
                    case 2:
                        return "/Resources/img/icons/transporte.png";
                    case 3:
                        return "/Resources/img/icons/conferencia.png";
                    case 4:
                        return "/Resources/img/icons/concluida.png";
                    case 5:
                        return "/Resources/img/icons/cart_not.png";
                    default:
                        return string.Empty;
                }
            }
            private set { }
        }

        /// <summary>
        /// Casts the stored int to SITUACAO and returns its Description; for example, 3 gives
        /// "Conferência".
        /// </summary>
        public string getStr_Situacao => ((SITUACAO)Situacao).toStringDescription();

        /// <summary>
        /// Shows the sequence number once it is assigned; for example, Sequencia 12 gives "12".
        /// While Sequencia is 0, the Ide's Guid text is shown instead.
        /// </summary>
        public string getSeqOrIde
        {
            get
            {
                return Sequencia == 0 ? Ide.ToString() : Sequencia.ToString();
            }
            private set { }
        }

        /// <summary>
        /// Builds a new list on each read, keeping the lines whose Tipo differs from the CANCELADO
        /// description. The line objects are the same ones held in Transferencia_Produtos.
        /// </summary>
        public List<Transferencia_Produto> TransferenciaProdutoOnlyNaoCancelado => Transferencia_Produtos.Where(i => !i.Tipo.Equals(Movimento_Produto.TIPO.CANCELADO.toStringDescription())).ToList();
     
        /// <summary>
        /// Clears the checked quantity of the first line whose Ide equals cellIde. If that line's
        /// Qtde is also zero, it is marked CANCELADO and drops out of
        /// TransferenciaProdutoOnlyNaoCancelado. An unknown Ide changes nothing.
        /// </summary>
        public void delTransferencia_Produto_Conferencia(Guid cellIde)
        {
            var item = Transferencia_Produtos.FirstOrDefault(i => i.Ide.Equals(cellIde));
            if (item != null)
            {
                item.Qtde_Conferencia = decimal.Zero;
                if (item.Qtde.Equals(decimal.Zero))
                    item.Tipo = Movimento_Produto.TIPO.CANCELADO.toStringDescription();
            }        
        }
    }
}
