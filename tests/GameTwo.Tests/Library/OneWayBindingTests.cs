/*
 * Checks OneWayBinding.Bind. Binding calls back at once with the current value, then again on each
 * change of the named property, so setting 0.5 twice must add one entry. A Func<object> given as
 * the source object is called and its result passed back once.
 */
using System;
using System.Collections.Generic;
using Tordedex.Library.Utils;
using Tordedex.Oase.Data;
using Xunit;

namespace GameTwo.Tests.Library
{
    public class OneWayBindingTests
    {
        private class ProgressViewModel : AbstractViewModel
        {
            private float _progress;
            /// <summary>
            /// SetProperty receives the property name that the binding was given, "Progress";
            /// assigning an equal value must not call the binding again.
            /// </summary>
            public float Progress { get { return _progress; } set { SetProperty("Progress", ref _progress, value); } }
        }

        [Fact]
        public void BindingCallsBackOnceNowAndOnEachChange()
        {
            var model = new ProgressViewModel();
            var seen = new List<object>();

            OneWayBinding.Bind(new OneWayBinding.BindingProperties<ProgressViewModel>(model, "Progress"), value => seen.Add(value));
            model.Progress = 0.5f;
            model.Progress = 0.5f;

            Assert.Equal(new object[] { 0f, 0.5f }, seen);
        }

        [Fact]
        public void BindingCallsBackWithACallbackGivenAsTheSourceObject()
        {
            var seen = new List<object>();
            Func<object> progress = () => 0.5f;

            OneWayBinding.Bind(new OneWayBinding.BindingProperties<Func<object>>(progress, "Progress"), value => seen.Add(value));

            Assert.Equal(new object[] { 0.5f }, seen);
        }
    }
}
