namespace ApiIfood.Abstracts
{
    /// <summary>
    /// Reply of the calls that answer with no content of interest (202 Accepted and the like).
    /// </summary>
    public class BaseResponse
    {
    }
}
