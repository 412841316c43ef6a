/*
 * Collects validation messages per property path for subclasses. ValidateObject fetches a shared
 * FluentValidation validator from a static cache keyed by validator type, runs it with or without
 * rule sets, and records each failure message under the caller's path in a per-instance Errors
 * list, read through the Errors property. The other protected methods add errors directly, so
 * messages from several calls accumulate and nothing in this class clears them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using FluentValidation;
using FluentValidation.Results;
using PortfolioManager.Util;

namespace PortfolioManager.Validation.Validator
{
    public abstract class ValidatorBase
    {
        #region Variables

        /// <summary>
        /// Shared by every subclass instance and thread, so one stored validator per validator type
        /// is reused concurrently.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, object> ValidatorTypeToIValidatorObjectDictionary;

        private readonly Errors errors;

        #endregion

        #region Constructors

        static ValidatorBase()
        {
            ValidatorTypeToIValidatorObjectDictionary = new ConcurrentDictionary<Type, object>();
        }

        protected ValidatorBase()
        {
            errors = new Errors();
        }

        #endregion

        #region Properties
        
        public IReadOnlyErrors Errors => errors;

        #endregion

        #region Methods

        /// <summary>
        /// Returns the validator's IsValid after recording failures; for example
        /// ValidateObject&lt;Order, OrderValidator&gt;("Order", order) runs the default rules. With
        /// no rule set names, params gives an empty array.
        /// </summary>
        protected bool ValidateObject<ObjectT, ValidatorT>( string propertyPath, ObjectT o, params string[] ruleSetStrings ) where ValidatorT : IValidator<ObjectT>, new()
        {
            IValidator<ObjectT> v = ValidatorFind<ObjectT, ValidatorT>();

            ValidationResult validationResult;

            // Determine if there are any ruleset strings passed into the method call.
            if( ruleSetStrings.Length > 0 )
            {
                // There are ruleset strings passed into the method call.  Apply
                // them to the validation.

                validationResult = v.Validate( o,
                                               x => x.IncludeRuleSets( ruleSetStrings ) );
            }
            else
            {
                // There are no ruleset strings passed into the method call.  Ignore
                // the ruleset strings completely.

                validationResult = v.Validate( o );
            }

            // Failures are recorded before returning, so a false result comes with messages added
            // under propertyPath.
            AddValidationResult( propertyPath, validationResult );

            return validationResult.IsValid;
        }

        private static IValidator<ObjectT> ValidatorFind<ObjectT, ValidatorT>() where ValidatorT : IValidator<ObjectT>, new()
        {
            // GetOrAdd may run the factory more than once under contention but stores one
            // instance; the cast holds because the stored value is a ValidatorT, which implements
            // IValidator<ObjectT>.
            return (IValidator<ObjectT>)ValidatorTypeToIValidatorObjectDictionary.GetOrAdd( typeof( ValidatorT ),
                                                                                             type => new ValidatorT() );
        }

        protected void AddValidationResult( string propertyPath, ValidationResult validationResult )
        {
            // Every failure is filed under the given propertyPath; the failure's own property name
            // is not used.
            foreach( ValidationFailure b in validationResult.Errors )
            {
                AddError( propertyPath,
                          b.ErrorMessage );
            }
        }

        protected void AddValidationResults( Dictionary<string, ValidationResult> validationResultKeyValuePairDictionary )
        {
            // Each dictionary key serves as the property path for its own result.
            foreach( KeyValuePair<string, ValidationResult> b in validationResultKeyValuePairDictionary )
            {
                AddValidationResult( b.Key,
                                     b.Value );
            }
        }

        protected void MergeErrors( IReadOnlyErrors errorNodeCollection )
        {
            errors.AddErrors( errorNodeCollection );
        }

        protected void AddError( string propertyPath,
                                 string description )
        {
            errors.AddError( propertyPath, description );
        }

        protected void AddException( string propertyPath,
                                     Exception ex )
        {
            errors.AddError( propertyPath, ex );
        }

        #endregion
    }
}
