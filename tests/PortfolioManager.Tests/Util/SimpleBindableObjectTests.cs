using System.Collections.Generic;
using PortfolioManager.Util.Binding;
using Xunit;

namespace PortfolioManager.Tests.Util
{
    public class SimpleBindableObjectTests
    {
        private sealed class Settings : SimpleBindableObject
        {
            private string _name;
            private int _count;
            private bool _isExpanded;

            public string Name { get => _name; set => SetProperty(ref _name, value, () => Name); }

            public int Count { get => _count; set => SetProperty(ref _count, value, () => Get(() => Count)); }

            public bool IsExpanded { get => _isExpanded; set => SetProperty(ref _isExpanded, value); }
        }

        [Fact]
        public void EachSetPropertyFormNotifiesUnderThePropertyName()
        {
            var settings = new Settings();
            var names = new List<string>();
            settings.PropertyChanged += (sender, e) => names.Add(e.PropertyName);

            settings.Name = "Growth";
            settings.Count = 3;
            settings.IsExpanded = true;

            Assert.Equal(new[] { "Name", "Count", "IsExpanded" }, names);
        }

        [Fact]
        public void SettingTheSameValueAgainRaisesNothing()
        {
            var settings = new Settings { Count = 3 };
            var names = new List<string>();
            settings.PropertyChanged += (sender, e) => names.Add(e.PropertyName);

            settings.Count = 3;

            Assert.Empty(names);
        }
    }
}
