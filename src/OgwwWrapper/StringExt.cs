namespace OgwwWrapper
{
	/// <summary>
	/// Helpers for zero-terminated UTF-16 buffers as Win32 fills them.
	/// </summary>
	public static class StringExt
	{
		/// <summary>
		/// Parses the text up to the terminating zero as a decimal integer; 0 and false when it is
		/// not one.
		/// </summary>
		public static bool TryParse(ushort[] wszText, out int iValue)
		{
			char[] aChars = new char[Win32.wcslen(wszText)];
			for (int i = 0; i < aChars.Length; i++)
				aChars[i] = (char)wszText[i];

			return int.TryParse(new string(aChars), out iValue);
		}
	}
}
