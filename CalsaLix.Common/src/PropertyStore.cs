/*
 * Gives model classes a dictionary-backed bag of named values with PropertyChanged notification.
 * Derived properties read through GetValue and write through SetValue. SetValue stores and
 * notifies only when the value is new or differs by Equals, and reports whether it did. The other
 * setters skip the comparison or the notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CalsaLix.Common
{
    public abstract class PropertyStore : INotifyPropertyChanged
    {
        private Dictionary<string, object> _propertyStore;
        public PropertyStore()
        {
            _propertyStore = new Dictionary<string, object>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// An unset name gives default(T), for example 0 for int or null for string. A stored value
        /// of another type makes the cast throw InvalidCastException.
        /// </summary>
        protected T GetValue<T>(string property)
        {
            object value;
            if (!_propertyStore.TryGetValue(property, out value))
            {
                value = default(T);
            }
            return (T)value;
        }

        /// <summary>
        /// The first set of a name always stores and notifies, even for a default value. Equals is
        /// called on the old value, so a null old value counts as changed only if the new value is
        /// non-null.
        /// </summary>
        protected virtual bool SetValue(string property, object value)
        {
            object oldValue;
            if (!_propertyStore.TryGetValue(property, out oldValue) ||
                (oldValue != null && !oldValue.Equals(value)) ||
                (oldValue == null && value != null))
            {
                _propertyStore[property] = value;
                RaisePropertyChanged(property);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same test as SetValue; oldValue is default(T) when nothing changed.
        /// </summary>
        protected bool SetValue<T>(string property, object value, out T oldValue)
        {
            object oldValueBase;
            if (!_propertyStore.TryGetValue(property, out oldValueBase) ||
                (oldValueBase != null && !oldValueBase.Equals(value)) ||
                (oldValueBase == null && value != null))
            {
                _propertyStore[property] = value;
                RaisePropertyChanged(property);
                // On a first set oldValueBase is null, which gives default(T).
                oldValue = oldValueBase == null ? default(T) : (T)oldValueBase;
                return true;
            }
            oldValue = default(T);
            return false;
        }

        /// <summary>
        /// Notifies even when the value is unchanged.
        /// </summary>
        protected void SetValueForceNotification(string property, object value)
        {
            _propertyStore[property] = value;
            RaisePropertyChanged(property);
        }

        protected bool SetValueWithoutNotification(string property, object value)
        {
            object oldValue;
            if (!_propertyStore.TryGetValue(property, out oldValue) || oldValue != value)
            {
                _propertyStore[property] = value;
                return true;
            }
            return false;
        }
    }
}
