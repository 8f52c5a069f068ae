/*
 * Checks the order in which the built property reports a new value: the Error change is raised
 * first, then the value-changed callback runs with the new error already readable, then the Value
 * change is raised. Setting an equal value raises nothing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Torritix.Common.UI;
using Xunit;

namespace Core.Tests
{
    /// <summary>The validated property of 024 as the licence request screen builds its fields.</summary>
    public class PropertyViewModelTests
    {
        [Fact]
        public void ANewValueIsValidatedBeforeTheCallbacksAndBindingsHearOfIt()
        {
            var heard = new List<string>();
            // Declared as null first so the callback lambda can read email.Error once Build
            // returns.
            IPropertyViewModel<string> email = null;
            email = new PropertyViewModelBuilder<string>()
                .ValidWhile(v => !string.IsNullOrEmpty(v), "required")
                .ValidWhile(v => v.Contains("@"), "not an address")
                .WhenValueChanged((oldValue, newValue) => heard.Add($"{oldValue}>{newValue}:{email.Error}"))
                .Build();
            email.PropertyChanged += (s, e) => heard.Add(e.PropertyName);

            email.Value = "admin";
            email.Value = "admin";
            email.Value = "admin@corp.example";

            // The null old value prints as empty, giving ">admin"; the second "admin" adds no
            // entries.
            Assert.Equal(new[] { "Error", ">admin:not an address", "Value", "Error", "admin>admin@corp.example:", "Value" }, heard);
            Assert.Equal(string.Empty, ((IDataErrorInfo)email)["Value"]);
            // An empty string fails the first rule, so that rule's message is reported.
            email.Value = "";
            Assert.Equal("required", ((IDataErrorInfo)email)["Value"]);
        }
    }
}
