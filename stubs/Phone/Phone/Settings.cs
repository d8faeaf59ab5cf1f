// Stand-in for the app's settings (System.IO.IsolatedStorage.IsolatedStorageSettings): key and
// value pairs kept in a file of the app's isolated storage, so they last from one start to the next.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        private const string FileName = "__ApplicationSettings";
        private static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(Dictionary<string, object>));
        private static readonly IsolatedStorageSettings App = new IsolatedStorageSettings();
        private Dictionary<string, object> _values;
        private System.Windows.Application _loadedBy;

        public static IsolatedStorageSettings ApplicationSettings { get { return App; } }

        /// <summary>The values; a new start of the app (a new Application) reads the file again, as the phone's new process would.</summary>
        private Dictionary<string, object> Values
        {
            get
            {
                if (_values != null && _loadedBy == System.Windows.Application.Current) return _values;
                _loadedBy = System.Windows.Application.Current;
                _values = new Dictionary<string, object>();
                var store = IsolatedStorageFile.GetUserStoreForApplication();
                if (store.FileExists(FileName))
                    using (var s = store.OpenFile(FileName, FileMode.Open))
                        _values = (Dictionary<string, object>)Serializer.ReadObject(s);
                return _values;
            }
        }

        public object this[string key] { get { return Values[key]; } set { Values[key] = value; } }
        public bool Contains(string key) { return Values.ContainsKey(key); }
        public void Add(string key, object value) { Values.Add(key, value); }
        public bool Remove(string key) { return Values.Remove(key); }

        public void Save()
        {
            using (var s = IsolatedStorageFile.GetUserStoreForApplication().OpenFile(FileName, FileMode.Create))
                Serializer.WriteObject(s, Values);
        }
    }
}
