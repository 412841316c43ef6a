// Stands in for the XPO Firebird connection provider: maps persistent classes onto Firebird tables and runs
// all reads and writes through FirebirdSql.Data.FirebirdClient, every value passed as a parameter.
//
// Mapping: each persistent, non-abstract class has one table named after the class (or its [Persistent] name)
// holding all of its columns, inherited ones included. The key column is OID; keys come from one sequence, so
// they are unique over all tables. References are BIGINT columns holding the referenced OID. GCRecord
// (deferred deletion) and OptimisticLockField are service columns. Names longer than Firebird's 31 characters
// are cut and given a hash suffix.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Exceptions;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;
using FirebirdSql.Data.FirebirdClient;

namespace DevExpress.Xpo
{
    internal sealed class FirebirdDataStore : IDataStore, IDisposable
    {
        private const string KeySequence = "XPO_OID_SEQ";
        private const int MaxVarcharSize = 1000;
        private readonly object sync = new object();
        private readonly string connectionString;
        private readonly Dictionary<XPClassInfo, HashSet<string>> knownTables = new Dictionary<XPClassInfo, HashSet<string>>();
        private readonly HashSet<string> knownLinkTables = new HashSet<string>(StringComparer.Ordinal);
        private bool sequenceReady;
        private readonly Random gcRandom = new Random();
        private FbConnection connection;

        public FirebirdDataStore(string connectionString, AutoCreateOption autoCreateOption)
        {
            this.connectionString = connectionString;
            AutoCreateOption = autoCreateOption;
        }

        public AutoCreateOption AutoCreateOption { get; }

        private bool CanCreateSchema => AutoCreateOption == AutoCreateOption.DatabaseAndSchema || AutoCreateOption == AutoCreateOption.SchemaOnly;

        private bool CanCreateDatabase => AutoCreateOption == AutoCreateOption.DatabaseAndSchema || AutoCreateOption == AutoCreateOption.DatabaseOnly;

        public void Dispose()
        {
            lock (sync)
            {
                if (connection != null)
                {
                    FbConnection.ClearPool(connection);
                    connection.Dispose();
                    connection = null;
                }
            }
        }

        // ---- names and columns ------------------------------------------------------------------------------

        /// <summary>A Firebird identifier: names over 31 characters keep 22 and get a hash of the full name.</summary>
        internal static string SqlName(string name)
        {
            if (name.Length <= 31)
            {
                return name;
            }
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash = (hash ^ c) * 16777619;
            }
            return name.Substring(0, 22) + "_" + hash.ToString("X8");
        }

        private static string Quote(string name) => "\"" + SqlName(name).Replace("\"", "\"\"") + "\"";

        private static string TableOf(XPClassInfo classInfo) => Quote(classInfo.TableName);

        /// <summary>The stored members of a class in column order; the key comes first.</summary>
        internal IReadOnlyList<XPMemberInfo> GetColumns(XPClassInfo classInfo)
        {
            var members = classInfo.PersistentProperties;
            return members.Where(m => m.IsKey).Concat(members.Where(m => !m.IsKey)).ToList();
        }

        private string ColumnType(XPMemberInfo member)
        {
            if (member.DbTypeName != null)
            {
                return member.DbTypeName;
            }
            if (member.ReferenceType != null)
            {
                return "BIGINT";
            }
            var type = member.Converter?.StorageType ?? member.MemberType;
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
            {
                return "INTEGER";
            }
            if (type == typeof(string))
            {
                return member.Size <= 0 || member.Size > MaxVarcharSize
                    ? "BLOB SUB_TYPE TEXT CHARACTER SET UTF8"
                    : $"VARCHAR({member.Size}) CHARACTER SET UTF8";
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                    return "SMALLINT";
                case TypeCode.UInt16:
                case TypeCode.Int32:
                    return "INTEGER";
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    return "BIGINT";
                case TypeCode.Single:
                    return "FLOAT";
                case TypeCode.Double:
                    return "DOUBLE PRECISION";
                case TypeCode.Decimal:
                    return "DECIMAL(18, 4)";
                case TypeCode.DateTime:
                    return "TIMESTAMP";
                case TypeCode.Char:
                    return "CHAR(1) CHARACTER SET UTF8";
            }
            if (type == typeof(TimeSpan))
            {
                return "BIGINT";
            }
            if (type == typeof(Guid))
            {
                return "CHAR(36)";
            }
            return "BLOB SUB_TYPE BINARY";
        }

