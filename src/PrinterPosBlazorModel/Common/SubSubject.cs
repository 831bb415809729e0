/*
 * Publishes values to a list of subscriber callbacks, running each callback on its own task.
 * Subscribe wraps a callback in a SubjectSubscription and returns that record as the handle, so
 * disposing the handle is how a subscriber unsubscribes. The next OnNext then skips that entry and
 * removes it from the list. OnNext locks the subject and then the list, so publishes run one at a
 * time and the list is never copied.
 */
namespace PrinterPosBlazor.Model.Common {
    public class SubSubject<T> : System.IDisposable {

        #region Fields

        /// <summary>
        /// Starting capacity for both lists, so the first ten entries are added without the list
        /// having to grow.
        /// </summary>
        private const int INITIAL_SUB_SIZE = 10;

        /// <summary>
        /// Created lazily by the first Subscribe; while it is still null, publishing does nothing.
        /// </summary>
        private System.Collections.Generic.List<SubjectSubscription<T>>? subscriptions;

        /// <summary>
        /// Scratch list reused on every publish to collect disposed entries, so no new list is
        /// needed per publish.
        /// </summary>
        private System.Collections.Generic.List<SubjectSubscription<T>>? disposedSubscriptions;

        #endregion

        #region Public Methods

        /// <summary>
        /// Publica un valor para todos los suscriptores.
        /// </summary>
        /// <param name="value">Valor del evento a publicar.</param>
        public virtual void OnNext(T value) {
            // The lock on the subject serializes publishers; the inner lock on the list also keeps
            // Subscribe and Dispose out while it is being walked.
            lock (this) {
                ExecuteSubscribers(value);
            }
        }

        #endregion

        #region IDisposable Support

        private bool disposedValue;

        protected virtual void Dispose(bool disposing) {
            if (!disposedValue) {
                if (disposing) {
                    if (subscriptions != null) {
                        // Each subscription is only marked disposed; the entries stay in the list
                        // until a later publish prunes them.
                        lock (subscriptions) {
                            if (subscriptions != null) {
                                for (int i = 0; i < subscriptions.Count; i++) {
                                    if (subscriptions[i] != null)
                                        subscriptions[i].Dispose();
                                }
                            }
                        }
                }
                }
                disposedValue = true;
            }
        }

        public System.IDisposable Subscribe(System.Action<T> action, bool executeBackground = false, System.Action<System.Exception, T>? subscriptionErrorAction = null) {
            SubjectSubscription<T> subjectSubscription = new SubjectSubscription<T>(action, executeBackground, subscriptionErrorAction);

            // The list has to exist before it can be used as the lock object; only the first of
            // two concurrent callers sets it.
            if (subscriptions == null)
                System.Threading.Interlocked.CompareExchange(ref subscriptions, new System.Collections.Generic.List<SubjectSubscription<T>>(INITIAL_SUB_SIZE), null);

            lock (subscriptions) {
                subscriptions.Add(subjectSubscription);
            }

            return subjectSubscription;
        }

        protected virtual void ExecuteSubscribers(T value) {
            if (subscriptions == null)
                return; //Aqui no hay subscriptores aparentemente

            lock (subscriptions) { //Enumerar la lista de suscripciones
                                   //Se usa este criterio de Control de Concurrencia para poder mantener la Lista de Subscripciones.
                                   //De esta forma no tenemos que hacer copias de la lista cada vez que haya un nuevo evento.
                                   //Recordar que este componente estará probablemente en el Core del sistema y como
                                   //la cantidad de eventos procesados podría ser cientos por segundo, esto evita que
                                   //apliquemos presion al Garbage Collector
                if (disposedSubscriptions == null)
                    disposedSubscriptions = new System.Collections.Generic.List<SubjectSubscription<T>>(INITIAL_SUB_SIZE);

                // Entries gathered by the previous publish were already removed from the list, so
                // they are cleared before collecting again.
                if (disposedSubscriptions.Count > 0)
                    disposedSubscriptions.Clear();

                for (int i = 0; i < subscriptions.Count; i++) {
                    SubjectSubscription<T> subscription = subscriptions[i];
                    // For example, with [A, B disposed, C background], a publish starts A's task,
                    // records B, starts C's long-running task, and then removes B from the list.
                    if (subscription.isDisposed) { //Si la subscripcion fue dispuesta, la borramos
                        disposedSubscriptions ??= new System.Collections.Generic.List<SubjectSubscription<T>>();
                        disposedSubscriptions.Add(subscription);
                    } else if (subscription.ExecuteInBackground) {
                        ExecuteBackgroundAction(subscription, value);
                    } else {
                        ExecuteAction(subscription, value);
                    }
                }

                //Eliminado las subscripciones eliminadas de la lista de subscripciones
                if (disposedSubscriptions != null) {
                    // Removal waits until after the loop, because removing while indexing forward
                    // would skip the entry that follows.
                    for (int i = 0; i < disposedSubscriptions.Count; i++) {
                        subscriptions.Remove(disposedSubscriptions[i]);
                    }
                }
            }
        }

        protected virtual void ExecuteAction(SubjectSubscription<T> sub, T value) {
            if (sub != null && !sub.isDisposed && sub.SubscriptionAction != null) {
                // The default path also runs on a task, so OnNext never waits for the callback;
                // AttachedToParent only makes an enclosing parent task wait for it.
                System.Threading.Tasks.Task.Factory.StartNew(() => {
                    try {
                        sub.SubscriptionAction(value);

                    } catch (System.Exception e) {
                        // With no error action set, the exception is caught and dropped.
                        sub.SubscriptionErrorAction?.Invoke(e, value);
                    }
                }, System.Threading.Tasks.TaskCreationOptions.AttachedToParent);
            }
        }

        protected virtual void ExecuteBackgroundAction(SubjectSubscription<T> sub, T value) {
            if (sub != null && !sub.isDisposed && sub.SubscriptionAction is not null) {
                // LongRunning asks the scheduler for a dedicated thread, which suits callbacks
                // that block for a long time.
                System.Threading.Tasks.Task.Factory.StartNew(() => {
                    try {
                        sub.SubscriptionAction(value);
                    } catch (System.Exception e) {
                        sub.SubscriptionErrorAction?.Invoke(e, value);
                    }
                }, System.Threading.Tasks.TaskCreationOptions.LongRunning);
            }
        }

        public void Dispose() {
            // No cambie este código. Coloque el código de limpieza en Dispose(bool disposing) arriba.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
