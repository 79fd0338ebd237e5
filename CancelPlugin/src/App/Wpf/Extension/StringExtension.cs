/*
 * Matches an entry against a separator-split list, ignoring case. A null or empty list or entry
 * gives false, and items aren't trimmed, so "a; b" doesn't contain "b".
 */
namespace CancelPlugin.App.Wpf.Extension
{
    using System.Linq;


    public static class StringExtension
    {
        public static bool Contains(this string separatedList, char separator, string entry)
        {
            if (string.IsNullOrEmpty(separatedList) || string.IsNullOrEmpty(entry))
                return false;

            var list = separatedList.ToLower().Split(separator).ToList();

            return list.Contains(entry.ToLower());
        }
    }
}
