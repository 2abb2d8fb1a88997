/*
 * Toolbar button identifiers with implicit values 0 to 2.
 */
namespace EntityDroid.Enumerators.ToolBarEnumerators
{
    public enum BtnToolBarEnumerator
    {
        BtnBuscar, 
        BtnNovo,
        BtnNovoCliente
    }
}
