namespace ApiScanntech.Enums
{
    /// <summary>
    /// Error codes of a rejected request (the part of appErrorCode after the first '.') that have a
    /// text of their own in the Description. None is known yet, so every code is shown as the
    /// service sent it.
    /// </summary>
    public enum ERROR_MESSAGE_400
    {
    }
}
