/*
 * Helpers that rewrite LINQ expression trees by swapping parameters. ReplaceParameter substitutes
 * an arbitrary expression for one lambda parameter and drops that parameter from the list.
 * ReplaceParameterWithExpression splices in another lambda's body and adopts its parameters in
 * place of the removed one. And and Or merge two predicates by rebinding the right predicate's
 * parameter to the left's, so the combined lambda has a single parameter. Each helper works
 * through a private ExpressionVisitor subclass.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

public static class ExpressionExtensions
{
    public static Expression<OutputT> ReplaceParameter<InputT, OutputT>(Expression<InputT> expression, ParameterExpression parameter, Expression replacement)
    {
        ParameterSubstituter substituter = new ParameterSubstituter(parameter, replacement);
        // Example: substituting constant 1 for b in (a, b) => a + b yields a => a + 1, so OutputT
        // must be Func<int,int>; any other OutputT makes this cast throw InvalidCastException.
        return (Expression<OutputT>)substituter.Visit(expression);
    }

    public static Expression<OutputT> ReplaceParameterWithExpression<InputT, OutputT, TargetDelegateT>(Expression<InputT> expression, ParameterExpression parameter, Expression<TargetDelegateT> replacement)
    {
        ParameterReplacer<TargetDelegateT> replacer = new ParameterReplacer<TargetDelegateT>(parameter, replacement);
        // Example: replacing p in p => p + 1 with (a, b) => a * b yields (a, b) => a * b + 1, so
        // OutputT must be Func<int,int,int>.
        return (Expression<OutputT>)replacer.Visit(expression);
    }

    public static Expression<System.Func<T, bool>> And<T>(this Expression<System.Func<T, bool>> left, Expression<System.Func<T, bool>> right)
    {
        // The left parameter is kept and the right body is rewritten to use it; without this, the
        // right body would refer to a parameter the new lambda does not declare, and compiling it
        // would fail. AndAlso skips the right body when the left is false.
        ParameterExpression parameter = left.Parameters[0];
        ParameterRebinder rebinder = new ParameterRebinder(right.Parameters[0], parameter);
        return Expression.Lambda<System.Func<T, bool>>(Expression.AndAlso(left.Body, rebinder.Visit(right.Body)), parameter);
    }

    public static Expression<System.Func<T, bool>> Or<T>(this Expression<System.Func<T, bool>> left, Expression<System.Func<T, bool>> right)
    {
        ParameterExpression parameter = left.Parameters[0];
        ParameterRebinder rebinder = new ParameterRebinder(right.Parameters[0], parameter);
        // Same rebinding as And; OrElse skips the right body when the left is already true.
        return Expression.Lambda<System.Func<T, bool>>(Expression.OrElse(left.Body, rebinder.Visit(right.Body)), parameter);
    }

    private sealed class ParameterReplacer<T0> : ExpressionVisitor
    {
        private readonly ParameterExpression _parameter;
        private readonly Expression<T0> _replacement;

        public ParameterReplacer(ParameterExpression parameter, Expression<T0> replacement)
        {
            _parameter = parameter;
            _replacement = replacement;
        }

        protected override Expression VisitLambda<T>(Expression<T> node)
        {
            // The replacement's parameters are inserted at the replaced parameter's position, and
            // the others keep their order. Nested lambdas are rewritten the same way.
            IEnumerable<ParameterExpression> parameters = node.Parameters.SelectMany(p =>
                p == _parameter
                    ? (IEnumerable<ParameterExpression>)_replacement.Parameters
                    : SequenceExtensions.ToSingleEnumerable(p));
            return Expression.Lambda(Visit(node.Body), parameters);
        }

        protected override Expression VisitParameter(ParameterExpression node)
        {
            if (node == _parameter)
                return _replacement.Body;

            return base.VisitParameter(node);
        }
    }

    private sealed class ParameterSubstituter : ExpressionVisitor
    {
        private readonly ParameterExpression _parameter;
        private readonly Expression _replacement;

        public ParameterSubstituter(ParameterExpression parameter, Expression replacement)
        {
            _parameter = parameter;
            _replacement = replacement;
        }

        protected override Expression VisitLambda<T>(Expression<T> node)
        {
            // Dropping the substituted parameter leaves the rebuilt lambda with one parameter
            // fewer than the input.
            IEnumerable<ParameterExpression> parameters = node.Parameters.Where(p => p != _parameter);
            return Expression.Lambda(Visit(node.Body), parameters);
        }

        protected override Expression VisitParameter(ParameterExpression node)
        {
            if (node == _parameter)
                return _replacement;

            return base.VisitParameter(node);
        }
    }

    private sealed class ParameterRebinder : ExpressionVisitor
    {
        private readonly ParameterExpression _from;
        private readonly ParameterExpression _to;

        public ParameterRebinder(ParameterExpression from, ParameterExpression to)
        {
            _from = from;
            _to = to;
        }

        protected override Expression VisitParameter(ParameterExpression node)
        {
            // The comparison is by reference, so only this exact ParameterExpression instance is
            // rebound, not another parameter with the same name or type.
            if (_from != node)
                return base.VisitParameter(node);

            return _to;
        }
    }
}
