namespace ApiPlugNotas
{
    /// <summary>
    /// Settings of the invoice service client shared by its calls: whether the login runs in
    /// debug mode (set at login).
    /// </summary>
    public class ConnectionPlugNotasCore
    {
        private static ConnectionPlugNotasCore instance;

        public bool ModoDebug { get; set; }

        public static ConnectionPlugNotasCore get
        {
            get
            {
                if (instance == null)
                    instance = new ConnectionPlugNotasCore();
                return instance;
            }
        }
    }
}
