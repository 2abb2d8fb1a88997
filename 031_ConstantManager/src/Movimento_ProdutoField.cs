namespace ConstantManager
{
    /// <summary>
    /// Names of the fields of the item grids' layouts (MovimentoConfig) that the screens look for.
    /// </summary>
    public class Movimento_ProdutoField
    {
        /// <summary>The movement's Ide, as the product history grid binds it.</summary>
        public const string IdeMovimento = "Movimento.Ide";
    }
}
