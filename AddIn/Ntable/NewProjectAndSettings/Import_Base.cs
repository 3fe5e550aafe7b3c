/*
 * Serves as the base for each origin format's import settings and reads and writes that format's
 * string parameters in the engine's DefaultSettings and CustomSettings sources. Subclasses map
 * their properties to parameter keys. Reading merges custom values over the defaults, and saving
 * keeps custom values only when they differ from the defaults.
 */
using System.Collections.Generic;
using Teldetix.Ntable.Settings;

namespace Teldetix.Ntable.NewProjectAndSettings {
    public abstract class Import_Base : NotifyPropertyChangedClass, IImport {
        private readonly INewProjectAndSettingsEngine _engine;

        public abstract void Save();
        public abstract OriginFormat Format { get; }
        public abstract void Read();
        public abstract void ReadDefaults();

        protected Import_Base(INewProjectAndSettingsEngine engine) {
            _engine = engine;
        }
        /// <summary>
        /// Starts from the defaults and overwrites only keys the defaults already have, so custom
        /// keys unknown to the defaults are dropped; for example, defaults {A:1, B:2} with custom
        /// {B:5, C:9} give {A:1, B:5}.
        /// </summary>
        protected Dictionary<string, string> GetTypeCustomParams(OriginFormat format) {
            var typeCustomParams = _engine.CustomSettings.Source.GetTypeParams(format);
            var typeDefaultParams = _engine.DefaultSettings.Source.GetTypeParams(format);

            // A null custom dictionary means there are no overrides, and the defaults are returned
            // as they are.
            if (typeCustomParams != null)
                foreach (var val in typeCustomParams)
                    if (typeDefaultParams.ContainsKey(val.Key))
                        typeDefaultParams[val.Key] = val.Value;

            return typeDefaultParams;
        }

        protected Dictionary<string, string> GetTypeDefaultParams(OriginFormat format) {
            return _engine.DefaultSettings.Source.GetTypeParams(format);
        }

        /// <summary>
        /// If every default key is present in value with an equal string, the custom entry is
        /// cleared with null; any missing or differing key stores the whole of value. Keys found
        /// only in value are not compared.
        /// </summary>
        protected void SetTypeParams(OriginFormat format, Dictionary<string, string> value) {
            var dict = _engine.DefaultSettings.Source.GetTypeParams(format);
            foreach (var val in dict)
                if (!value.ContainsKey(val.Key) || value[val.Key] != val.Value) {
                    _engine.CustomSettings.Source.SetTypeParams(format, value);
                    return;
                }

            _engine.CustomSettings.Source.SetTypeParams(format, null);
        }
    }
}
