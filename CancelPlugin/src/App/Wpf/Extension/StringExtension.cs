namespace CancelPlugin.App.Wpf.Extension
{
    using System.Linq;


    public static class StringExtension
    {
        /// <summary>
        /// False when either string is null or empty; splitting on the separator keeps spaces, so
        /// "a; b" does not match "b".
        /// </summary>
        public static bool Contains(this string origenArrayStr, char charSplit, string containsStr)
        {
            if (string.IsNullOrEmpty(origenArrayStr) || string.IsNullOrEmpty(containsStr))
                return false;

            var list = origenArrayStr.ToLower().Split(charSplit).ToList();

            return list.Contains(containsStr.ToLower());
        }
    }
}
