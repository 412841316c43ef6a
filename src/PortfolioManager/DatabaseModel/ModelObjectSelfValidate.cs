namespace PortfolioManager.DatabaseModel
{
    using System;
    using System.Collections;
    using System.ComponentModel;

    using DevExpress.Xpo;
    using FluentValidation.Results;
    using PortfolioManager.DatabaseModel.ObjectSetting;
    
    /// <summary>
    /// The generic model object with validation support.
    /// </summary>
    [NonPersistent]
    public abstract class ModelObjectSelfValidate : ModelObjectBase, ISelfValidating, INotifyPropertyChanged, IDataErrorInfo, INotifyDataErrorInfo
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelObjectSelfValidate"/> class.
        /// </summary>
        /// <param name="unitOfWork">
        /// The unit of work.
        /// </param>
        protected ModelObjectSelfValidate(UnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            // All error reporting below is passed to this helper, which is bound to this object.
            this.propertyErrorHelper = new ValidatedModel(this);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Whole-object error text for IDataErrorInfo.
        /// </summary>
        public string Error => this.propertyErrorHelper.Error;

        /// <summary>
        /// 'new' hides the base indexer, so a caller holding a base-class reference still gets the
        /// base indexer.
        /// </summary>
        public new string this[string propertyName] => this.propertyErrorHelper[propertyName];

        /// <summary>
        /// Retrieves the validation errors for specific property or for the entire model.
        /// </summary>
        /// <param name="propertyName">
        /// The property name. Specifies the name of the property whose errors need to be retrieved.
        /// If string.IsNullOrEmpty is True, retrieves the errors for the entire model.
        /// </param>
        /// <returns>
        /// The validation errors for specific property or for the entire model.
        /// </returns>
        public IEnumerable GetErrors(string propertyName)
        {
            return this.propertyErrorHelper.GetErrors(propertyName);
        }

        /// <summary>
        /// Gets a value indicating if the instance passed validation or not.
        /// </summary>
        public bool HasErrors => this.propertyErrorHelper.HasErrors();

        #endregion

        #region Public Events

        /// <summary>
        /// Occurs when the validation errors have changed for a specific property or for the entire model.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
        {
            // Subscriptions are stored on the helper, not on a field of this class.
            add => this.propertyErrorHelper.SubscribeErrorsChanged(value);
            remove => this.propertyErrorHelper.UnsubscribeErrorsChanged(value);
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Each concrete model supplies its own FluentValidation rules here.
        /// </summary>
        public abstract ValidationResult SelfValidate();

        #endregion

        private readonly ValidatedModel propertyErrorHelper;
    }
}
