// Stand-in for the installer's registry step: writes the add-in key that the launcher reads.
// "Setup" writes it, "Setup remove" deletes it.
using Microsoft.Win32;

internal static class Program
{
    private const string AddInKey = @"Software\Microsoft\Office\Excel\Addins\Teldetix.Ntable";

    private static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "remove")
        {
            Registry.CurrentUser.DeleteSubKeyTree(AddInKey, false);
            return;
        }
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(AddInKey))
        {
            key.SetValue("FriendlyName", "N'table");
            key.SetValue("Manifest", "Teldetix.Ntable.AddIn.dll");
            key.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
        }
        System.Console.WriteLine("Add-in key written: HKCU\\" + AddInKey);
    }
}
