/*
 * Counts how many records of each document kind wait to be synchronized and keeps a page count
 * beside each. Every count setter stores the value and immediately recomputes its TotalPaginas
 * property at 100 records per page. The page totals can only change through those setters.
 */
using System;
using Util.Extensions;

namespace Entity.Models.View.BotXmlViewModels
{
    public class RegistrosParaSincronizarViewModel
    {
        private const int PAGE_SIZE = 100;

        private int nfe;
        private int nfce;
        private int cfe;
        private int nfse;
        private int nfeEntrada;
        private int manifesto;

        /// <summary>
        /// Setting Nfe to 0 resets TotalPaginasNfe to 0. The other five setters follow the same
        /// pattern.
        /// </summary>
        public int Nfe
        {
            get => nfe;
            set
            {
                nfe = value;
                TotalPaginasNfe = getTotalPaginas(nfe);
            }
        }
        public int Nfce
        {
            get => nfce;
            set
            {
                nfce = value;
                TotalPaginasNfce = getTotalPaginas(nfce);
            }
        }
        public int Cfe
        {
            get => cfe;
            set
            {
                cfe = value;
                TotalPaginasCfe = getTotalPaginas(cfe);
            }
        }
        public int Nfse
        {
            get => nfse;
            set
            {
                nfse = value;
                TotalPaginasNfse = getTotalPaginas(nfse);
            }
        }
        public int NfeEntrada
        {
            get => nfeEntrada;
            set
            {
                nfeEntrada = value;
                TotalPaginasNfeEntrada = getTotalPaginas(nfeEntrada);
            }
        }   
        public int Manifesto
        {
            get => manifesto;
            set
            {
                manifesto = value;
                TotalPaginasManifesto = getTotalPaginas(manifesto);
            }
        }
        public int TotalPaginasNfe { get; private set; }
        public int TotalPaginasNfce { get; private set; }
        public int TotalPaginasCfe { get; private set; }
        public int TotalPaginasNfse { get; private set; }
        public int TotalPaginasNfeEntrada { get; private set; }
        public int TotalPaginasManifesto { get; private set; }

        /// <summary>
        /// Zero or negative counts give 0 pages. Otherwise the count is divided as a double and
        /// rounded up: 250 gives 3, 100 gives 1 and 101 gives 2.
        /// </summary>
        private int getTotalPaginas(int totalRegistros)
            => totalRegistros.isLessThanEqualToZero() ? 0 : Math.Ceiling(totalRegistros / (double)PAGE_SIZE).toInt();
    }
}
