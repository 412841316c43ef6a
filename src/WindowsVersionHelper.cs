/*
 * Builds a readable operating-system description from Environment.OSVersion by choosing a format
 * template from the major and minor version numbers. Each template is filled with the service
 * pack, a bitness label and the full version.
 */
using System;

/// <summary>Describes the running operating system.</summary>
public static class WindowsVersionHelper
{
 /// <summary>Gets a readable name of the windows version.</summary>
 /// <returns>The windows version name.</returns>
 public static string GetWindowsVersionName()
 {
  string bitness;
  var version = Environment.OSVersion.Version;

  try
  {
   bitness = Environment.Is64BitOperatingSystem ? ResourceStrings.Lookup(-467416134) : ResourceStrings.Lookup(-467416250);
  }
  catch (Exception)
  {
   // If reading the 64-bit flag throws, a separate label is used so the method still returns a
   // name.
   bitness = ResourceStrings.Lookup(-467658938);
  }

  var servicePack = Environment.OSVersion.ServicePack;

  // Major versions 5, 6 and 10 pick a template by minor version. Any pair without a case, such as
  // 6.3 or 10.1, breaks out to the fallback.
  switch (version.Major)
  {
   case 5:
    switch (version.Minor)
    {
     case 0:
      return string.Format(ResourceStrings.Lookup(-467658911), servicePack, bitness, version);
     case 1:
      return string.Format(ResourceStrings.Lookup(-467658984), servicePack, bitness, version);
     case 2:
      return string.Format(ResourceStrings.Lookup(-467658947), servicePack, bitness, version);
    }
    break;
   case 6:
    switch (version.Minor)
    {
     case 0:
      return string.Format(ResourceStrings.Lookup(-467659647), servicePack, bitness, version);
     case 1:
      return string.Format(ResourceStrings.Lookup(-467659587), servicePack, bitness, version);
     case 2:
      return string.Format(ResourceStrings.Lookup(-467659691), servicePack, bitness, version);
    }
    break;
   case 10:
    if (version.Minor == 0)
     return string.Format(ResourceStrings.Lookup(-467659763), servicePack, bitness, version);
    break;
  }

  // The fallback template gets only the bitness and the version, with no service pack.
  return string.Format(ResourceStrings.Lookup(-467659320), bitness, version);
 }
}
