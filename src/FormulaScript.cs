using System;
using System.Collections.Generic;

/// <summary>
/// One formula's source text and the variables it is evaluated with: the runtime's built-ins, enum
/// types, the registered functions, domain objects and parameter values. The text is parsed once,
/// on the first evaluation; each evaluation runs on a fresh level of names, so what a run declares
/// or assigns is gone at the next run.
/// </summary>
public sealed class FormulaScript
{
    private readonly FormulaEnvironment variables = new FormulaEnvironment(null);

    private readonly string source;

    private FormulaProgram program;

    public FormulaScript(string source)
    {
        this.source = source ?? string.Empty;
        var context = new Context();
        FormulaBuiltins.Declare(variables, context);
        // The runtime's built-in objects (Object, Number, String, Date, JSON, the errors, ...).
        foreach (var global in context.GetGlobal().EnumerateEntries())
        {
            variables.Declare(global.Key, global.Value.Value);
        }
    }

    public string Source => source;

    /// <summary>
    /// A value given again under the same name replaces the earlier one.
    /// </summary>
    public void AddVariable(string name, object value)
    {
        variables.Declare(name, FormulaValue.FromObject(value));
    }

    public void RemoveVariable(string name)
    {
        variables.Remove(name);
    }

    public Result<FormulaValue> Evaluate()
    {
        return Evaluate(null);
    }

    /// <summary>
    /// Evaluates with the registered variables plus the given values, which hide a variable of the
    /// same name for this run only. A syntax error, an unknown name or function and an exception
    /// thrown by a called function come back as the error of the result.
    /// </summary>
    public Result<FormulaValue> Evaluate(IReadOnlyDictionary<string, object> values)
    {
        try
        {
            if (program == null)
            {
                program = Parse(source);
            }
            var environment = new FormulaEnvironment(variables);
            if (values != null)
            {
                foreach (var value in values)
                {
                    environment.Declare(value.Key, FormulaValue.FromObject(value.Value));
                }
            }
            return new Result<FormulaValue>(program.Run(new FormulaEnvironment(environment)));
        }
        catch (ParseException exception)
        {
            return new ErrorResult(exception);
        }
        catch (FormulaRuntimeException exception)
        {
            return new ErrorResult(exception);
        }
        catch (ErrorDetailException exception)
        {
            return new ErrorResult(exception);
        }
    }

    internal static FormulaProgram Parse(string source)
    {
        return FormulaParser.Parse(source);
    }
}
