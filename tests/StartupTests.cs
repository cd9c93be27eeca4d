/*
 * Checks how StartupEntry splits a Run command into folder, file and options. It also checks that
 * Write adds settings only for entries whose name or command holds a run-immediately keyword, and
 * how StartupItem defaults, reads and writes its settings. Every entry is built on a private root
 * key, so RunKeyName and SettingsKeyName resolve beneath that key and not at the real HKCU paths.
 */
using System;
using Microsoft.Win32;
using Xunit;

namespace Hyper_Start.Tests {
  // Each test works in its own key under HKCU, deleted afterwards
  public class StartupTests : IDisposable {
    /// <summary>
    /// xUnit creates a new instance for every test, so each test gets a fresh GUID and keys never
    /// collide between tests or runs.
    /// </summary>
    readonly string path = "Software\\Hyper_Start.Tests\\" + Guid.NewGuid();
    readonly RegistryKey root;

    public StartupTests() {
      root = Registry.CurrentUser.CreateSubKey(path);
    }

    public void Dispose() {
      root.Close();
      Registry.CurrentUser.DeleteSubKeyTree(path);
    }

    /// <summary>
    /// A quoted path keeps its spaces and ends at the closing quote, or at the string's end if the
    /// quote is never closed. An unquoted path ends at the first space, and options are null when
    /// nothing follows.
    /// </summary>
    [Theory]
    [InlineData("\"C:\\a b\\x.exe\" -min", "C:\\a b\\x.exe", "-min")]
    [InlineData("\"C:\\a b\\x.exe\"", "C:\\a b\\x.exe", null)]
    [InlineData("\"C:\\a b\\x.exe", "C:\\a b\\x.exe", null)]
    [InlineData("C:\\x.exe /s", "C:\\x.exe", "/s")]
    [InlineData("x.exe", "x.exe", null)]
    public void ParseCommandSplitsFileAndOptions(string command, string file, string options) {
      string f = "", o = "";
      Assert.True(new StartupEntry(root, "A", command).ParseCommand(ref f, ref o));
      Assert.Equal(file, f);
      Assert.Equal(options, o);
    }

    [Fact]
    public void ParseCommandSplitsFolder() {
      string folder = "?", file = "?", options = "?";
      Assert.True(new StartupEntry(root, "A", "\"C:\\a b\\x.exe\" -min").ParseCommand(ref folder, ref file, ref options));
      Assert.Equal(new[] { "C:\\a b", "x.exe", "-min" }, new[] { folder, file, options });
      Assert.True(new StartupEntry(root, "A", "x.exe").ParseCommand(ref folder, ref file, ref options));
      // With no folder in the path, folder becomes an empty string and options null, so earlier
      // values are overwritten.
      Assert.Equal(new[] { "", "x.exe", null }, new[] { folder, file, options });
    }

    [Fact]
    public void ParseCommandRejectsEmptyCommand() {
      string folder = "?", file = "?", options = "?";
      Assert.False(new StartupEntry(root, "A", "").ParseCommand(ref folder, ref file, ref options));
      Assert.False(new StartupEntry(root, "A", null).ParseCommand(ref file, ref options));
      // Both the empty and the null command return false and leave every ref argument at "?".
      Assert.Equal(new[] { "?", "?", "?" }, new[] { folder, file, options });
    }

    StartupItem Read(string name) {
      StartupItem item = new StartupItem(root, name);
      item.ReadSettings();
      return item;
    }

    /// <summary>
    /// "My Antivirus" matches through its name despite the capitals, and "Shield" matches through
    /// its command. Both get waits of 0 with MaxWaitEnabled true.
    /// </summary>
    [Theory]
    [InlineData("My Antivirus", "app.exe")]
    [InlineData("Shield", "C:\\fw\\firewall.exe -q")]
    public void WriteGivesKeywordEntriesNoWait(string name, string command) {
      new StartupEntry(root, name, command).Write();
      using (RegistryKey run = root.OpenSubKey(Program.RunKeyName)) Assert.Equal(command, run.GetValue(name));
      StartupItem item = Read(name);
      Assert.Equal(new[] { 0, 0 }, new[] { item.MinWait, item.MaxWait });
      Assert.True(item.MaxWaitEnabled);
    }

    [Fact]
    public void WriteLeavesOtherEntriesWithoutSettings() {
      new StartupEntry(root, "Tool", "tool.exe").Write();
      using (RegistryKey run = root.OpenSubKey(Program.RunKeyName)) Assert.Equal("tool.exe", run.GetValue("Tool"));
      // An entry without a keyword is written to Run only; no settings key is created at all.
      Assert.Null(root.OpenSubKey(Program.SettingsKeyName));
    }

    [Fact]
    public void ReadSettingsKeepsDefaultsForMissingOrWrongValues() {
      StartupItem item = Read("Tool");
      Assert.Equal(StartupItem.DefaultMinWait, item.MinWait);
      using (RegistryKey key = root.CreateSubKey(Program.SettingsKeyName + "\\Tool")) {
        // A string value is not an int, so MinWait keeps its default, while the DWORD 120 is read.
        key.SetValue(StartupItem.MinWaitValueName, "soon");
        key.SetValue(StartupItem.MaxWaitValueName, 120);
      }
      item = Read("Tool");
      Assert.Equal(new[] { StartupItem.DefaultMinWait, 120, StartupItem.DefaultUsage, StartupItem.DefaultUsageMax },
        new[] { item.MinWait, item.MaxWait, item.Usage, item.UsageMax });
      // Missing bool values leave both flags true.
      Assert.True(item.Enabled && item.MaxWaitEnabled);
    }

    [Fact]
    public void WriteSettingsRoundTripsAndRaisesMaxWait() {
      StartupItem item = new StartupItem(root, "Tool", "tool.exe");
      item.MinWait = 90;
      // MaxWait below MinWait is stored as MinWait, so 90 and 60 read back as 90 and 90.
      item.MaxWait = 60;
      item.Usage = 5;
      item.UsageMax = 7;
      item.Enabled = false;
      item.MaxWaitEnabled = false;
      Assert.True(item.WriteSettings());
      item = Read("Tool");
      Assert.Equal(new[] { 90, 90, 5, 7 }, new[] { item.MinWait, item.MaxWait, item.Usage, item.UsageMax });
      // False flags round-trip as stored DWORD 0 values.
      Assert.False(item.Enabled || item.MaxWaitEnabled);
    }
  }
}
