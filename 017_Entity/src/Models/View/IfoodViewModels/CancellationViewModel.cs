/*
 * Cancellation code and description pair; the parameterless constructor gives two empty strings,
 * and the other stores its arguments as passed, null included.
 */
namespace Entity.Models.View.IfoodViewModels
{
    public class CancellationViewModel
    {
        public string cancelCodeId { get; set; }

        public string description { get; set; }

        public CancellationViewModel()
        {
            cancelCodeId = description = string.Empty;
        }

        public CancellationViewModel(string cancelCodeId, string description)
        {
            this.cancelCodeId = cancelCodeId;
            this.description = description;
        }
    }
}
