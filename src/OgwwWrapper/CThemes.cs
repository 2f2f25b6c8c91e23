using System;
using System.Runtime.InteropServices;

namespace OgwwWrapper
{
	/// <summary>
	/// Access to the Win32 theme API (uxtheme.dll), loaded on demand. Where the library is not
	/// present, Init reports false and no theme is active.
	/// </summary>
	public static class CThemes
	{
		private const int E_FAIL = unchecked((int)0x80004005);

		private static IntPtr _hUxTheme = IntPtr.Zero;

		/// <summary>
		/// Loads the theme library once; true when it is available.
		/// </summary>
		public static bool Init()
		{
			if (_hUxTheme == IntPtr.Zero)
				NativeLibrary.TryLoad("uxtheme.dll", typeof(CThemes).Assembly, null, out _hUxTheme);

			return _hUxTheme != IntPtr.Zero;
		}

		/// <summary>
		/// True when a visual style is active for the application.
		/// </summary>
		public static unsafe bool Themed()
		{
			IntPtr lpfnIsThemeActive;
			if (!Init() || !NativeLibrary.TryGetExport(_hUxTheme, "IsThemeActive", out lpfnIsThemeActive))
				return false;

			return ((delegate* unmanaged<int>)lpfnIsThemeActive)() != 0;
		}

		/// <summary>
		/// Reads the current theme's file, color and size names; 0 (S_OK) on success, otherwise
		/// an HRESULT error and the strings stay as they are.
		/// </summary>
		public static unsafe int GetCurrentThemeName(ref string sThemeFileName, int nMaxFileNameChars,
			ref string sColorName, int nMaxColorChars, ref string sSizeName, int nMaxSizeChars)
		{
			IntPtr lpfnGetCurrentThemeName;
			if (!Init() || !NativeLibrary.TryGetExport(_hUxTheme, "GetCurrentThemeName", out lpfnGetCurrentThemeName))
				return E_FAIL;

			char[] aFileName = new char[nMaxFileNameChars + 1];
			char[] aColorName = new char[nMaxColorChars + 1];
			char[] aSizeName = new char[nMaxSizeChars + 1];
			int hResult;
			fixed (char* pFileName = aFileName, pColorName = aColorName, pSizeName = aSizeName)
			{
				hResult = ((delegate* unmanaged<char*, int, char*, int, char*, int, int>)lpfnGetCurrentThemeName)(
					pFileName, nMaxFileNameChars, pColorName, nMaxColorChars, pSizeName, nMaxSizeChars);
			}
			if (hResult == 0)
			{
				sThemeFileName = new string(aFileName).TrimEnd('\0');
				sColorName = new string(aColorName).TrimEnd('\0');
				sSizeName = new string(aSizeName).TrimEnd('\0');
			}
			return hResult;
		}

		/// <summary>
		/// Unloads the theme library.
		/// </summary>
		public static void Release()
		{
			if (_hUxTheme != IntPtr.Zero)
				NativeLibrary.Free(_hUxTheme);
			_hUxTheme = IntPtr.Zero;
		}
	}
}
