using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace CalsaLix.Common
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Null entries become empty strings in the joined result.
        /// </summary>
        public static string Join(this IEnumerable<string> strings, string separator)
        {
            return String.Join(separator, strings.ToArray());
        }

        public static string JoinPath(this IEnumerable<string> pathParts)
        {
            var separator = new string(Path.DirectorySeparatorChar, 1);
            return Join(pathParts, separator);
        }

        /// <summary>
        /// Runs at once, unlike Do, which acts only as its result is enumerated.
        /// </summary>
        public static void Run<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }

        /// <summary>
        /// The action runs again on each enumeration.
        /// </summary>
        public static IEnumerable<T> Do<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
                yield return item;
            }
        }

        public static IEnumerable<TResult> Select<TResult>(this IEnumerable items, Func<object, TResult> selector)
        {
            foreach (var item in items)
            {
                yield return selector(item);
            }
        }

        /// <summary>
        /// Wraps one item in a one-element array.
        /// </summary>
        public static IEnumerable<T> Return<T>(this T item)
        {
            return new[] { item };
        }

        /// <summary>
        /// Performs a depth-first search of the tree of items from the source provided,
        /// using the getChildren delegate, and returns the first item in the tree
        /// that matches the predicate.
        /// </summary>
        /// <typeparam name="T">The generic type of the tree item</typeparam>
        /// <param name="source">The source objects that define the top level of the search tree</param>
        /// <param name="getChildren">A delegate used to lookup a child enumberable from an item</param>
        /// <param name="test">A predicate to evaluate each object in the tree, with it's child list
        /// to determine the object to return</param>
        /// <returns>An object from the tree that matches the predicate, or default(T) is there's no match</returns>
        public static T FindInTree<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> getChildren, Predicate<T> test)
        {
            foreach (var current in source)
            {
                if (test(current))
                    return current;

                var children = getChildren(current);
                var item = children.FindInTree(getChildren, test);
                // A match equal to default(T), such as null or 0, is treated as no match and the
                // search continues.
                if (!object.Equals(item, default(T)))
                    return item;
            }
            return default(T);
        }

        /// <summary>
        /// Starts from default(TResult) and passes the running value as the second argument; with
        /// an empty source it returns default(TResult).
        /// </summary>
        public static TResult Accumulate<T, TResult>(this IEnumerable<T> source, Func<T, TResult, TResult> accumulate)
        {
            var acc = default(TResult);
            foreach (var cur in source)
            {
                acc = accumulate(cur, acc);
            }
            return acc;
        }

        /// <summary>
        /// Null counts as empty instead of throwing.
        /// </summary>
        public static bool SafeAny<T>(this IEnumerable<T> source)
        {
            if (source == null)
                return false;

            return source.Any();
        }

        public static IEnumerable<T> CastOrDrop<T>(this IEnumerable source)
        {
            foreach (object item in source)
            {
                // Nulls are dropped because null is never of type T.
                if (item is T)
                {
                    yield return (T)item;
                }
            }
        }

        public static void EnqueueRange<T>(this Queue<T> queue, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                queue.Enqueue(item);
            }
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return (source == null) || !source.Any();
        }
    }
}
