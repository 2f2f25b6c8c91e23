namespace OgwwWrapper
{
	/// <summary>
	/// Localisation lookup. No translation catalogue exists, so every lookup returns the given
	/// text.
	/// </summary>
	public static class CL10n
	{
		/// <summary>
		/// Returns the text to show for the given context, text, translator comment and source
		/// file tag.
		/// </summary>
		public static string _(string sContext, string sText, string sComment, byte[] abySourceFile)
		{
			return sText;
		}

		/// <summary>
		/// Releases the lookups made so far; there is no catalogue to release.
		/// </summary>
		public static void Clear()
		{
		}
	}
}
