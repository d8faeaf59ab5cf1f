// Stand-in for Silverlight's property system (System.Windows): dependency properties with
// defaults, change callbacks and inherited values (DataContext), and the UI thread's dispatcher.
using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace System.Windows
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue) { DefaultValue = defaultValue; }
        public PropertyMetadata(PropertyChangedCallback callback) { PropertyChangedCallback = callback; }
        public PropertyMetadata(object defaultValue, PropertyChangedCallback callback) { DefaultValue = defaultValue; PropertyChangedCallback = callback; }
        public object DefaultValue { get; set; }
        public PropertyChangedCallback PropertyChangedCallback { get; set; }
    }

    public class DependencyPropertyChangedEventArgs : EventArgs
    {
        public DependencyPropertyChangedEventArgs(DependencyProperty property, object oldValue, object newValue) { Property = property; OldValue = oldValue; NewValue = newValue; }
        public DependencyProperty Property { get; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    public class DependencyProperty
    {
        public static readonly object UnsetValue = new object();
        public string Name { get; private set; }
        public Type PropertyType { get; private set; }
        public Type OwnerType { get; private set; }
        public PropertyMetadata Metadata { get; private set; }
        internal bool Inherits;

        // As on the phone, a name is registered once for its owner type.
        static readonly HashSet<(Type, string)> Registered = new HashSet<(Type, string)>();

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            lock (Registered)
                if (!Registered.Add((ownerType, name))) throw new ArgumentException("'" + name + "' property was already registered by '" + ownerType.Name + "'.");
            return new DependencyProperty { Name = name, PropertyType = propertyType, OwnerType = ownerType, Metadata = typeMetadata };
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return Register(name, propertyType, ownerType, defaultMetadata);
        }

        internal object Default
        {
            get
            {
                if (Metadata != null && Metadata.DefaultValue != null) return Metadata.DefaultValue;
                return PropertyType.IsValueType ? Activator.CreateInstance(PropertyType) : null;
            }
        }
    }

    public partial class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();

        public Dispatcher Dispatcher { get { return Dispatcher.Current; } }

        public bool CheckAccess() { return Dispatcher.CheckAccess(); }

        /// <summary>The element this one inherits values from (its parent in the tree).</summary>
        internal virtual DependencyObject InheritanceParent { get { return null; } }

        public object GetValue(DependencyProperty dp)
        {
            object v;
            if (_values.TryGetValue(dp, out v)) return v;
            if (dp.Inherits && InheritanceParent != null) return InheritanceParent.GetValue(dp);
            return dp.Default;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            object old = GetValue(dp);
            // No type check is made, while Silverlight throws ArgumentException for a value that
            // is not of PropertyType.
            _values[dp] = value;
            if (!Equals(old, value)) OnPropertyChanged(new DependencyPropertyChangedEventArgs(dp, old, value));
        }

        internal virtual void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property.Metadata != null && e.Property.Metadata.PropertyChangedCallback != null)
                e.Property.Metadata.PropertyChangedCallback(this, e);
        }
    }
}
