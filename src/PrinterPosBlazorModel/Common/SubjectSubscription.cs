/*
 * Holds one subscriber's callback, its optional error handler and a flag choosing a long-running
 * task. SubSubject stores these records, skips them once they are disposed, and prunes them on the
 * next publish.
 */
namespace PrinterPosBlazor.Model.Common {
    public class SubjectSubscription<T> : System.IDisposable {
        private bool disposedValue;

        public SubjectSubscription(System.Action<T> action, bool executeBackground, System.Action<System.Exception, T>? subscriptionErrorAction = null) {
            if (action is null)
                throw new System.ArgumentNullException(nameof(action));

            ExecuteInBackground = executeBackground;
            SubscriptionAction = action;
            SubscriptionErrorAction = subscriptionErrorAction;
        }

        /// <summary>
        /// SubSubject reads this on every publish to decide whether to drop the entry instead of
        /// running it.
        /// </summary>
        public bool isDisposed => disposedValue;

        public bool ExecuteInBackground { get; private set; }

        public System.Action<T>? SubscriptionAction { get; private set; }

        public System.Action<System.Exception, T>? SubscriptionErrorAction { get; private set; }

        protected virtual void Dispose(bool disposing) {
            if (!disposedValue) {
                if (disposing) {
                    // Clearing the action also makes SubSubject's execute methods skip this
                    // subscriber, since both require a non-null action.
                    SubscriptionAction = null;
                }
                disposedValue = true;
            }
        }

        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
