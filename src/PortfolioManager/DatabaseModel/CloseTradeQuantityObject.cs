/*
 * Records how much of one opening trade's quantity row a close trade consumes, linking the two
 * sides of a position. Each row points to one close trade. Deleting the only remaining row deletes
 * that close trade as well, so a close trade is not left without quantities.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel
{
    public class CloseTradeQuantityObject : ModelObjectBase
    {
        public CloseTradeQuantityObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Runs only for new objects; rows loaded from the database keep their stored quantity.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            Quantity = 0;
        }

        /// <summary>
        /// Built from this object on the first read and cached; it is not stored.
        /// </summary>
        private TypeSafeObjectID<CloseTradeQuantityObject> _TypeSafeCloseTradeQuantityObjectID;
        [NonPersistent]
        public TypeSafeObjectID<CloseTradeQuantityObject> TypeSafeCloseTradeQuantityObjectID
        {
            get
            {
                if (_TypeSafeCloseTradeQuantityObjectID == null)
                {
                    _TypeSafeCloseTradeQuantityObjectID = this;
                }

                return _TypeSafeCloseTradeQuantityObjectID;
            }
        }

        [Association("OpenTradeQuantityObject-CloseTradeQuantityObjects")]
        public OpenTradeQuantityObject OpenTradeQuantityObject
        {
            get => _OpenTradeQuantityObject;
            set => SetPropertyValue(nameof(OpenTradeQuantityObject), ref _OpenTradeQuantityObject, value);
        }
        private OpenTradeQuantityObject _OpenTradeQuantityObject;

        [Association("CloseTradeBaseObject-CloseTradeQuantityObjects")]
        public CloseTradeBaseObject CloseTradeBaseObject
        {
            get => _CloseTradeBaseObject;
            set => SetPropertyValue(nameof(CloseTradeBaseObject), ref _CloseTradeBaseObject, value);
        }
        private CloseTradeBaseObject _CloseTradeBaseObject;

        /// <summary>
        /// The column holds up to 18 digits, 6 after the decimal point, which is fewer decimals
        /// than the close trade's price column.
        /// </summary>
        [DbType("decimal(18, 6)")]
        public decimal Quantity
        {
            get => _Quantity;
            set => SetPropertyValue(nameof(Quantity), ref _Quantity, value);
        }
        private decimal _Quantity;

        /// <summary>
        /// If the parent has three rows, deleting one only detaches it and two remain. Deleting the
        /// final row (count 1) deletes the parent close trade instead, and its aggregated quantity
        /// collection includes this row.
        /// </summary>
        protected override void OnDeleting()
        {
            base.OnDeleting();

            if (CloseTradeBaseObject.CloseTradeQuantityObjects.Count > 1)
            {
                CloseTradeBaseObject.CloseTradeQuantityObjects.Remove(this);
            }
            else //last item
            {
                CloseTradeBaseObject.Delete();
            }
        }
    }
}
