/*
 * Holds a trade filter's settings as pairs of an enable flag and a selected value, all kept in one
 * snapshot struct and exposed as bindable properties whose setters write straight into that struct
 * through SetProperty. BeginEdit saves a copy of the struct on a stack. EndEdit drops that copy
 * and CancelEdit restores it, so each BeginEdit needs one of the two, and nested edits unwind in
 * reverse order.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;
using System.Collections.Generic;
using System.ComponentModel;

namespace PortfolioManager.UI.Window.SelectTradeFilter
{
    public class TradesFilterModel : SimpleBindableObject, IEditableObject
    {
        /// <summary>
        /// Starts as the struct default: every flag false, both ID lists null, and the other fields
        /// at their default values. It is a field, not a property, so setters can pass its members
        /// by ref.
        /// </summary>
        private FilterSnapshot state;

        /// <summary>
        /// Each entry is a value copy of state taken by BeginEdit; the top entry belongs to the
        /// innermost open edit.
        /// </summary>
        private readonly Stack<FilterSnapshot> savedStates;

        public TradesFilterModel()
        {
            savedStates = new Stack<FilterSnapshot>();
        }

        /// <summary>
        /// Passes this model itself to the TradeFilterSnapshot constructor, which decides what it
        /// reads from it.
        /// </summary>
        public TradeFilterSnapshot MakeWorkingCopy()
        {
            return new TradeFilterSnapshot(this);
        }

        public bool IsWatchListFilterEnabled
        {
            get { return state.WatchListFilterEnabled; }
            
            set { SetProperty(ref state.WatchListFilterEnabled, value, () => IsWatchListFilterEnabled); }
        }

        public TypeSafeObjectID<WatchListObject> SelectedWatchListObjectID
        {
            get { return state.WatchListObjectID; }

            set { SetProperty(ref state.WatchListObjectID, value, () => SelectedWatchListObjectID); }
        }

        public bool IsTradeGroupFilterEnabled
        {
            get { return state.TradeGroupFilterEnabled; }

            set { SetProperty(ref state.TradeGroupFilterEnabled, value, () => IsTradeGroupFilterEnabled); }
        }

        /// <summary>
        /// The snapshot keeps only this list reference, so a saved state does not record changes
        /// made inside the list, only the assignment of a different list.
        /// </summary>
        public IList<TypeSafeObjectID<TradeGroupObject>> SelectedTradeGroupObjectIDs
        {
            get { return state.SelectedTradeGroupObjectIDs2; }

            set { SetProperty(ref state.SelectedTradeGroupObjectIDs2, value, () => SelectedTradeGroupObjectIDs); }
        }

        public bool IsTradeGroupUnionFilterEnabled
        {
            get { return state.TradeGroupUnionFilterEnabled; }

            set { SetProperty(ref state.TradeGroupUnionFilterEnabled, value, () => IsTradeGroupUnionFilterEnabled); }
        }

        public IList<TypeSafeObjectID<TradeGroupUnionObject>> SelectedTradeGroupUnionObjectIDs
        {
            get { return state.SelectedTradeGroupUnionObjectIDs2; }

            set { SetProperty(ref state.SelectedTradeGroupUnionObjectIDs2, value, () => SelectedTradeGroupUnionObjectIDs); }
        }

        public bool IsPositionTypeFilterEnabled
        {
            get { return state.PositionTypeFilterEnabled; }

            set { SetProperty(ref state.PositionTypeFilterEnabled, value, () => IsPositionTypeFilterEnabled); }
        }

        public PositionType SelectedPositionType
        {
            get { return state.SelectedPositionType2; }

            set { SetProperty(ref state.SelectedPositionType2, value, () => SelectedPositionType); }
        }

        public bool IsInstrumentTypeFilterEnabled
        {
            get { return state.InstrumentTypeFilterEnabled; }

            set { SetProperty(ref state.InstrumentTypeFilterEnabled, value, () => IsInstrumentTypeFilterEnabled); }
        }

        public InstrumentType SelectedInstrumentType
        {
            get { return state.SelectedInstrumentType2; }

            set { SetProperty(ref state.SelectedInstrumentType2, value, () => SelectedInstrumentType); }
        }

        public bool IsStopLossFilterEnabled
        {
            get { return state.StopLossFilterEnabled; }

            set { SetProperty(ref state.StopLossFilterEnabled, value, () => IsStopLossFilterEnabled); }
        }

        public bool HasStopLoss
        {
            get { return state.HasStopLoss2; }

            set { SetProperty(ref state.HasStopLoss2, value, () => HasStopLoss); }
        }

        public bool IsTargetFilterEnabled
        {
            get { return state.TargetFilterEnabled; }

            set { SetProperty(ref state.TargetFilterEnabled, value, () => IsTargetFilterEnabled); }
        }

        public bool HasTarget
        {
            get { return state.HasTarget2; }

            set { SetProperty(ref state.HasTarget2, value, () => HasTarget); }
        }

        public void BeginEdit()
        {
            // Pushing the struct copies its fields by value, so later setter calls leave the saved
            // entry unchanged.
            savedStates.Push(state);
        }

        public void EndEdit()
        {
            // Keeps the edited values and discards the saved copy; with no open BeginEdit the
            // stack is empty and Pop throws InvalidOperationException.
            FilterSnapshot _ = savedStates.Pop();
        }

        public void CancelEdit()
        {
            // Replaces the whole struct in one assignment without calling SetProperty, so the
            // setters' per-property handling does not run for the restored values.
            state = savedStates.Pop();
        }

        /// <summary>
        /// Being a struct, assigning or pushing it copies every field in one step, which the edit
        /// stack relies on.
        /// </summary>
        private struct FilterSnapshot
        {
            public bool WatchListFilterEnabled, TradeGroupFilterEnabled, TradeGroupUnionFilterEnabled, PositionTypeFilterEnabled, InstrumentTypeFilterEnabled, StopLossFilterEnabled, HasStopLoss2, TargetFilterEnabled, HasTarget2;

            public TypeSafeObjectID<WatchListObject> WatchListObjectID;

            public IList<TypeSafeObjectID<TradeGroupObject>> SelectedTradeGroupObjectIDs2;

            public IList<TypeSafeObjectID<TradeGroupUnionObject>> SelectedTradeGroupUnionObjectIDs2;

            public PositionType SelectedPositionType2;

            public InstrumentType SelectedInstrumentType2;
        }
    }
}
