namespace ApiIfood.Abstracts
{
    /// <summary>
    /// What every customer of an order has: the name.
    /// </summary>
    public abstract class ModelBaseCustomer
    {
        public string name { get; set; }

        protected ModelBaseCustomer()
        {
            name = string.Empty;
        }
    }
}
