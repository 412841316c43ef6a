/*
 * Holds errors grouped by string category in an observable multi-value dictionary that callers can
 * add to, clear or merge. The constructor wires property links so that changes in the dictionary
 * are tied to notifications for HasErrors and ErrorMessage. ErrorMessage is formatted from the
 * current groups on each read. Merge combines the dictionaries of several error sets into a new
 * instance.
 */
using PortfolioManager.Collection;
using PortfolioManager.Util.Binding;
using PortfolioManager.Util.PropertyChangedLinker;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PortfolioManager.Util
{
    public class Errors : SimpleBindableObject, IReadOnlyErrors
    {
        private readonly ObservableMultiValueDictionary<string, ErrorResult> m_Errors;
        //--------------------------------------------------------------

        public Errors()
            : this(new ObservableMultiValueDictionary<string, ErrorResult>())
        {
        }

        /// <summary>
        /// Every constructor path ends here, so each instance, including those built by Merge, gets
        /// its property links wired.
        /// </summary>
        private Errors(ObservableMultiValueDictionary<string, ErrorResult> errors)
        {
            m_Errors = errors;
            // Must follow the field assignment, because the links read ErrorsByCategory, which
            // returns m_Errors and would still be null before it.
            InitPropertyLinks();
        }

        //--------------------------------------------------------------

        public bool HasErrors => ErrorsByCategory.Count > 0;
        //--------------------------------------------------------------

        public ObservableMultiValueDictionary<string, ErrorResult> ErrorsByCategory => m_Errors;
        //--------------------------------------------------------------

        IReadOnlyDictionary<string, ObservableReadOnlyCollection<ErrorResult>> IReadOnlyErrors.ErrorsByCategory => ErrorsByCategory;
        /// <summary>
        /// Nothing is cached, so each read reformats all categories.
        /// </summary>
        public string ErrorMessage => ValidationReportFormatter.FormatErrorGroups(ErrorsByCategory);
        //--------------------------------------------------------------

        private void InitPropertyLinks()
        {
            PropertyChangedLinks links01 = GetPropertyChangedLinks();
            links01.SubscribeLazy(ErrorsByCategory, t => t.Count, () => HasErrors);
            PropertyChangedLinks links02 = GetPropertyChangedLinks();
            links02.SubscribeLazy(ErrorsByCategory, t => t.Reduce().Value.Reduce(), () => ErrorMessage);
        }

        public void AddError(string category, ErrorResult error)
        {
            ErrorsByCategory.AddValue(category, error);
        }
        public void AddErrors(IReadOnlyErrors errors)
        {
            ErrorsByCategory.AddRange(errors.ErrorsByCategory);
        }

        public void Clear()
        {
            ErrorsByCategory.Clear();
        }

        //--------------------------------------------------------------

        public static Errors Merge(params IReadOnlyErrors[] errorsArray)
        {
            // The result wraps the merged dictionary and gets its own links through the private
            // constructor.
            return new Errors(ObservableMultiValueDictionary<string, ErrorResult>.Merge(errorsArray.Select(m=>m.ErrorsByCategory).ToArray()));
        }

    }
}
