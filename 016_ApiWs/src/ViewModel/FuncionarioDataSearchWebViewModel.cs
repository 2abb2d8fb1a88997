namespace ApiWs.ViewModel
{
    using System;

    using System.Runtime.Serialization;

    /// <summary>
    /// TABELA usada para pesquisa dos funcionário na tela de localizar funcionário 
    /// </summary>
    [Serializable]
    [DataContract]
    public class FuncionarioDataSearchWebViewModel : BaseViewModel
    {
        [DataMember]
        public Guid Ide { get; set; }

        [DataMember]
        public int Codigo { get; set; }

        [DataMember]
        public string Nome { get; set; }
    }
}
