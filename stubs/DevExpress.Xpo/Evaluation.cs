// Stands in for the XPO side of criteria evaluation (XPClassInfo.GetEvaluatorContextDescriptor): members of
// persistent objects are read through the class metadata, and criteria filter objects in memory.
using System.Collections.Generic;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    /// <summary>Reads members of persistent objects through their <see cref="XPClassInfo"/>.</summary>
    internal sealed class XPEvaluatorContextDescriptor : EvaluatorContextDescriptor
    {
        private readonly XPClassInfo classInfo;

        public XPEvaluatorContextDescriptor(XPClassInfo classInfo)
        {
            this.classInfo = classInfo;
        }

        public override object GetPropertyValue(object source, string memberName)
        {
            if (source is PersistentBase persistent)
            {
                var member = (ReferenceEquals(persistent.ClassInfo, classInfo) ? classInfo : persistent.ClassInfo).FindMember(memberName);
                if (member != null)
                {
                    return member.GetValue(source);
                }
            }
            return base.GetPropertyValue(source, memberName);
        }
    }

    internal static class CriteriaEvaluation
    {
        /// <summary>True when the object meets the criteria; a null criteria admits every object.</summary>
        public static bool Fit(XPClassInfo classInfo, Session session, object theObject, CriteriaOperator criteria)
        {
            if (ReferenceEquals(criteria, null))
            {
                return true;
            }
            var customFunctions = new List<ICustomFunctionOperator>(session.Dictionary.CustomFunctionOperators);
            return new ExpressionEvaluator(classInfo.GetEvaluatorContextDescriptor(), criteria, session.CaseSensitive, customFunctions)
                .Fit(theObject);
        }
    }
}
