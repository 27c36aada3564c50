/*
 * Runs delegates through one shared instance that forwards each call to an injected
 * IThreadInvoker. When none is set, it runs them inline on the calling thread.
 */
using System;

namespace GartaFen.Base.Helpers {

    /// <summary>
    /// Thread invoker
    /// </summary>
    public class ThreadInvoker : IThreadInvoker {

        private IThreadInvoker _ThreadInvoker;

        /// <summary>
        /// Constructor
        /// </summary>
        protected ThreadInvoker() {
        }

        public static ThreadInvoker Instance { get; } = new ThreadInvoker();

        /// <summary>
        /// Init
        /// </summary>
        public void Init(IThreadInvoker threadInvoker = null) {
            // This writes to the shared Instance even when Init is called on another object.
            // Passing null brings back inline execution.
            Instance._ThreadInvoker = threadInvoker;
        }

        /// <summary>
        /// RunByUiThread
        /// </summary>
        public virtual void RunByUiThread(Action action) {
            if (_ThreadInvoker != null) {
                _ThreadInvoker.RunByUiThread(action);
                return;
            }

            // When there is no invoker, this runs synchronously on the caller's thread.
            action();
        }

        /// <summary>
        /// RunByUiThread<T>
        /// </summary>
        public virtual T RunByUiThread<T>(Func<T> function) {
            if (_ThreadInvoker != null) {
                return _ThreadInvoker.RunByUiThread(function);
            }

            return function();
        }
    }
}
