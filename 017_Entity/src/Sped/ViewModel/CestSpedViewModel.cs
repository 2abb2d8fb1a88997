/*
 * Carries a CEST code for SPED output, starting as an empty string rather than null.
 */
namespace Entity.Sped.ViewModel
{
    public class CestSpedViewModel
    {
        
        public string Codigo { get; set; } 
        
        public CestSpedViewModel()
        {
            Codigo = string.Empty;
        }  
        
    }

}
