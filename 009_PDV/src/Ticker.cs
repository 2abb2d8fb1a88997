/*
 * Exposes the current time as a bindable Now property and raises its change notification every
 * second from a DispatcherTimer so bound views re-read the clock.
 */
using BLL;
using System;
using System.Windows.Threading;
using DevExpress.Mvvm;

namespace PDV
{
    public class Ticker : BindableBase
    {
        public Ticker()
        {
            DispatcherTimer agora = new DispatcherTimer();
            agora.Interval = new TimeSpan(0, 0, 1);
            agora.Tick += new EventHandler(Timer_Tick);
            agora.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            RaisePropertyChanged("Now");
        }

        public DateTime Now
        {
            get { return DateTime.Now; }
        }
    }
}
