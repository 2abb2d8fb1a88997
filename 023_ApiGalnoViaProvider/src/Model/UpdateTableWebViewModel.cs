using ApiGalnoVia.ViewModel;

namespace ApiGalnoVia.Model
{
    /// <summary>
    /// A field of a local table that the cloud service asks the bridge to send again in full.
    /// </summary>
    public class UpdateTableWebViewModel : BaseWebViewModel
    {
        public string TableLocal { get; set; }
        public string FieldLocal { get; set; }
        public string PkLocal { get; set; }
    }
}
