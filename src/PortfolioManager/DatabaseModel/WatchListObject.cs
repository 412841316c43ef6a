/*
 * Defines the persisted watch list record for XPO: a list with a unique name that owns its symbols
 * and its testing and saved value entries through aggregated associations, so deleting the list
 * deletes them. New instances start with an empty name, and setters go through SetPropertyValue so
 * the owning UnitOfWork records changes for the next commit.
 */
using System.Collections.Generic;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.Formula;
using DevExpress.Xpo;

namespace PortfolioManager.DatabaseModel
{
    public class WatchListObject : ModelObjectBase
    {
        public WatchListObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        private TypeSafeObjectID<WatchListObject> _TypeSafeWatchListObjectID;

        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // AfterConstruction runs only for new objects; because Name has a unique index, a
            // second list committed with this empty name would clash.
            Name = string.Empty;
        }

        [NonPersistent]
        public TypeSafeObjectID<WatchListObject> TypeSafeWatchListObjectID => _TypeSafeWatchListObjectID ?? (_TypeSafeWatchListObjectID = this);

        /// <summary>
        /// Both value associations use a Value- prefix instead of the class name, and the child
        /// types must use these exact strings to pair with these lists.
        /// </summary>
        [Association("Value-WatchListTestingValueObjects"),Aggregated]
        public IList<WatchListTestingValueObject> WatchListTestingValueObjects => GetList<WatchListTestingValueObject>("WatchListTestingValueObjects");

        [Association("Value-WatchListSavedValueObjects"), Aggregated]
        public IList<WatchListSavedValueObject> WatchListSavedValueObjects => GetList<WatchListSavedValueObject>("WatchListSavedValueObjects");

        [Association("WatchListObject-SymbolObjects"), Aggregated]
        public IList<SymbolObject> SymbolObjects => GetList<SymbolObject>("SymbolObjects");

        /// <summary>
        /// Gets or sets the name of the WatchList.
        /// </summary>
        [Indexed(Unique = true), Size(64)]
        public string Name
        {
            get => _Name;
            set => SetPropertyValue(nameof(Name), ref _Name, value);
        }
        private string _Name;

        /// <summary>
        /// Gets or sets the WatchList <see cref="Description"/>.
        /// </summary>
        [Size(2048)]
        public string Description
        {
            get => _Description;
            set => SetPropertyValue(nameof(Description), ref _Description, value);
        }
        private string _Description;
    }
}
