/*
 * Exposes a settable path used for new-project imports.
 */
namespace Teldetix.Ntable.NewProjectAndSettings {
    public interface IProjectSettings {
        string NewProjectImportFromPath { get; set; }
    }
}
