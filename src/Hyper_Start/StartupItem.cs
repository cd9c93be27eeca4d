/*
 * Holds timing, usage and enable settings for one startup entry, starting from the defaults set in
 * Init and storing them under a per-name subkey of Program.SettingsKeyName below the entry's Key.
 * ReadSettings lays any stored values over the current fields, and WriteSettings creates the
 * subkey and stores every field. Key and Name must be set before either call, because ItemKey
 * builds the path from Name and both methods open it relative to Key.
 */
using System;
using System.Windows.Forms;
using System.Media;
using Microsoft.Win32;

namespace Hyper_Start {
  // An entry with all the information hyper start needs to manage the programs found in the registry
  // See StartupEntry.cs for more information
  public class StartupItem : StartupEntry {
    // Defaults
    public const int DefaultMinWait = 60;
    public const int DefaultMaxWait = 300;
    public const int DefaultUsage = 20;
    public const int DefaultUsageMax = 10;

    // Registry value names
    public const string MinWaitValueName = "MinWait";
    public const string MaxWaitValueName = "MaxWait";
    public const string UsageValueName = "Usage";
    public const string UsageMaxValueName = "UsageMaxDuration";
    public const string EnabledValueName = "Enabled";
    public const string MaxWaitEnabledValueName = "MaxWaitEnabled";

    public int MinWait;
    public int MaxWait;
    public bool Enabled;
    public int Usage;
    public int UsageMax;
    /// <summary>
    /// Reset in Init but neither read nor written by ReadSettings or WriteSettings.
    /// </summary>
    public int UsageCurrentDuration;
    public bool MaxWaitEnabled;

    public StartupItem(RegistryKey key, String name) {
      Init(key, name);
    }

    public StartupItem(RegistryKey key, String name, String command) {
      Init(key, name);
      Command = command;
    }

    private void Init(RegistryKey key, string name) {
      Key = key;
      Name = name;
      MinWait = DefaultMinWait;
      MaxWait = DefaultMaxWait;
      Usage = DefaultUsage;
      UsageMax = DefaultUsageMax;
      Enabled = true;
      MaxWaitEnabled = true;

      UsageCurrentDuration = 0;
    }

    /// <summary>
    /// Relative to Key; for example, Name "Foo" gives SettingsKeyName followed by a backslash and
    /// "Foo".
    /// </summary>
    private string ItemKey {
      get {
        return Program.SettingsKeyName + "\\" + Name;
      }
    }

    public void ReadSettings() {
      RegistryKey key = Key.OpenSubKey(ItemKey, RegistryKeyPermissionCheck.ReadSubTree);
      // When no settings subkey exists, every field keeps its current value.
      if (key == null) return;
      Program.ReadInt(key, MinWaitValueName, ref MinWait);
      Program.ReadInt(key, MaxWaitValueName, ref MaxWait);
      Program.ReadInt(key, UsageValueName, ref Usage);
      Program.ReadInt(key, UsageMaxValueName, ref UsageMax);
      Program.ReadBool(key, EnabledValueName, ref Enabled);
      Program.ReadBool(key, MaxWaitEnabledValueName, ref MaxWaitEnabled);
      key.Close();
    }

    public bool WriteSettings() {
      RegistryKey key;
      // CreateSubKey can throw when access is refused; the user is shown a message and false is
      // returned.
      try {
        key = Key.CreateSubKey(ItemKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
      } catch (Exception) {
        Program.ShowRegistryAccessMessage();
        return false;
      }
      if (key == null) return false;
      // Keeps the range ordered, and it also changes the field in memory; for example, MinWait 400
      // and MaxWait 300 store 400 for both.
      if (MinWait > MaxWait) MaxWait = MinWait;
      key.SetValue(MinWaitValueName, MinWait);
      key.SetValue(MaxWaitValueName, MaxWait);
      key.SetValue(UsageValueName, Usage);
      key.SetValue(UsageMaxValueName, UsageMax);
      Program.WriteBool(key, EnabledValueName, Enabled);
      Program.WriteBool(key, MaxWaitEnabledValueName, MaxWaitEnabled);
      key.Close();
      return true;
    }
  }
}
