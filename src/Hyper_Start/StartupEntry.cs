using System;
using System.Windows.Forms;
using System.Media;
using Microsoft.Win32;

namespace Hyper_Start {
  // Startup entry found in the registry
  // There is a separation between the registry entry class (StartupEntry)
  // and the class containing the information about the entry needed for optimization (StartupItem).
  public class StartupEntry {
    /// <summary>
    /// Value name under the run key; also used as the name of this entry's settings subkey.
    /// </summary>
    public string Name;     // Registry value name
    public string Command;  // Registry value data
    public RegistryKey Key; // Registry key where the item has been found

    public StartupEntry() {
    }

    public StartupEntry(RegistryKey key, string name, string command) {
      Name = name;
      Command = command;
      Key = key;
    }

    // Write a startup entry into the registry
    public void Write(RegistryKey key) {
      key.SetValue(Name, Command);

      // Entries matching one of the run-immediately keywords get settings
      // without any wait.
      for (int i = 0; i < Program.RunImmediatelyKeywords.Length; i++) {
        // Name and command are lowercased before the search, so a keyword only matches if it is
        // stored in lowercase. Only the first matching keyword is acted on.
        if (Name.ToLower().IndexOf(Program.RunImmediatelyKeywords[i]) != -1 ||
          Command.ToLower().IndexOf(Program.RunImmediatelyKeywords[i]) != -1) {
          // Settings go under this entry's own Key, not the key passed in.
          StartupItem item = new StartupItem(Key, Name, Command);
          item.MinWait = 0;
          item.MaxWait = 0;
          item.MaxWaitEnabled = true;
          item.WriteSettings();
          return;
        }
      }
    }

    public void Write() {
      RegistryKey key = Key.CreateSubKey(Program.RunKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree);
      if (key == null) return;
      Write(key);
      key.Close();
    }

    public bool ParseCommand(ref string folderName, ref string fileName, ref string options) {
      if (!ParseCommand(ref fileName, ref options)) {
        return false;
      }

      // Splits at the last backslash: "C:\Tools\app.exe" gives folder "C:\Tools" and file
      // "app.exe". With no backslash the folder is empty and the file name is kept.
      int lastBackslash = fileName.LastIndexOf('\\');
      if (lastBackslash == -1) {
        folderName = "";
      } else {
        folderName = fileName.Substring(0, lastBackslash);
        fileName = fileName.Substring(lastBackslash + 1, fileName.Length - lastBackslash - 1);
      }

      return true;
    }

    /// <summary>
    /// Returns false on a null or empty command and leaves both outputs untouched. A quoted path
    /// runs to the closing quote, or to the end if there is none. An unquoted command is cut at its
    /// first space.
    /// </summary>
    public bool ParseCommand(ref string fileName, ref string options) {
      if (Command == null || Command.Length == 0) {
        return false;
      }
      if (Command[0] == '"') {
          int closingQuote = Command.IndexOf('"', 1);
          if (closingQuote == -1) {
            fileName = Command.Substring(1, Command.Length - 1);
            options = null;
          } else {
            fileName = Command.Substring(1, closingQuote - 1);
            if (Command.Length > closingQuote + 1) {
              // Skips the quote and one separator: "\"C:\a b\x.exe\" -min" gives options "-min".
              options = Command.Substring(closingQuote + 2, Command.Length - (closingQuote + 2));
            } else {
              options = null;
            }
          }
        } else {
          int firstSpace = Command.IndexOf(' ');
          if (firstSpace == -1) {
            fileName = Command;
            options = null;
          } else {
            fileName = Command.Substring(0, firstSpace);
            options = Command.Substring(firstSpace + 1, Command.Length - (firstSpace + 1));
          }
        }

      return true;
    }
  }
}
