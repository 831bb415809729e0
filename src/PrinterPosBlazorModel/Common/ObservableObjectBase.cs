/*
 * Base class for objects that notify bound views when a property changes. A property setter calls
 * SetProperty, which writes the backing field and raises PropertyChanged only when the new value
 * differs from the stored one.
 */
namespace PrinterPosBlazor.Model.Common {

    public class ObservableObjectBase : System.ComponentModel.INotifyPropertyChanged {

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

        #endregion

        #region Protected Methods

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so a setter can call this with no
        /// arguments.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e) {
            System.ArgumentNullException.ThrowIfNull(e, nameof(e));

            PropertyChanged?.Invoke(this, e);
        }

        protected bool SetProperty<T>(ref T backingStore, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
            // Equality uses the type's default comparer, so assigning an equal value returns
            // false, leaves the field alone and raises no event.
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(backingStore, value)) {
                return false;
            }

            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        #endregion

    }
}
