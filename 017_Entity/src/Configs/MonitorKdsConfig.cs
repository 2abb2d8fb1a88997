/*
 * Holds the KDS monitor filters (Filiais, print areas, sectors and a search status) and renders
 * each filter list as a comma string. The status defaults to None, which isBuscaPadrao treats as
 * the default search.
 */
using System;
using System.Collections.Generic;
using Util.Extensions;
using Entity.Enumerators.MovimentoProdutoKdsEnumerators;

namespace Entity.Configs
{
    public class MonitorKdsConfig
    {
        public List<int> Filiais { get; set; }

        public List<Guid> AreasImpressao { get; set; }

        public List<Guid> Setores { get; set; }

        public MonitorKdsConfig()
        {
            Filiais = new List<int>();
            AreasImpressao = new List<Guid>();
            Setores = new List<Guid>();
            StatusParaBusca = StatusProdutoKdsEnumerator.None.toInt();
        }

        #region Propriedades e metodos relacionados ao status de busca da tela

        public int StatusParaBusca { get; set; }

        public Boolean isBuscaPadrao()
        {
            return StatusParaBusca.Equals(StatusProdutoKdsEnumerator.None.toInt());
        }

        public Boolean isNotBuscaPadrao()
        {
            return !isBuscaPadrao();
        }
        #endregion

        public string getStrAreasImpressao()
        {
            return getStrGuidFormatado(AreasImpressao);
        }

        public string getStrSetores()
        {
            return getStrGuidFormatado(Setores);
        }

        private string getStrGuidFormatado(List<Guid> listGuid)
        {
            // An empty list falls back to the string form of Guid.Empty instead of an empty
            // string.
            return (listGuid.isNotEmpty())
                ? listGuid.join(",")
                : Guid.Empty.ToString();
        }

        public string getStrFiliais()
        {
            // With no Filiais selected this returns "1" rather than an empty string.
            return (Filiais.isEmpty())
                ? "1"
                : Filiais.join(",");
        }
    }
}
