/// <summary>
/// Stands in for the migrations' SQL text builder. Its statement templates are hidden like the
/// program's other texts, and nothing here decodes or replaces them: each builder returns a marker
/// made of its own name and the parts it was given, so every statement stays hidden and distinct.
/// The database refuses such a statement, so the migration that runs it fails and stays unrecorded.
/// </summary>
internal static class TextResources
{
    public static string AddColumnSql(string part0, string part1, string part2)
    {
        return Hidden(nameof(AddColumnSql), new[] { part0, part1, part2 });
    }

    public static string AlterScript(string part0, string part1)
    {
        return Hidden(nameof(AlterScript), new[] { part0, part1 });
    }

    public static string BuildColumnSql(string part0, string part1)
    {
        return Hidden(nameof(BuildColumnSql), new[] { part0, part1 });
    }

    public static string BuildColumnStatement(string part0, string part1, string part2)
    {
        return Hidden(nameof(BuildColumnStatement), new[] { part0, part1, part2 });
    }

    public static string BuildIndexSql(string part0, string part1, string[] parts)
    {
        return Hidden(nameof(BuildIndexSql), Join(new[] { part0, part1 }, parts));
    }

    public static string BuildParameterDefinition(string part0, string part1, string[] parts)
    {
        return Hidden(nameof(BuildParameterDefinition), Join(new[] { part0, part1 }, parts));
    }

    public static string BuildSql(string part0)
    {
        return Hidden(nameof(BuildSql), new[] { part0 });
    }

    public static string BuildStatement(string part0, string part1, string part2)
    {
        return Hidden(nameof(BuildStatement), new[] { part0, part1, part2 });
    }

    public static string BuildTableSql(string part0, string part1)
    {
        return Hidden(nameof(BuildTableSql), new[] { part0, part1 });
    }

    public static string BuildValueSql(string part0, string part1, string part2)
    {
        return Hidden(nameof(BuildValueSql), new[] { part0, part1, part2 });
    }

    public static string Compose(string part0, string part1, string part2)
    {
        return Hidden(nameof(Compose), new[] { part0, part1, part2 });
    }

    public static string Concat(string part0, string part1)
    {
        return Hidden(nameof(Concat), new[] { part0, part1 });
    }

    public static string Concat(string part0, string part1, string part2)
    {
        return Hidden(nameof(Concat), new[] { part0, part1, part2 });
    }

    public static string Concat(string part0, string part1, string part2, string part3, string part4)
    {
        return Hidden(nameof(Concat), new[] { part0, part1, part2, part3, part4 });
    }

    public static string ConstraintScript(string part0, string part1)
    {
        return Hidden(nameof(ConstraintScript), new[] { part0, part1 });
    }

    public static string CreateIndexSql(string part0, string part1, string[] parts)
    {
        return Hidden(nameof(CreateIndexSql), Join(new[] { part0, part1 }, parts));
    }

    public static string CreateSequenceSql(string part0)
    {
        return Hidden(nameof(CreateSequenceSql), new[] { part0 });
    }

    public static string CreateTableSql(string part0, string part1, string part2)
    {
        return Hidden(nameof(CreateTableSql), new[] { part0, part1, part2 });
    }

    public static string eup(string part0)
    {
        return Hidden(nameof(eup), new[] { part0 });
    }

    public static string euq(string part0)
    {
        return Hidden(nameof(euq), new[] { part0 });
    }

    public static string eur(string part0)
    {
        return Hidden(nameof(eur), new[] { part0 });
    }

    public static string eut(string part0, string part1, string part2)
    {
        return Hidden(nameof(eut), new[] { part0, part1, part2 });
    }

    public static string euu(string part0, string part1, string part2)
    {
        return Hidden(nameof(euu), new[] { part0, part1, part2 });
    }

    public static string euv(string part0, string part1, string part2, string part3, string part4)
    {
        return Hidden(nameof(euv), new[] { part0, part1, part2, part3, part4 });
    }

    public static string euw(string part0, string part1, string[] parts)
    {
        return Hidden(nameof(euw), Join(new[] { part0, part1 }, parts));
    }

    public static string eux(string part0, string part1, string[] parts)
    {
        return Hidden(nameof(eux), Join(new[] { part0, part1 }, parts));
    }

    public static string euy(string part0)
    {
        return Hidden(nameof(euy), new[] { part0 });
    }

    public static string Expand(string part0)
    {
        return Hidden(nameof(Expand), new[] { part0 });
    }

    public static string Format(string part0, string part1)
    {
        return Hidden(nameof(Format), new[] { part0, part1 });
    }

    public static string Format(string part0, string part1, string part2)
    {
        return Hidden(nameof(Format), new[] { part0, part1, part2 });
    }

