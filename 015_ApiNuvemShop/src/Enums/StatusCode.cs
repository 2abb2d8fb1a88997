namespace ApiNuvemShop.Enums
{
    /// <summary>
    /// HTTP status codes the Api sorts replies by; the value is the code.
    /// </summary>
    public enum StatusCode
    {
        Ok = 200,
        Created = 201,
        AlreadyReported = 208,
        BadRequest = 400,
        NotFound = 404,
        UnprocessableEntity = 422
    }
}
