namespace Util.CustomClasses
{
    /// <summary>
    /// An entry of a combo box: the text shown and the value it stands for.
    /// </summary>
    public class ItemCombobox
    {
        public string Text { get; set; }
        public string Value { get; set; }
        public int ValueInt { get; set; }

        public ItemCombobox() { }

        /// <summary>
        /// An entry for a code: the code is its value.
        /// </summary>
        public ItemCombobox(int value, string text)
        {
            Value = value.ToString();
            ValueInt = value;
            Text = text;
        }

        public override string ToString() => Text;
    }
}
