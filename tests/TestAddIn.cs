using Teldetix;

namespace Tests
{
    /// <summary>
    /// Starts the add-in as its code allows for tests: no host application, unit-test mode.
    /// </summary>
    internal static class TestAddIn
    {
        public static void Init()
        {
            ExcelAddIn.Init(null, "N'table", new AuthDataRequestHelper(), unitTestMode: true);
        }
    }
}
