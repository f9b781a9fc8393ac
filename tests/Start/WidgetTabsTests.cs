using System.Collections.Generic;
using Common;
using WelraVik.ViewModel;
using Xunit;

namespace Tests.Start
{
    /// <summary>The widget's tabs as the home view and the collaboration tips ask for them.</summary>
    public class WidgetTabsTests
    {
        [Fact]
        public void RequestedTabIsCheckedAndTheTabLeftIsReported()
        {
            var widget = new UCWidgetVM();
            var changes = new List<TabChangedEventData>();
            widget.SetHomeTabChecked();
            widget.TabChangedEvent += changes.Add;

            ((IWidgetTabRequest)widget).RequestTab(Tabs.Settings);

            Assert.True(widget.SettingsTabChecked);
            Assert.False(widget.HomeTabChecked);
            var change = Assert.Single(changes);
            Assert.Equal(nameof(UCWidgetVM.SettingsTabChecked), change.PropertyChecked);
            Assert.Equal(new[] { nameof(UCWidgetVM.HomeTabChecked) }, change.PropertiesUnchecked);
        }
    }
}
