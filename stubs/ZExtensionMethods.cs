// Stand-in for the string extensions of Z.ExtensionMethods that the forms call.
using System;

namespace Z.ExtensionMethods
{
    public static class StringExtensions
    {
        public static string Left(this string @this, int length) => @this.Length <= length ? @this : @this.Substring(0, length);

        public static string Right(this string @this, int length) => @this.Length <= length ? @this : @this.Substring(@this.Length - length);

        /// <summary>The text between the first <paramref name="before"/> and the next <paramref name="after"/>; "" when either is missing.</summary>
        public static string GetBetween(this string @this, string before, string after)
        {
            int start = @this.IndexOf(before, StringComparison.Ordinal);
            if (start < 0) return "";
            start += before.Length;
            int end = @this.IndexOf(after, start, StringComparison.Ordinal);
            return end < 0 ? "" : @this.Substring(start, end - start);
        }

        public static string[] Split(this string @this, string separator, StringSplitOptions option) => @this.Split(new[] { separator }, option);
    }
}
