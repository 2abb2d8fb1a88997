namespace Util.CustomClasses
{
    /// <summary>
    /// One row of a column sent to the cloud service: the row's key, the column value (a byte
    /// array travels as Base64 text) and the name of the value's .NET type.
    /// </summary>
    public class GenericDataForUpdateTableWeb
    {
        public object Pk { get; set; }
        public string DataType { get; set; }
        public object Value { get; set; }
    }
}
