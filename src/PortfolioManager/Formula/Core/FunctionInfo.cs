/*
 * Holds the fixed description of one formula function: its name, text description, return type,
 * named parameters and a factory that builds its evaluator from a business model state. All values
 * are set once in the constructor and are only exposed through getters.
 */
using System;
using System.Collections.Generic;
using PortfolioManager.BusinessModel;

namespace PortfolioManager.Formula.Core
{
    public class FunctionInfo
    {
        private readonly string _Name;

        private readonly string _Description;

        private readonly ReturnTypeDescriptor _FunctionReturnTypeInfo;

        private readonly IReadOnlyList<NamedTypeDescriptor> _FunctionParameterInfoList;

        private readonly Func<IBusinessModelState, Delegate> _CreateEvaluateDelegate;

        public FunctionInfo(string name, string description, Type returnType,
                IReadOnlyList<Type> parameterTypes, IReadOnlyList<string> parameterNames,
                Func<IBusinessModelState, Delegate> createEvaluateDelegate)
        {
            _Name = name;
            _Description = description;
            _FunctionReturnTypeInfo = new ReturnTypeDescriptor(returnType);
            _FunctionParameterInfoList = ConvertToInfoList(parameterTypes, parameterNames);
            _CreateEvaluateDelegate = createEvaluateDelegate;
        }

        private static ResultList<NamedTypeDescriptor> ConvertToInfoList(IReadOnlyList<Type> parameterTypes,
                IReadOnlyList<string> parameterNames)
        {
            var result = new ResultList<NamedTypeDescriptor>();
            // The loop runs over parameterNames and pairs each name with the type at the same
            // index. For example, names [a, b] with types [int, double] give (int, a) and (double,
            // b). Extra types are ignored, and having fewer types than names makes the indexing
            // fail.
            for (var i = 0; i < parameterNames.Count; ++i)
            {
                var functionParameterInfo = new NamedTypeDescriptor(parameterTypes[i], parameterNames[i]);
                result.Add(functionParameterInfo);
            }
            return result;
        }

        public string Name => _Name;

        public string Description => _Description;

        public ReturnTypeDescriptor ReturnDetail => _FunctionReturnTypeInfo;

        public IReadOnlyList<NamedTypeDescriptor> ParameterDetails => _FunctionParameterInfoList;

        /// <summary>
        /// The factory is stored but not called here; the Delegate it returns is untyped, so
        /// nothing in this class checks it against ReturnDetail or ParameterDetails.
        /// </summary>
        public Func<IBusinessModelState, Delegate> CreateEvaluateDelegate => _CreateEvaluateDelegate;
    }
}
