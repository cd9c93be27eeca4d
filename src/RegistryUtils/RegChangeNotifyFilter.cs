/*
 * Flag values are distinct powers of two, so they can be combined.
 */
using System;

namespace RegistryUtils {
  [Flags]
  public enum RegChangeNotifyFilter {
    Key = 1,
    Attribute = 2,
    Value = 4,
    Security = 8,
  }

}
