namespace Util.CustomClasses
{
    /// <summary>
    /// One value of a table column sent to the web for update: the row's key, the .NET type name
    /// of the value and the value (byte arrays as Base64 text).
    /// </summary>
    public class GenericDataForUpdateTableWeb
    {
        public object Pk { get; set; }
        public string DataType { get; set; }
        public object Value { get; set; }
    }
}
