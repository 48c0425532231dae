/*
 * Checks how three item filters judge single items and lists of related items through IItemFilter,
 * and how PropertyChangedHelper runs callbacks when a source raises PropertyChanged for chosen
 * property names. The filter test depends on Track's equality by Artist. The helper test raises a
 * fixed sequence of names and counts how often each callback ran.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BelsaTra.GarmeRix;
using BelsaTra.GarmeRix.CommandMenuFramework;
using Xunit;

public class GarmeRixTests
{
    class Track
    {
        public string Artist;
        /// <summary>
        /// Equality by Artist alone makes a and a2 equal even though they are distinct objects, and
        /// the similar-items assertions rely on that.
        /// </summary>
        public override bool Equals(object obj) => obj is Track other && other.Artist == Artist;
        public override int GetHashCode() => Artist.GetHashCode();
    }

    [Fact]
    public void ItemFiltersDecideThroughIItemFilter()
    {
        // The variables are typed as the interface so that every call goes through IItemFilter
        // rather than the generic classes.
        IItemFilter any = new ItemFilter<Track>(), single = new SingleItemFilter<Track>(), similar = new SimilarItemsFilter<Track>();
        Track a = new Track { Artist = "A" }, a2 = new Track { Artist = "A" }, b = new Track { Artist = "B" };
        Assert.True(any.PassItem(a));
        Assert.False(any.PassItem("not a track"));
        // The single filter is expected to pass one Track plus a non-Track string, but to fail two
        // Tracks and an empty list.
        Assert.True(single.PassRelatedItems(new List<object> { a, "dropped" }));
        Assert.False(single.PassRelatedItems(new List<object> { a, b }));
        Assert.False(single.PassRelatedItems(new List<object>()));
        // a and a2 count as similar because Track.Equals compares only Artist, while a and b
        // differ.
        Assert.True(similar.PassRelatedItems(new List<object> { a, a2 }));
        Assert.False(similar.PassRelatedItems(new List<object> { a, b }));
        Assert.False(similar.PassRelatedItems(new List<object>()));
    }

    class Source : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void Raise(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    [Fact]
    public void PropertyChangedHelperRunsForNamedPropertiesAlwaysOrOnce()
    {
        var source = new Source();
        int always = 0, once = 0;
        // Mono has no PresentationFramework, so the overload taking a FrameworkElement must not be
        // bound: the source form is picked by reflection.
        typeof(PropertyChangedHelper).GetMethods().Single(m =>
        {
            // A parameterless overload makes GetParameters()[0] throw, and the catch turns any
            // such throw into a non-match, so Single sees only the overload taking
            // INotifyPropertyChanged and throws if there is not exactly one.
            try { return m.Name == "IfPropertyChanged" && m.GetParameters()[0].ParameterType == typeof(INotifyPropertyChanged); }
            catch (Exception) { return false; }
        }).Invoke(null, new object[] { source, (Action)(() => always++), new[] { "Title", "Year" } });
        // The once callback is registered for Title only.
        PropertyChangedHelper.IfPropertyChangedOnce(source, "Title", () => once++);
        source.Raise("Title");
        source.Raise("Other");
        source.Raise("Year");
        source.Raise("Title");
        // Tracing the raises: always runs for Title, Year and Title, giving 3, and ignores Other,
        // while once runs only on the first Title, giving 1.
        Assert.Equal(3, always);
        Assert.Equal(1, once);
    }
}
