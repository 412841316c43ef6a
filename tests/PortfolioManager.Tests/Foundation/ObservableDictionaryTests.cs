using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Xunit;

namespace PortfolioManager.Tests.Foundation
{
    public class ObservableDictionaryTests
    {
        private sealed class Parameter : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public void Change() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Value"));
        }

        [Fact]
        public void ReportsEntriesByIndexAndChangesOfObservedValues()
        {
            var parameters = new ObservableDictionary<string, object>(true);
            var changes = new List<NotifyCollectionChangedEventArgs>();
            var valueChanges = new List<ValueChangedArgs>();
            parameters.CollectionChanged += (s, e) => changes.Add(e);
            parameters.ValueChanged += (s, e) => valueChanges.Add(e);
            var first = new Parameter();
            var second = new Parameter();

            parameters.Add("a", first);
            parameters.Add("b", second);
            parameters.Remove("a");
            first.Change();
            second.Change();

            Assert.Equal(NotifyCollectionChangedAction.Add, changes[1].Action);
            Assert.Equal(1, changes[1].NewStartingIndex);
            Assert.Equal(NotifyCollectionChangedAction.Remove, changes[2].Action);
            Assert.Equal(0, changes[2].OldStartingIndex);
            Assert.Equal(new KeyValuePair<string, object>("a", first), changes[2].OldItems[0]);
            // The removed value is no longer observed.
            Assert.Single(valueChanges);
            Assert.Same(second, valueChanges[0].Value);
        }
    }
}
