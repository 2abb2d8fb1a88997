using System;
using Util.Constants;
using Util.Interfaces;

namespace Util.Collections
{
    /// <summary>
    /// A range of whole numbers from StartInt to EndInt (codes, numbers, installments).
    /// </summary>
    [Serializable]
    public class IntRangeVr : IIntRangeVr
    {
        public int StartInt { get; set; }
        public int EndInt { get; set; }

        public IntRangeVr() { }

        public IntRangeVr(int startInt, int endInt)
        {
            StartInt = startInt;
            EndInt = endInt;
        }

        public void isValid(string personalizarNomeCampoNaException = "")
        {
            if (StartInt > EndInt)
                throw new Exception((personalizarNomeCampoNaException + " " + IntRangeConstant.START_UPPER_END_INT).Trim());
        }

        /// <summary>
        /// When only one end is filled, the other takes its value (a search for one number).
        /// </summary>
        public void equalizeRangeIfAnyIsZero()
        {
            if (StartInt == 0)
                StartInt = EndInt;
            else if (EndInt == 0)
                EndInt = StartInt;
        }

        public bool isBetween(int value) => value >= StartInt && value <= EndInt;

        public bool isNotBetween(int value) => !isBetween(value);
    }
}
