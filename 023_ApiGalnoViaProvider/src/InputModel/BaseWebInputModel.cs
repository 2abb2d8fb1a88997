namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// Base of every model sent to the cloud service.
    /// </summary>
    public class BaseWebInputModel
    {
    }
}