        /// <summary>The value written to the column for a member value.</summary>
        internal object ToDb(XPMemberInfo member, object value)
        {
            if (member.ReferenceType != null)
            {
                value = value == null ? null : member.ReferenceType.KeyProperty.GetValue(value);
            }
            else if (member.Converter != null)
            {
                value = member.Converter.ConvertToStorageType(value);
            }
            switch (value)
            {
                case null:
                    return DBNull.Value;
                case bool b:
                    return (short)(b ? 1 : 0);
                case Enum e:
                    return Convert.ToInt32(e, CultureInfo.InvariantCulture);
                case TimeSpan t:
                    return t.Ticks;
                case Guid g:
                    return g.ToString();
                case char c:
                    return c.ToString();
                case byte or sbyte:
                    return Convert.ToInt16(value, CultureInfo.InvariantCulture);
                case ushort or uint:
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case ulong u:
                    return unchecked((long)u);
                default:
                    return value;
            }
        }

        /// <summary>The member value for a column value; for a reference, the referenced key.</summary>
        internal object FromDb(XPMemberInfo member, object raw)
        {
            if (raw is DBNull)
            {
                raw = null;
            }
            if (member.ReferenceType != null)
            {
                return raw == null ? null : Session.ConvertKey(member.ReferenceType, raw);
            }
            var target = member.Converter?.StorageType ?? member.MemberType;
            var value = FromDb(target, raw);
            return member.Converter != null ? member.Converter.ConvertFromStorageType(value) : value;
        }

