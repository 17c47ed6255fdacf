/*
 * Checks ViewModelBase through a view model whose Name setter notifies the change and, for an
 * empty value, stores a message and raises ErrorsChanged: a valid name gives one PropertyChanged
 * and no errors, an empty one gives HasErrors and that single message.
 */
using ALVEZA.Cranium.AppWpf.Classes;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xunit;

namespace ALVEZA.Cranium.AppWpf.Tests
{
    public class ViewModelBaseTests
    {
        private class PersonViewModel : ViewModelBase
        {
            private string m_Name;

            public string Name
            {
                get { return m_Name; }
                set
                {
                    m_Name = value;
                    // Called without a name; the test's expected "Name" shows the base class takes
                    // it from the caller.
                    OnPropertyChanged();
                    if (string.IsNullOrEmpty(value))
                    {
                        ValidationErrors[nameof(Name)] = "Name is required.";
                        ErrorNotify(nameof(Name));
                    }
                }
            }
        }

        [Fact]
        public void NotifiesPropertyChangesAndOneMessagePerProperty()
        {
            var model = new PersonViewModel();
            var changed = new List<string>();
            var errorsChanged = new List<string>();
            ((INotifyPropertyChanged)model).PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            model.ErrorsChanged += (sender, e) => errorsChanged.Add(e.PropertyName);

            model.Name = "Ada";
            Assert.Equal(new[] { "Name" }, changed);
            Assert.False(model.HasErrors);
            Assert.Null(model.GetErrors("Name"));

            model.Name = "";
            Assert.Equal(new[] { "Name" }, errorsChanged);
            Assert.True(model.HasErrors);
            Assert.Equal(new[] { "Name is required." }, model.GetErrors("Name").Cast<string>());
            Assert.Null(model.GetErrors("Age"));
            // An empty property name gives null too, not all of the model's errors.
            Assert.Null(model.GetErrors(""));
        }
    }
}
