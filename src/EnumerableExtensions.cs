/*
 * Copies a sequence into a new ObservableCollection, keeping enumeration order and enumerating the
 * source once.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace HomeWP
{
    public static class EnumerableExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> collection)
        {
            var observableCollection = new ObservableCollection<T>();
            // An empty source yields an empty collection; a null source throws.
            foreach (var item in collection)
            {
                observableCollection.Add(item);
            }
            return observableCollection;
        }
    }
}
