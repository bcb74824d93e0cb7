/*
 * Drives the wrapper View through the example model and through its embedded IView interface,
 * counting passes and failures in m_count and returning the failure count as the exit code.
 */
using PimsModelLibraryFormsWrapper;
using System;
using System.Linq;
using System.Runtime.CompilerServices;

class Tests
{
	static int[] m_count = new int[2];

	/// <summary>
	/// On failure, prints the calling line that CallerLineNumber supplies.
	/// </summary>
	static void Check(bool ok, [CallerLineNumber] int line = 0)
	{
		m_count[ok ? 0 : 1]++;
		if(!ok)
			Console.WriteLine("failed: line " + line);
	}

	static int Main()
	{
		var host = new System.Windows.Forms.Form();
		View view = new View();
		IView embedded = view;
		embedded.Init(host.Handle);
		int[] nCases = null;
		bool bError = false;
		view.LaunchForm("", "bin/none", false);
		// A path with no model file is expected to report a load error.
		view.LoadData(ref nCases, ref bError, true);
		Check(bError);
		view.LaunchForm("Example", "example/model.xml", false);
		bError = false;
		view.LoadData(ref nCases, ref bError, true);
		Check(!bError && nCases.SequenceEqual(new[] {1, 2}));
		view.GenerateModel(new[] {"BUY", "SELL"}, 1, ref bError);
		string[,] cells = null;
		string[] list = null;
		int nRow = 0, nCol = 0;
		view.GetTableData("XLP1", 1, ref cells, ref nRow, ref nCol);
		view.GetModelListData("SELL", ref list, ref nCol);
		Check(!bError && nRow == 2 && cells[1, 2] == "90" && list[0] == "LPG");
		view.DestroyXLPObject();
		try
		{
			view.GetModelListData("XLP1", ref list, ref nRow);
		}
		catch(NullReferenceException)
		{
			nRow = 0;
		}
		Check(nRow == 0);
		list = new[] {"example/model.xml"};
		// Loading the model's own CASE sheet again as a case file is expected to double the cases
		// to four and to flag their repeated numbers as an error.
		view.LoadCases(false, true, null, list, new[] {"CASE"}, ref nCases, ref bError);
		Check(bError && nCases.Length == 4);
		view.ValidateModel(true, false, "bin/log", ref bError, ref list);
		Check(bError && System.IO.File.ReadAllLines("bin/log")[1] == "CASE: duplicate row 2");
		// The cancel is queued on the host's message queue, so it runs only once messages are
		// pumped during ProcessCases; just the first case is expected to be generated.
		host.BeginInvoke(new Action(view.CancelCurrentTask));
		view.ProcessCases(nCases, new[] {"BUY"}, 2, false, true, false, false, ref bError, ref list, ref nCases);
		Check(nCases.SequenceEqual(new[] {1}) && list[0] == "XLP2");
		embedded.Show(true);
		Check(embedded.IsVisible());
		embedded.Show(false);
		Check(!embedded.IsVisible());
		embedded.Show(true);
		view.CloseForm();
		Check(!embedded.IsVisible());
		Console.WriteLine("{0} passed, {1} failed", m_count[0], m_count[1]);
		return m_count[1];
	}
}
