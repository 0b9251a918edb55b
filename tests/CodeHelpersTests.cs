/*
 * Checks that DoIf, given a bool or a predicate, runs every action in order only when the
 * condition holds.
 */
using System.Collections.Generic;
using CascadeDropDown.Library.Helpers;
using Xunit;

namespace Tests
{
    public class CodeHelpersTests
    {
        [Fact]
        public void DoIfRunsEveryActionOnlyWhenTheConditionHolds()
        {
            var list = new List<int>();
            list.DoIf(false, l => l.Add(1));
            list.DoIf(true, l => l.Add(2), l => l.Add(3));
            // The count is 2 here, so 4 and 5 are added; by 383 it is 4, so 6 is not.
            list.DoIf(l => l.Count == 2, l => l.Add(4), l => l.Add(5));
            list.DoIf(l => l.Count == 0, l => l.Add(6));
            Assert.Equal(new[] { 2, 3, 4, 5 }, list);
        }
    }
}
