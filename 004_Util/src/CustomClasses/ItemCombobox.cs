namespace Util.CustomClasses
{
    /// <summary>
    /// An entry of a combo box: the text shown and the value it stands for.
    /// </summary>
    public class ItemCombobox
    {
        public string Text { get; set; }
        public object Value { get; set; }
        public int ValueInt { get; set; }

        public override string ToString() => Text;
    }
}
