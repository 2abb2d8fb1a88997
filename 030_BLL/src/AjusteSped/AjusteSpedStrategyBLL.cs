/*
 * Forwards listing and updating to whichever AjusteSpedBLL subclass is passed in, so a caller can
 * drive each CST adjustment through the same two calls without knowing which column it changes.
 */
using Util;
using System.Collections.ObjectModel;
using Util.Collections;

namespace BLL.AjusteSped
{
    public class AjusteSpedStrategyBLL
    {
        public ObservableCollection<FromToCollection> getFields(AjusteSpedBLL strategy, DateRangeVr periodo, int sequencia)
        {
            return strategy.getFields(periodo, sequencia);
        }

        public void updateFields(AjusteSpedBLL strategy, ObservableCollection<FromToCollection> fromTo, DateRangeVr periodo, int sequencia)
        {
            strategy.updateFields(fromTo, periodo, sequencia);
        }
    }
}
