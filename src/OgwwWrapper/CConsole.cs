using System;

namespace OgwwWrapper
{
	/// <summary>
	/// Console output of the wrappers and the program: messages to standard output, errors to
	/// standard error.
	/// </summary>
	public static class CConsole
	{
		public static void WriteMessage(string sMessage)
		{
			Console.Out.Write(sMessage);
		}

		public static void WriteError(string sError)
		{
			Console.Error.Write(sError);
		}

		/// <summary>
		/// Writes the format with each '%ls' replaced by the next string argument.
		/// </summary>
		public static void WriteMessageFws(string sFormat, params string[] aArguments)
		{
			string[] aParts = sFormat.Split("%ls");
			System.Text.StringBuilder oText = new System.Text.StringBuilder(aParts[0]);
			for (int i = 1; i < aParts.Length; i++)
				oText.Append(i - 1 < aArguments.Length ? aArguments[i - 1] : "").Append(aParts[i]);

			WriteMessage(oText.ToString());
		}
	}
}
