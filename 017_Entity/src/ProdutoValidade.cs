/*
 * Records one expiry date for a product and Filial, with text access to the date and a count of
 * days remaining.
 */
using System;
using System.Data.Linq.Mapping;
using System.Runtime.Serialization;
using Util;
using Util.Extensions;
using Util.Collections;

namespace Entity
{
    [Serializable]
    [DataContract()]
    public class ProdutoValidade
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public string Produto__Codigo { get; set; }
        public Guid Produto__Ide { get; set; }
        public DateTime Validade { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        public int Filial { get; set; }

        public ProdutoValidade()
        {
            Ide = new Guid();
            Id = 0;
            Produto__Codigo = string.Empty;
            Produto__Ide = Guid.Empty;
            Validade = Tool.getDefaultDateTime();
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Util.Enumerators.Registro.Status.Inserido.toInt();
            Filial = 0;
        }

        /// <summary>
        /// Text view of Validade: the getter formats through toStringOrEmpty and the setter parses
        /// through toDateTime.
        /// </summary>
        public string strValidade 
        { 
            get { return Validade.toStringOrEmpty(); }
            set { Validade = value.toDateTime(); }
        }

        public int getDias
        {
            get {
                // Whole days from today's midnight to Validade: an expiry at midnight tomorrow
                // gives 1, today 0 and yesterday -1. Days truncates toward zero, so a time of day
                // of less than 24 hours is dropped.
                return Validade.Subtract(DateTime.Now.Date).Days;
            }
        }
    }

}
