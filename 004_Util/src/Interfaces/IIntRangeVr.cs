/*
 * Contract for an integer start and end pair, with validation and handling of zero ends.
 */
namespace Util.Interfaces
{
    public interface IIntRangeVr
    {
        public int StartInt { get; set; }
        public int EndInt { get; set; }
        
        public void isValid(string personalizarNomeCampoNaException = "");
        public void equalizeRangeIfAnyIsZero();
    }
}
