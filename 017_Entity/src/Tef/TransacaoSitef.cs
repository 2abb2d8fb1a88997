using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Entity.Tef
{
    /// <summary>
    /// Classe que deverá ser enviada para o controlador realizar ações de TEF.
    /// </summary>
    public class TransacaoSitef
    {
        /// <summary>
        /// GUID para identificar a transação, seu valor é gerado no construtor
        /// </summary>
        public Guid IdentificadorTransacao { get; set; }

        /// <summary>
        /// Parametro obrigatorio. Referente ao documento fiscal vinculado a transação
        /// </summary>
        public string DocumentoVinculado { get; set; }

        /// <summary>
        /// Parametro obrigatorio. Referente ao valor da transação
        /// </summary>
        public decimal ValorTransacao { get; set; }

        /// <summary>
        /// Lista de objetos para possiveis alterações Sitef
        /// </summary>
        public List<RetornoSitef> Retornos { get; set; }

        public TransacaoSitef()
        {
            // A new GUID per instance, so two transactions never share an identifier unless it is
            // set by hand.
            IdentificadorTransacao = Guid.NewGuid();
            DocumentoVinculado = string.Empty;
            ValorTransacao = 0;
            Retornos = new List<RetornoSitef>();
        }

        /// <summary>
        /// Recebe um objeto e insere na lista de parametrizações do Sitef 
        /// </summary>
        public void InsereRetorno(RetornoSitef registro, bool substituirValor = true)
        {
            // The pair Codigo and Indice is the key, so a list holds at most one entry per pair
            // when filled only through this method.
            RetornoSitef objRetornoSitef = Retornos.Find(p => p.Codigo.Equals(registro.Codigo) && p.Indice.Equals(registro.Indice));
            if (objRetornoSitef != null)
            {
                // With substituirValor false an existing entry keeps its old value and the new
                // record is dropped.
                if (substituirValor)
                {
                    objRetornoSitef.Codigo = registro.Codigo;
                    objRetornoSitef.Indice = registro.Indice;
                    objRetornoSitef.Valor = registro.Valor;
                }
            }
            else
            {
                // The record itself is stored, not a copy, so later changes to it by the caller
                // show up in the list.
                this.Retornos.Add(registro);
            }
        }


        /// <summary>
        /// Recebe o código do Sitef e retorna o Valor correspondente da lista de parametrizações do Sitef
        /// </summary>
        public string getValor(Enumerators.TefEnumerators.CodigoNtkEnumerator codigoNtk)
        {
            // Matches on Codigo alone and returns the first entry in insertion order, so with
            // several indices only the earliest is read; returns empty when none is found or its
            // Valor is null.
            return Retornos.FirstOrDefault(i => i.Codigo.Equals(codigoNtk.toInt()))?.Valor ?? string.Empty;
        }

    }
}
