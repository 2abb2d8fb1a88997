using Entity.Models.View.IfoodViewModels;

namespace ApiIfood.Requests
{
    /// <summary>
    /// A cancellation with one of the reasons the marketplace offered for the order.
    /// </summary>
    public class CancellationRequest
    {
        public string reason { get; set; }
        public string cancellationCode { get; set; }

        public CancellationRequest createRequest(CancellationViewModel motivo)
        {
            reason = motivo.description;
            cancellationCode = motivo.cancelCodeId;
            return this;
        }
    }
}
