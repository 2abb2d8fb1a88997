/*
 * Plain settable data holder with a long Codigo and two strings, Nome and CpfFormat.
 */
namespace EntityDroid
{
    public class ClienteDroid
    {

        #region Propriedades

        public long Codigo { get; set; }
        public string Nome { get; set; }

        public string CpfFormat { get; set; }


        #endregion


        #region Ciclo de vida

        /// <summary>
        /// Does nothing, so Codigo starts at zero and both strings at null.
        /// </summary>
        public ClienteDroid()
        {

        }   
        
        #endregion

    }
}
