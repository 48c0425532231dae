using System;
using System.Collections.Generic;
using System.Linq;

namespace BelsaTra.GarmeRix.CommandMenuFramework
{
    // Base class for item filters.
    public class ItemFilter<T> : IItemFilter
    {
        /// <summary>
        /// Items of another type fail PassItem and are silently dropped from the related list
        /// before the typed checks run.
        /// </summary>
        protected virtual bool CanConvert(object item) => item is T;
        protected virtual T GetItem(object item) => (T)item;


        bool IItemFilter.PassItem(object item) => CanConvert(item) && PassItem(GetItem(item));
        /// <summary>
        /// An empty related list still reaches PassRelatedItems, so a subclass sees zero items when
        /// none convert.
        /// </summary>
        bool IItemFilter.PassRelatedItems(List<object> items) => PassRelatedItems(items.Where(i => CanConvert(i)).Select(i => GetItem(i)).ToList());

        protected virtual bool PassItem(T item) => true;
        protected virtual bool PassRelatedItems(List<T> items) => true;
    }

    // The filter allows CommandMenu to appear related only to items of type "T" having exactly one item related to it.
    public class SingleItemFilter<T> : ItemFilter<T>
    {
        protected sealed override bool PassRelatedItems(List<T> items) => items.Count == 1;
    }

    // The filter allows CommandMenu to appear only related to items of type "T" having them all equal to each other.
    public class SimilarItemsFilter<T> : ItemFilter<T>, IEqualityComparer<T>
    {
        /// <summary>
        /// Used as the comparer for Distinct, so overriding Equals also requires a matching
        /// GetHashCode.
        /// </summary>
        public virtual bool Equals(T x, T y) => object.Equals(x, y);
        public virtual int GetHashCode(T obj) => obj == null ? 0 : obj.GetHashCode();

        protected sealed override bool PassRelatedItems(List<T> relatedItems)
        {
            // Take(2) stops after a second distinct value is found; only "one" versus "more than
            // one" matters. An empty list gives zero and fails.
            var distinctTargets = relatedItems.Distinct(this).Take(2).ToList();
            if (distinctTargets.Count == 1)
                return PassSingleItem(distinctTargets[0]);
            return false;
        }

        protected virtual bool PassSingleItem(T item) => true;
    }
}
