using System.Collections.Generic;
using System.Linq;

namespace Core
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// One element picked with UnityEngine.Random; the collection must not be empty.
        /// </summary>
        public static T Random<T>(this IReadOnlyCollection<T> collection)
        {
            return collection.ElementAt(UnityEngine.Random.Range(0, collection.Count));
        }
    }
}
