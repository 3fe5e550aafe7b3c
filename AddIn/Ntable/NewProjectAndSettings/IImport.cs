/*
 * Contract for one origin format's import settings: persist, load, and load defaults.
 */
using Teldetix.Ntable.Settings;

namespace Teldetix.Ntable.NewProjectAndSettings {
    public interface IImport {
        void Save();
        void Read();
        void ReadDefaults();
        OriginFormat Format { get; }
    }
}
