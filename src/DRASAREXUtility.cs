namespace DRASAREX
{
	public static class DRASAREXUtility
	{
		/// <summary>
		/// Replaces every occurrence of key, braces included (for example "{value}"), by value.
		/// </summary>
		public static string ReplaceKeyInString(this string text, string key, string value)
		{
			return text.Replace(key, value);
		}
	}
}
