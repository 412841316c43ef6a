using System;

/// <summary>A field expression that carries a kind.</summary>
internal class KindLookup : FieldExpression
{
 /// <summary>The kind.</summary>
 public FieldKind Kind;

 /// <summary>The parent expression.</summary>
 public FieldExpression parent;

 /// <summary>True if enabled.</summary>
 public bool IsEnabled;

 /// <summary>Parses a kind from its name.</summary>
 /// <param name="name">The name.</param>
 /// <returns>The kind.</returns>
 public static FieldKind ParseKind(string name)
 {
  // Matching is exact and case-sensitive, checked in order; the first equal name wins.
  if (name == ResourceStrings.Lookup(-467447032))
   return FieldKind.Field;
  if (name == ResourceStrings.Lookup(-467442407))
   return FieldKind.Property;
  if (name == ResourceStrings.Lookup(-467446769))
   return FieldKind.Method;
  if (name == ResourceStrings.Lookup(-467446777))
   return FieldKind.Parameter;
  if (name == ResourceStrings.Lookup(-467446753))
   return FieldKind.Constant;
  if (name == ResourceStrings.Lookup(-467446744))
   return FieldKind.Variable;
  if (name == ResourceStrings.Lookup(-467446745))
   return FieldKind.Function;
  if (name == ResourceStrings.Lookup(-467446663))
   return FieldKind.Index;
  if (name == ResourceStrings.Lookup(-467446666))
   return FieldKind.Member;

  // Any name not matched, including null, raises an exception whose message ends with that name.
  throw new ArgumentOutOfRangeException(ResourceStrings.Lookup(-467446736) + name);
 }
}
