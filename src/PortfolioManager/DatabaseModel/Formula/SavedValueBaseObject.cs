using DevExpress.Xpo;

using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
    /// <summary>
    /// Represents a generic class used to store a saved value. Equivalent to an instantiated parameter with a value.
    /// </summary>
    public abstract class SavedValueBaseObject : ModelObjectBase, IFormulaValueContext
    {
        protected SavedValueBaseObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        #region Private Members

        /// <summary>
        /// Cached on first access of the typesafe ID property; not persisted.
        /// </summary>
        private TypeSafeObjectID<SavedValueBaseObject> _typeSafeSavedValueBaseObjectID;
        /// <summary>
        /// Each owner reference is a separate association; the shown code does not enforce that
        /// only one of them is set.
        /// </summary>
        private UserObject _userObject;
        private OutputFieldFormulaObject _outputFieldFormulaObject;
        private CustomGridColumnObject _customGridColumnObject;
        private TradeExpenseFormulaObject _tradeExpenseFormulaObject;
        private CurrencyConversionMapObject _currencyConversionMapObject;
        /// <summary>
        /// Two references to the same alert type are kept apart by distinct association names, one
        /// for the condition formula and one for the message formula.
        /// </summary>
        private AlertObject _conditionFormulaAlertObject;
        private AlertObject _messageFormulaAlertObject;
        private SavedValueOwnerType _savedValueOwnerType;

        #endregion
        #region Public Properties

        #region Model

        /// <summary>
        /// Gets the typesafe ID to reference the containing table in the database.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<SavedValueBaseObject> TypeSafeSavedValueBaseObjectID => _typeSafeSavedValueBaseObjectID ?? (_typeSafeSavedValueBaseObjectID = this);

        /// <summary>
        /// Gets or sets the user who saved the value.
        /// </summary>
        [Association("UserObject-SavedValueBaseObjects")]
        public UserObject UserObject { get => _userObject; set => SetPropertyValue(nameof(UserObject), ref _userObject, value); }

        /// <summary>
        /// Gets or sets the output field formula this parameter is a part of, if it is an output field formula parameter.
        /// </summary>
        [Association("OutputFieldFormulaObject-SavedValueBaseObjects")]
        public OutputFieldFormulaObject OutputFieldFormulaObject
        {
            // Null when the saved value is not owned by an output field formula.
            get => _outputFieldFormulaObject;
            set => SetPropertyValue(nameof(OutputFieldFormulaObject), ref _outputFieldFormulaObject, value);
        }

        /// <summary>
        /// Gets or sets the custom grid column this parameter is a part of, if it is a custom grid column parameter.
        /// </summary>
        [Association("CustomGridColumnObject-SavedValueBaseObjects")]
        public CustomGridColumnObject CustomGridColumnObject
        {
            // Null when the saved value is not owned by a custom grid column.
            get => _customGridColumnObject;
            set => SetPropertyValue(nameof(CustomGridColumnObject), ref _customGridColumnObject, value);
        }

        /// <summary>
        /// Gets or sets the trade expense formula this parameter is a part of, if it is a trade expense formula parameter.
        /// </summary>
        [Association("TradeExpenseFormulaObject-SavedValueBaseObjects")]
        public TradeExpenseFormulaObject TradeExpenseFormulaObject
        {
            // Null when the saved value is not owned by a trade expense formula.
            get => _tradeExpenseFormulaObject;
            set => SetPropertyValue(nameof(TradeExpenseFormulaObject), ref _tradeExpenseFormulaObject, value);
        }

        /// <summary>
        /// Gets or sets the currency conversion map this parameter is a part of, if it is a currency conversion map parameter.
        /// </summary>
        [Association("CurrencyConversionMapObject-SavedValueBaseObjects")]
        public CurrencyConversionMapObject CurrencyConversionMapObject
        {
            // Null when the saved value is not owned by a currency conversion map.
            get => _currencyConversionMapObject;
            set => SetPropertyValue(nameof(CurrencyConversionMapObject), ref _currencyConversionMapObject, value);
        }

        /// <summary>
        /// Gets or sets the alert object this parameter is a part of, if it is an alert object condition formula parameter.
        /// </summary>
        [Association("ConditionFormulaAlertObject-ConditionFormulaSavedValueObjects")]
        public AlertObject ConditionFormulaAlertObject
        {
            // Its association name differs from the message formula one, so the alert keeps two
            // separate saved value collections.
            get => _conditionFormulaAlertObject;
            set => SetPropertyValue(nameof(ConditionFormulaAlertObject), ref _conditionFormulaAlertObject, value);
        }

        /// <summary>
        /// Gets or sets the alert object this parameter is a part of, if it is an alert object message formula parameter.
        /// </summary>
        [Association("MessageFormulaAlertObject-MessageFormulaSavedValueObjects")]
        public AlertObject MessageFormulaAlertObject
        {
            // The same alert may own saved values through both this and the condition reference,
            // held in different collections.
            get => _messageFormulaAlertObject;
            set => SetPropertyValue(nameof(MessageFormulaAlertObject), ref _messageFormulaAlertObject, value);
        }

        /// <summary>
        /// Persisted owner kind stored next to the owner references; nothing shown keeps it in step
        /// with which reference is set.
        /// </summary>
        public SavedValueOwnerType SavedValueOwnerType { get => _savedValueOwnerType; set => SetPropertyValue(nameof(SavedValueOwnerType), ref _savedValueOwnerType, value); }

        #endregion

        #endregion

        #region protected Members

        /// <summary>
        /// Gets the value as an untyped object.
        /// </summary>
        [NonPersistent]
        public abstract object ValueAsObject
        {
            // Subclasses return their typed value boxed, so integer values come back as boxed int.
            get;
        }

        #endregion
    }
}
