/*
 * Checks that ValueObservable exposes the newest source value and does not replay earlier ones to
 * new subscribers.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using BrabeZa.Utils.Reactive;
using Xunit;

namespace BrabeZa.Utils.Tests
{
    public class ValueObservableTests
    {
        [Fact]
        public void Value_HoldsTheLatestValue_AndSubscribersGetLaterOnes()
        {
            var source = new Subject<int>();
            var observable = new ValueObservable<int>(source);
            source.OnNext(1);
            source.OnNext(2);

            var seen = new List<int>();
            observable.Subscribe(seen.Add);
            source.OnNext(3);

            Assert.Equal(3, observable.Value);
            // Values 1 and 2 came before Subscribe, so only 3 is seen.
            Assert.Equal(new[] { 3 }, seen);
        }
    }
}
