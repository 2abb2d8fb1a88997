namespace ApiScanntech.Enums
{
    /// <summary>
    /// HTTP status codes the API treats as success; the value is the code.
    /// </summary>
    public enum STATUS_CODE
    {
        OK = 200,
        ALREADY_REPORTED = 208
    }
}
