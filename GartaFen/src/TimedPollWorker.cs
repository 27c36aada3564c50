using System.Diagnostics;
using System.Windows.Forms;
using Common;
using DAO;
using BO;
using ReactiveUI;
using System.Reactive;
using System.Timers;

internal class TimedPollWorker : TimedWorkerBase {
  private void OnTimerElapsed( object sender, ElapsedEventArgs e ) {
    Trace.WriteLine( TraceStringResolver.zu(-1959217343) );
    aoa();
  }
}
