using System;

namespace GartaFen.Base.Helpers {

    /// <summary>
    /// IThreadInvoker
    /// </summary>
    public interface IThreadInvoker {

        /// <summary>
        /// RunByUiThread
        /// </summary>
        void RunByUiThread(Action action);

        /// <summary>
        /// RunByUiThread<T>
        /// </summary>
        T RunByUiThread<T>(Func<T> function);
    }
}