        private static object FromDb(Type target, object raw)
        {
            var type = Nullable.GetUnderlyingType(target) ?? target;
            if (raw == null)
            {
                return target.IsValueType && Nullable.GetUnderlyingType(target) == null ? Activator.CreateInstance(target) : null;
            }
            if (type.IsInstanceOfType(raw))
            {
                return raw;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, Convert.ToInt64(raw, CultureInfo.InvariantCulture));
            }
            if (type == typeof(bool))
            {
                return raw is string s ? s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) : Convert.ToInt64(raw) != 0;
            }
            if (type == typeof(TimeSpan))
            {
                return new TimeSpan(Convert.ToInt64(raw, CultureInfo.InvariantCulture));
            }
            if (type == typeof(Guid))
            {
                return Guid.Parse(raw.ToString());
            }
            if (type == typeof(char))
            {
                var s = raw.ToString();
                return s.Length == 0 ? '\0' : s[0];
            }
            if (type == typeof(string) && raw is byte[] bytes)
            {
                return Encoding.UTF8.GetString(bytes);
            }
            return Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
        }

        // ---- connection ---------------------------------------------------------------------------------------

        private FbConnection Connection
        {
            get
            {
                if (connection != null)
                {
                    return connection;
                }
                var builder = new FbConnectionStringBuilder(connectionString);
                if (CanCreateDatabase && !string.IsNullOrEmpty(builder.Database) && !File.Exists(builder.Database))
                {
                    var directory = Path.GetDirectoryName(Path.GetFullPath(builder.Database));
                    if (!string.IsNullOrEmpty(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                    FbConnection.CreateDatabase(connectionString, 16384, true, false);
                }
                connection = new FbConnection(connectionString);
                connection.Open();
                return connection;
            }
        }

        private FbCommand Command(string sql, FbTransaction transaction, params object[] values)
        {
            Logger.LogManager.Log?.Invoke(sql);
            var command = new FbCommand(sql, Connection, transaction);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.Add(new FbParameter("@p" + i, values[i] ?? DBNull.Value));
            }
            return command;
        }

        private void ExecuteDdl(string sql)
        {
            using (var transaction = Connection.BeginTransaction())
            {
                using (var command = Command(sql, transaction))
                {
                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
        }

        private List<object[]> Query(string sql, params object[] values) => Query(true, sql, values);

        private List<object[]> Query(bool readOnly, string sql, params object[] values)
        {
            var rows = new List<object[]>();
            using (var transaction = readOnly
                       ? Connection.BeginTransaction(new FbTransactionOptions { TransactionBehavior = FbTransactionBehavior.Read | FbTransactionBehavior.ReadCommitted | FbTransactionBehavior.RecVersion })
                       : Connection.BeginTransaction())
            {
                using (var command = Command(sql, transaction, values))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
                transaction.Commit();
            }
            return rows;
        }

        // ---- schema -------------------------------------------------------------------------------------------

        /// <summary>
        /// The existing columns of the class's table (creating it or its missing columns when allowed, or
        /// when forced); null when the table is missing.
        /// </summary>
        private HashSet<string> EnsureTable(XPClassInfo classInfo, bool force)
        {
            if (knownTables.TryGetValue(classInfo, out var known))
            {
                return known;
            }
            bool create = force || CanCreateSchema;
            var table = SqlName(classInfo.TableName);
            var existing = new HashSet<string>(
                Query("SELECT TRIM(RDB$FIELD_NAME) FROM RDB$RELATION_FIELDS WHERE RDB$RELATION_NAME = @p0", table)
                    .Select(r => (string)r[0]), StringComparer.Ordinal);
            var columns = GetColumns(classInfo);
            if (existing.Count == 0)
            {
                if (!create)
                {
                    return null;
                }
                var key = columns[0];
                var definitions = columns.Select(c => Quote(c.MappingField) + " " + ColumnType(c) + (c == key ? " NOT NULL" : string.Empty));
                ExecuteDdl($"CREATE TABLE {Quote(classInfo.TableName)} ({string.Join(", ", definitions)}, "
                           + $"CONSTRAINT {Quote("PK_" + classInfo.TableName)} PRIMARY KEY ({Quote(key.MappingField)}))");
                existing.UnionWith(columns.Select(c => SqlName(c.MappingField)));
                CreateIndexes(classInfo);
            }
            else if (create)
            {
                foreach (var column in columns.Where(c => !existing.Contains(SqlName(c.MappingField))))
                {
                    ExecuteDdl($"ALTER TABLE {Quote(classInfo.TableName)} ADD {Quote(column.MappingField)} {ColumnType(column)}");
                    existing.Add(SqlName(column.MappingField));
                }
                CreateIndexes(classInfo);
            }
            knownTables[classInfo] = existing;
            return existing;
        }

        private void CreateIndexes(XPClassInfo classInfo)
        {
            var indexes = new List<(bool Unique, List<XPMemberInfo> Members)>();
            foreach (var member in GetColumns(classInfo))
            {
                if (member.GetAttributeInfo(typeof(IndexedAttribute)) is IndexedAttribute indexed)
                {
                    var members = new List<XPMemberInfo> { member };
                    members.AddRange(ResolveMembers(classInfo, indexed.AdditionalFields));
                    indexes.Add((indexed.Unique, members));
                }
            }
            foreach (IndicesAttribute attribute in Attribute.GetCustomAttributes(classInfo.ClassType, typeof(IndicesAttribute), true))
            {
                indexes.AddRange(attribute.Indices.Select(i => (false, ResolveMembers(classInfo, i).ToList())));
            }
            foreach (var index in indexes.Where(i => i.Members.Count > 0 && i.Members.All(m => !ColumnType(m).StartsWith("BLOB", StringComparison.Ordinal))))
            {
                var columnNames = index.Members.Select(m => m.MappingField).ToList();
                var name = SqlName("IX_" + classInfo.TableName + "_" + string.Join("_", columnNames));
                if (Query("SELECT 1 FROM RDB$INDICES WHERE RDB$INDEX_NAME = @p0", name).Count > 0)
                {
                    continue;
                }
                ExecuteDdl($"CREATE {(index.Unique ? "UNIQUE " : string.Empty)}INDEX {Quote(name)} ON {Quote(classInfo.TableName)} "
                           + $"({string.Join(", ", columnNames.Select(Quote))})");
            }
        }

        private static IEnumerable<XPMemberInfo> ResolveMembers(XPClassInfo classInfo, string names)
        {
            return (names ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(n => classInfo.FindMember(n.Trim()))
                .Where(m => m != null && m.IsPersistent);
        }

        private void EnsureSequence()
        {
            if (sequenceReady)
            {
                return;
            }
            sequenceReady = true;
            if (Query("SELECT 1 FROM RDB$GENERATORS WHERE RDB$GENERATOR_NAME = @p0", KeySequence).Count == 0)
            {
                ExecuteDdl($"CREATE SEQUENCE {Quote(KeySequence)}");
            }
        }

        internal void UpdateSchema(IEnumerable<XPClassInfo> classes, bool force)
        {
            lock (sync)
            {
                EnsureSequence();
                foreach (var classInfo in classes.ToList())
                {
                    knownTables.Remove(classInfo);
                    EnsureTable(classInfo, force);
                    foreach (var member in classInfo.CollectionProperties.Where(m => m.IsManyToMany))
                    {
                        EnsureLinkTable(member, force);
                    }
                }
            }
        }

        internal void CreateObjectTypeRecords(IEnumerable<XPClassInfo> classes)
        {
            lock (sync)
            {
                if (Query("SELECT 1 FROM RDB$RELATIONS WHERE RDB$RELATION_NAME = @p0", "XPObjectType").Count == 0)
                {
                    ExecuteDdl("CREATE TABLE \"XPObjectType\" (\"OID\" INTEGER NOT NULL PRIMARY KEY, "
                               + "\"TypeName\" VARCHAR(254) CHARACTER SET UTF8, \"AssemblyName\" VARCHAR(254) CHARACTER SET UTF8)");
                }
                var existing = new HashSet<string>(Query("SELECT \"TypeName\" FROM \"XPObjectType\"").Select(r => (string)r[0]));
                int next = Query("SELECT MAX(\"OID\") FROM \"XPObjectType\"").Select(r => r[0] is DBNull ? 0 : Convert.ToInt32(r[0])).First();
                using (var transaction = Connection.BeginTransaction())
                {
                    foreach (var classInfo in classes.Where(c => !existing.Contains(c.FullName)))
                    {
                        using (var command = Command("INSERT INTO \"XPObjectType\" (\"OID\", \"TypeName\", \"AssemblyName\") VALUES (@p0, @p1, @p2)",
                                                     transaction, ++next, classInfo.FullName, classInfo.ClassType.Assembly.GetName().Name))
                        {
                            command.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// The link table of a many-to-many association, named after the association; the column named after a
        /// list member holds the keys of that list's items, the other column the keys of the list's owners.
        /// </summary>
        private static (string Table, string OwnerColumn, string ElementColumn) LinkTable(XPMemberInfo member)
        {
            return (member.AssociationName.Replace('-', '_').Replace(' ', '_'), member.GetAssociatedMember().Name, member.Name);
        }

        private bool EnsureLinkTable(XPMemberInfo member, bool force)
        {
            var (table, ownerColumn, elementColumn) = LinkTable(LinkChange.Canonical(member));
            if (knownLinkTables.Contains(table))
            {
                return true;
            }
            if (Query("SELECT 1 FROM RDB$RELATIONS WHERE RDB$RELATION_NAME = @p0", SqlName(table)).Count == 0)
            {
                if (!force && !CanCreateSchema)
                {
                    return false;
                }
                ExecuteDdl($"CREATE TABLE {Quote(table)} ({Quote(elementColumn)} BIGINT NOT NULL, {Quote(ownerColumn)} BIGINT NOT NULL)");
                ExecuteDdl($"CREATE INDEX {Quote("IX_" + table + "_" + elementColumn)} ON {Quote(table)} ({Quote(elementColumn)})");
                ExecuteDdl($"CREATE INDEX {Quote("IX_" + table + "_" + ownerColumn)} ON {Quote(table)} ({Quote(ownerColumn)})");
            }
            knownLinkTables.Add(table);
            return true;
        }

        /// <summary>The keys of the objects linked to the owner through a many-to-many list.</summary>
        internal List<object> SelectLinkedKeys(XPMemberInfo member, object ownerKey)
        {
            lock (sync)
            {
                if (ownerKey == null || !EnsureLinkTable(member, false))
                {
                    return new List<object>();
                }
                var (table, ownerColumn, elementColumn) = LinkTable(member);
                return Query($"SELECT {Quote(elementColumn)} FROM {Quote(table)} WHERE {Quote(ownerColumn)} = @p0", ownerKey)
                    .Select(r => r[0]).ToList();
            }
        }

        // ---- reading ------------------------------------------------------------------------------------------

        /// <summary>
        /// The rows of the class's own table, columns in <see cref="GetColumns"/> order; optionally only those whose
        /// column of <paramref name="filter"/> equals the value. Rows marked deleted are left out unless asked for.
        /// </summary>
        internal List<object[]> SelectRows(XPClassInfo classInfo, XPMemberInfo filter, object filterValue, bool selectDeleted)
        {
            lock (sync)
            {
                var existing = EnsureTable(classInfo, false);
                if (existing == null)
                {
                    return new List<object[]>();
                }
                var columns = GetColumns(classInfo);
                var select = string.Join(", ", columns.Select(c => existing.Contains(SqlName(c.MappingField)) ? Quote(c.MappingField) : "NULL"));
                var where = new List<string>();
                var values = new List<object>();
                if (filter != null)
                {
                    if (filterValue == null)
                    {
                        return new List<object[]>();
                    }
                    where.Add(Quote(filter.MappingField) + " = @p0");
                    values.Add(filter.IsKey ? filterValue : ToDbKey(filter, filterValue));
                }
                if (!selectDeleted && existing.Contains(ServiceField.GCRecordName) && classInfo.FindMember(ServiceField.GCRecordName) != null)
                {
                    where.Add(Quote(ServiceField.GCRecordName) + " IS NULL");
                }
                var sql = $"SELECT {select} FROM {TableOf(classInfo)}" + (where.Count > 0 ? " WHERE " + string.Join(" AND ", where) : string.Empty)
                          + $" ORDER BY {Quote(columns[0].MappingField)}";
                return Query(sql, values.ToArray());
            }
        }

        private static object ToDbKey(XPMemberInfo reference, object key) => key;

        /// <summary>
        /// Removes, in one transaction, the rows that deferred deletion only marked (GCRecord set) from the tables
        /// of the given classes; tables not created yet are skipped.
        /// </summary>
        internal void PurgeDeleted(IEnumerable<XPClassInfo> classes)
        {
            lock (sync)
            {
                var marked = classes.Where(c => c.FindMember(ServiceField.GCRecordName) != null)
                    .Where(c => EnsureTable(c, false)?.Contains(ServiceField.GCRecordName) == true)
                    .Select(TableOf).Distinct().ToList();
                if (marked.Count == 0)
                {
                    return;
                }
                using (var transaction = Connection.BeginTransaction())
                {
                    try
                    {
                        foreach (var table in marked)
                        {
                            Run(transaction, $"DELETE FROM {table} WHERE {Quote(ServiceField.GCRecordName)} IS NOT NULL", new object[0], null);
                        }
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }

        // ---- writing ------------------------------------------------------------------------------------------

        /// <summary>
        /// Writes inserts, updates and deletes in one transaction. New objects get their keys first; updates and
        /// deletes check OptimisticLockField and throw <see cref="LockingException"/> when another session changed
        /// the row.
        /// </summary>
        internal void Commit(List<PersistentBase> toInsert, List<PersistentBase> toUpdate, List<PersistentBase> toDelete, List<LinkChange> links)
        {
            if (toInsert.Count == 0 && toUpdate.Count == 0 && toDelete.Count == 0 && links.Count == 0)
            {
                return;
            }
            lock (sync)
            {
                foreach (var classInfo in toInsert.Concat(toUpdate).Concat(toDelete).Select(o => o.ClassInfo).Distinct())
                {
                    if (EnsureTable(classInfo, false) == null)
                    {
                        throw new SchemaCorrectionNeededException(classInfo.TableName);
                    }
                }
                foreach (var link in links)
                {
                    if (!EnsureLinkTable(link.Member, false))
                    {
                        throw new SchemaCorrectionNeededException(LinkTable(link.Member).Table);
                    }
                }
                var assignedKeys = new List<PersistentBase>();
                foreach (var o in toInsert)
                {
                    var key = o.ClassInfo.KeyProperty;
                    if (key.IsAutoGenerate && IsUnsetKey(key.GetValue(o)))
                    {
                        o.LoadMember(key, Convert.ChangeType(NextKey(), Nullable.GetUnderlyingType(key.MemberType) ?? key.MemberType, CultureInfo.InvariantCulture));
                        assignedKeys.Add(o);
                    }
                }
                var gcRecords = new Dictionary<PersistentBase, int>();
                using (var transaction = Connection.BeginTransaction())
                {
                    try
                    {
                        foreach (var o in toInsert)
                        {
                            var columns = Writable(o.ClassInfo);
                            var values = columns.Select(c => c.Name == ServiceField.OptimisticLockFieldName ? 0 : ToDb(c, c.GetValue(o))).ToArray();
                            Run(transaction, $"INSERT INTO {TableOf(o.ClassInfo)} ({string.Join(", ", columns.Select(c => Quote(c.MappingField)))}) "
                                             + $"VALUES ({string.Join(", ", columns.Select((c, i) => "@p" + i))})", values, null);
                        }
                        foreach (var o in toUpdate)
                        {
                            var columns = Writable(o.ClassInfo).Where(c => !c.IsKey && !(c is ServiceField)).ToList();
                            var values = columns.Select(c => ToDb(c, c.GetValue(o))).ToList();
                            values.Add(o.LockValue + 1);
                            values.Add(ToDb(o.ClassInfo.KeyProperty, o.ClassInfo.KeyProperty.GetValue(o)));
                            values.Add(o.LockValue);
                            int n = columns.Count;
                            var sets = columns.Select((c, i) => Quote(c.MappingField) + " = @p" + i)
                                .Concat(new[] { Quote(ServiceField.OptimisticLockFieldName) + " = @p" + n });
                            Run(transaction, $"UPDATE {TableOf(o.ClassInfo)} SET {string.Join(", ", sets)} WHERE {KeyAndLock(o.ClassInfo, n + 1)}",
                                values.ToArray(), 1);
                        }
                        foreach (var o in toDelete)
                        {
                            var keyValue = ToDb(o.ClassInfo.KeyProperty, o.ClassInfo.KeyProperty.GetValue(o));
                            if (o.ClassInfo.FindMember(ServiceField.GCRecordName) != null)
                            {
                                int gc = gcRandom.Next(1, int.MaxValue);
                                gcRecords[o] = gc;
                                Run(transaction, $"UPDATE {TableOf(o.ClassInfo)} SET {Quote(ServiceField.GCRecordName)} = @p0, "
                                                 + $"{Quote(ServiceField.OptimisticLockFieldName)} = @p1 WHERE {KeyAndLock(o.ClassInfo, 2)}",
                                    new object[] { gc, o.LockValue + 1, keyValue, o.LockValue }, 1);
                            }
                            else
                            {
                                Run(transaction, $"DELETE FROM {TableOf(o.ClassInfo)} WHERE {KeyAndLock(o.ClassInfo, 0)}",
                                    new object[] { keyValue, o.LockValue }, 1);
                            }
                        }
                        foreach (var link in links)
                        {
                            var (table, ownerColumn, elementColumn) = LinkTable(link.Member);
                            var keys = new[] { KeyOf(link.Element), KeyOf(link.Owner) };
                            Run(transaction, link.Add
                                    ? $"INSERT INTO {Quote(table)} ({Quote(elementColumn)}, {Quote(ownerColumn)}) VALUES (@p0, @p1)"
                                    : $"DELETE FROM {Quote(table)} WHERE {Quote(elementColumn)} = @p0 AND {Quote(ownerColumn)} = @p1",
                                keys, null);
                        }
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
                foreach (var o in toInsert)
                {
                    o.LockValue = 0;
                }
                foreach (var o in toUpdate)
                {
                    o.LockValue++;
                }
                foreach (var pair in gcRecords)
                {
                    pair.Key.GCRecordValue = pair.Value;
                    pair.Key.LockValue++;
                }
            }
        }

        private object KeyOf(PersistentBase o) => ToDb(o.ClassInfo.KeyProperty, o.ClassInfo.KeyProperty.GetValue(o));

        private static bool IsUnsetKey(object key)
        {
            return key == null || (key is IConvertible && Convert.ToDecimal(key, CultureInfo.InvariantCulture) <= 0);
        }

        private List<XPMemberInfo> Writable(XPClassInfo classInfo)
        {
            var existing = knownTables[classInfo];
            return GetColumns(classInfo).Where(c => existing.Contains(SqlName(c.MappingField)) && c.Name != ServiceField.GCRecordName).ToList();
        }

        private string KeyAndLock(XPClassInfo classInfo, int firstParameter)
        {
            return $"{Quote(classInfo.KeyProperty.MappingField)} = @p{firstParameter} AND "
                   + $"COALESCE({Quote(ServiceField.OptimisticLockFieldName)}, 0) = @p{firstParameter + 1}";
        }

        private void Run(FbTransaction transaction, string sql, object[] values, int? expectedRows)
        {
            using (var command = Command(sql, transaction, values))
            {
                int rows = command.ExecuteNonQuery();
                if (expectedRows.HasValue && rows != expectedRows.Value)
                {
                    throw new LockingException();
                }
            }
        }

        private long NextKey()
        {
            EnsureSequence();
            return Convert.ToInt64(Query(false, $"SELECT NEXT VALUE FOR {Quote(KeySequence)} FROM RDB$DATABASE")[0][0], CultureInfo.InvariantCulture);
        }
    }
}
