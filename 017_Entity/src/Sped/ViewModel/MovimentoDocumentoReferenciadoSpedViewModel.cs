/*
 * Describes a document referenced by a movement. Most helpers slice fixed positions out of the
 * 44-character access key.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Entity;
using Newtonsoft.Json;
using Util;
using Util.Extensions;

namespace Entity.Sped.ViewModel
{
    public class MovimentoDocumentoReferenciadoSpedViewModel
    {
        public Guid Ide { get; set; }
        public Guid Movimento__Ide { get; set; }
        public string ChaveAcesso { get; set; }
        public string Cnpj { get; set; }
        public int Numero { get; set; }
        public int Status { get; set; }

        public MovimentoDocumentoReferenciadoSpedViewModel()
        {
            Ide = Guid.Empty;
            Movimento__Ide = Guid.Empty;
            ChaveAcesso = string.Empty;
            Cnpj = string.Empty;
            Numero = 0;
            Status = Util.Enumerators.Registro.Status.ATIVO.toInt();
        }

        public string getFormatCNPJ() => Cnpj.removeCaracteresEspeciais();
        /// <summary>
        /// The label is chosen by the digit count left after removing special characters, but the
        /// raw Cnpj is what gets appended. For example, "123.456.789-01" has 11 digits and gives
        /// "CPF:123.456.789-01".
        /// </summary>
        public string getDescricaoCpfCnpj() => (getFormatCNPJ().Length.Equals(11) ? "CPF:" : "CNPJ:") + Cnpj;
        /// <summary>
        /// The length check runs first, so a short or empty key returns false instead of reaching
        /// Substring. The getters below do no such check.
        /// </summary>
        public bool isCfe() => ChaveAcesso.Length.Equals(44) && ChaveAcesso.Substring(20, 2).toInt().Equals(Movimento_NFe.MODELO.CFe.toInt());
        public bool isNotCfe() => !isCfe();
        public int getModeloDocumento() => ChaveAcesso.Substring(20, 2).toInt();
        public int getSerieNf() => ChaveAcesso.Substring(22, 3).toInt();
        public int getNumeroDocumento() => ChaveAcesso.Substring(25, 9).toInt();
        /// <summary>
        /// Characters 2–3 give the year as an offset from 2000, and characters 4–5 give the month.
        /// The day is always 1. For example, "24" and "05" give the first of May 2024.
        /// </summary>
        public DateTime getDataDocumento() => new DateTime(ChaveAcesso.Substring(2, 2).toInt() + 2000, ChaveAcesso.Substring(4, 2).toInt(), 1);
        /// <summary>
        /// For CFe keys, characters 22–30 are read as the SAT serial and 31–36 as the document
        /// number. Both are returned as strings, keeping leading zeros.
        /// </summary>
        public string getNumeroSerieSat() => ChaveAcesso.Substring(22, 9);
        public string getNumeroDocumentoSat() => ChaveAcesso.Substring(31, 6);
    }
}
