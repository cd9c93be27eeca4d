/*
 * Stores a Run entry for NAME under the current user's hive and reads its value back from the Run
 * key itself. It then splits the command into folder, file and options. With four arguments it
 * also stores new wait limits through one StartupItem. Finally it prints settings loaded by a
 * fresh StartupItem, so the output shows what actually reached the registry.
 */
using System;
using Microsoft.Win32;
using Hyper_Start;

// Writes a startup entry under HKCU, parses its command and shows its settings
// Usage: Example.exe NAME COMMAND [MINWAIT MAXWAIT]
class Example {
  static int Main(string[] args) {
    // Any count other than two or four arguments ends with exit code 1.
    if (args.Length != 2 && args.Length != 4) {
      Console.Error.WriteLine("Usage: Example.exe NAME COMMAND [MINWAIT MAXWAIT]");
      return 1;
    }
    string name = args[0], command = args[1];
    StartupEntry entry = new StartupEntry(Registry.CurrentUser, name, command);
    entry.Write();
    using (RegistryKey run = Registry.CurrentUser.OpenSubKey(Program.RunKeyName)) {
      Console.WriteLine("Run: " + run.GetValue(name));
    }

    string folder = null, file = null, options = null;
    if (entry.ParseCommand(ref folder, ref file, ref options)) {
      Console.WriteLine("Folder: " + folder);
      Console.WriteLine("File: " + file);
      Console.WriteLine("Options: " + options);
    } else {
      Console.WriteLine("Command: cannot be parsed");
    }

    if (args.Length == 4) {
      // Loading the stored settings first means WriteSettings stores those loaded values for every
      // field not set here.
      StartupItem changed = new StartupItem(Registry.CurrentUser, name, command);
      changed.ReadSettings();
      // int.Parse throws on non-numeric text. A MAXWAIT below MINWAIT is raised: 90 and 60 read
      // back as 90 and 90.
      changed.MinWait = int.Parse(args[2]);
      changed.MaxWait = int.Parse(args[3]);
      // A false result from WriteSettings ends the run with exit code 1 before anything is
      // printed.
      if (!changed.WriteSettings()) return 1;
    }

    StartupItem item = new StartupItem(Registry.CurrentUser, name);
    item.ReadSettings();
    Console.WriteLine("MinWait: " + item.MinWait);
    Console.WriteLine("MaxWait: " + item.MaxWait);
    Console.WriteLine("MaxWaitEnabled: " + item.MaxWaitEnabled);
    Console.WriteLine("Enabled: " + item.Enabled);
    Console.WriteLine("Usage: " + item.Usage);
    Console.WriteLine("UsageMax: " + item.UsageMax);
    return 0;
  }
}
