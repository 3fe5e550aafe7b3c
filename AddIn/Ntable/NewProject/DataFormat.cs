/*
 * Lists the kinds of data source a new project can import, with Unknown as the zero default.
 */
namespace Teldetix.Ntable.NewProject {
	public enum DataFormat {
		Unknown = 0,
		ExcelCurrentSelection = 1,
		ExcelFile = 2,
		SPSSFile = 3,
		SSSFile = 4
	}
}