    public static string Format(string part0, string part1, string[] parts)
    {
        return Hidden(nameof(Format), Join(new[] { part0, part1 }, parts));
    }

    public static string FormatColumnsCommand(string part0, string part1, string[] parts)
    {
        return Hidden(nameof(FormatColumnsCommand), Join(new[] { part0, part1 }, parts));
    }

    public static string FormatCommand(string part0)
    {
        return Hidden(nameof(FormatCommand), new[] { part0 });
    }

    public static string FormatScript(string part0, string part1, string part2)
    {
        return Hidden(nameof(FormatScript), new[] { part0, part1, part2 });
    }

    public static string FormatUpdateScript(string part0, string part1, string part2)
    {
        return Hidden(nameof(FormatUpdateScript), new[] { part0, part1, part2 });
    }

    public static string GeneratorScript(string part0)
    {
        return Hidden(nameof(GeneratorScript), new[] { part0 });
    }

    public static string GetAddColumnSql(string part0, string part1)
    {
        return Hidden(nameof(GetAddColumnSql), new[] { part0, part1 });
    }

    public static string GetAddForeignKeySql(string part0, string part1, string part2, string part3, string part4)
    {
        return Hidden(nameof(GetAddForeignKeySql), new[] { part0, part1, part2, part3, part4 });
    }

    public static string GetColumnScript(string part0, string part1)
    {
        return Hidden(nameof(GetColumnScript), new[] { part0, part1 });
    }

    public static string GetCopyColumnSql(string part0, string part1, string part2)
    {
        return Hidden(nameof(GetCopyColumnSql), new[] { part0, part1, part2 });
    }

    public static string GetCopyScript(string part0, string part1, string part2, string part3, string part4)
    {
        return Hidden(nameof(GetCopyScript), new[] { part0, part1, part2, part3, part4 });
    }

    public static string GetCreateIndexSql(string part0, string part1, string[] parts)
    {
        return Hidden(nameof(GetCreateIndexSql), Join(new[] { part0, part1 }, parts));
    }

    public static string GetDropConstraintSql(string part0, string part1)
    {
        return Hidden(nameof(GetDropConstraintSql), new[] { part0, part1 });
    }

    public static string GetDropTableSql(string part0)
    {
        return Hidden(nameof(GetDropTableSql), new[] { part0 });
    }

    public static string GetIndexScript(string part0, string part1)
    {
        return Hidden(nameof(GetIndexScript), new[] { part0, part1 });
    }

    public static string GetInsertScript(string part0, string part1, string[] parts)
    {
        return Hidden(nameof(GetInsertScript), Join(new[] { part0, part1 }, parts));
    }

    public static string GetScript(string part0)
    {
        return Hidden(nameof(GetScript), new[] { part0 });
    }

    public static string GetScript(string part0, string part1, string part2)
    {
        return Hidden(nameof(GetScript), new[] { part0, part1, part2 });
    }

    public static string GetTableCleanupSql(string part0)
    {
        return Hidden(nameof(GetTableCleanupSql), new[] { part0 });
    }

    public static string GetTableScript(string part0)
    {
        return Hidden(nameof(GetTableScript), new[] { part0 });
    }

    public static string GetText(string part0)
    {
        return Hidden(nameof(GetText), new[] { part0 });
    }

    public static string GetText(string part0, string part1)
    {
        return Hidden(nameof(GetText), new[] { part0, part1 });
    }

    public static string IndexScript(string part0, string part1, string part2)
    {
        return Hidden(nameof(IndexScript), new[] { part0, part1, part2 });
    }

    public static string ReferenceScript(string part0, string part1, string part2)
    {
        return Hidden(nameof(ReferenceScript), new[] { part0, part1, part2 });
    }

    public static string Resolve(string part0)
    {
        return Hidden(nameof(Resolve), new[] { part0 });
    }

    public static string StatementScript(string part0)
    {
        return Hidden(nameof(StatementScript), new[] { part0 });
    }

    public static string Substitute(string part0, string part1, string[] parts)
    {
        return Hidden(nameof(Substitute), Join(new[] { part0, part1 }, parts));
    }

    public static string TableScript(string part0)
    {
        return Hidden(nameof(TableScript), new[] { part0 });
    }

    private static string[] Join(string[] first, string[] rest)
    {
        string[] all = new string[first.Length + (rest == null ? 0 : rest.Length)];
        first.CopyTo(all, 0);
        rest?.CopyTo(all, first.Length);
        return all;
    }

    private static string Hidden(string builder, string[] parts)
    {
        return builder + "(" + string.Join(", ", parts) + ")";
    }
}

// The namespace of the program's Firebird SQL helpers; a migration still names it.
namespace PortfolioManager.Database.FirebirdSql
{
}
