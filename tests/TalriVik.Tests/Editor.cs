using System.Diagnostics;
using System.Text;

namespace TalriVik.Tests;

/// <summary>
/// Starts the built editor with an input script, the way a user runs it, and collects what it
/// prints. Each run works in a fresh temporary folder.
/// </summary>
public sealed class Editor : IDisposable
{
	public string Folder { get; } = Directory.CreateTempSubdirectory("talrivik-").FullName;

	public string Output { get; private set; } = "";
	public string Errors { get; private set; } = "";
	public int ExitCode { get; private set; }

	public string PathOf(string sName) => Path.Combine(Folder, sName);

	/// <summary>Runs the editor with these input lines; the end of input closes it.</summary>
	public Editor Run(params string[] aLines)
	{
		string sProgram = Path.Combine(AppContext.BaseDirectory, "TalriVik.dll");
		var oInfo = new ProcessStartInfo("dotnet", $"\"{sProgram}\"")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = Folder,
			StandardOutputEncoding = Encoding.UTF8,
		};
		using var oProcess = Process.Start(oInfo)!;
		var oOutput = oProcess.StandardOutput.ReadToEndAsync();
		var oErrors = oProcess.StandardError.ReadToEndAsync();
		oProcess.StandardInput.Write(string.Join("\n", aLines) + "\n");
		oProcess.StandardInput.Close();
		if (!oProcess.WaitForExit(60000))
		{
			oProcess.Kill(true);
			throw new TimeoutException("The editor did not end: " + oOutput.Result);
		}
		Output = oOutput.Result;
		Errors = oErrors.Result;
		ExitCode = oProcess.ExitCode;
		return this;
	}

	/// <summary>The output lines after the n-th (0-based) echo of the given input line.</summary>
	public string[] After(string sInput, int n = 0)
	{
		string[] aLines = Output.Split('\n');
		int iFound = -1;
		for (int i = 0; i < aLines.Length; i++)
			if (aLines[i] == "> " + sInput && n-- == 0)
			{
				iFound = i;
				break;
			}
		Assert.True(iFound >= 0, $"input '{sInput}' not echoed in:\n{Output}");
		return aLines.Skip(iFound + 1).TakeWhile(l => !l.StartsWith("> ")).ToArray();
	}

	public void Dispose()
	{
		try { Directory.Delete(Folder, true); } catch (IOException) { }
	}
}
