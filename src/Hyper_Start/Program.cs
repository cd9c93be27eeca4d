using System.Windows.Forms;
using Microsoft.Win32;

namespace Hyper_Start {
  // Shared registry names and helpers used by StartupEntry and StartupItem
  public static class Program {
    // Both paths are relative to the root key an entry was found under
    public const string RunKeyName = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";
    public const string SettingsKeyName = "Software\\Hyper Start";

    // Lowercase keywords of programs that must not be delayed
    public static readonly string[] RunImmediatelyKeywords = { "antivirus", "firewall" };

    // Reads an int value; a missing value or one of another kind leaves the field as it is
    public static void ReadInt(RegistryKey key, string name, ref int value) {
      object data = key.GetValue(name);
      if (data is int) value = (int)data;
    }

    // Bools are stored as DWORD 1 or 0
    public static void ReadBool(RegistryKey key, string name, ref bool value) {
      object data = key.GetValue(name);
      if (data is int) value = (int)data != 0;
    }

    public static void WriteBool(RegistryKey key, string name, bool value) {
      key.SetValue(name, value ? 1 : 0, RegistryValueKind.DWord);
    }

    public static void ShowRegistryAccessMessage() {
      MessageBox.Show("The registry could not be accessed.", "Registry error",
        MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
  }
}
