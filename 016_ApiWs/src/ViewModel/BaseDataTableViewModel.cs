using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ApiWs.ViewModel
{
    /// <summary>
    /// Generic grid page. T is limited to BaseViewModel.
    /// </summary>
    [Serializable]
    [DataContract]
    public class BaseDataTableViewModel<T>
        where T : BaseViewModel
    {
        /// <summary>
        /// Instancia de uma lista de T, sendo T um viewModel utilizado nos ProvidersDataTable
        /// </summary>
        [DataMember]
        public List<T> Data { get; set; }

        /// <summary>
        /// Count after filtering; this can exceed Data.Count when paging.
        /// </summary>
        [DataMember]
        public int RecordsFiltered { get; set; }

        [DataMember]
        public int TakeRequested { get; set; }

        [DataMember]
        public int SkipRequested { get; set; }
    }
}
