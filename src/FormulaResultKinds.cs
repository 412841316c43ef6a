/// <summary>
/// The names callers give the kinds of a Result (Result.ResultType is a Views.ResultKind).
/// </summary>
public static class ResultType
{
    public const Views.ResultKind Success = Views.ResultKind.Value;

    public const Views.ResultKind Ok = Views.ResultKind.Value;

    public const Views.ResultKind Valid = Views.ResultKind.Value;

    public const Views.ResultKind Error = Views.ResultKind.Error;
}

public static class FormulaResultType
{
    public const Views.ResultKind Value = Views.ResultKind.Value;

    public const Views.ResultKind Error = Views.ResultKind.Error;
}

public static class FormulaObjectResultType
{
    public const Views.ResultKind Success = Views.ResultKind.Value;

    public const Views.ResultKind Error = Views.ResultKind.Error;
}
