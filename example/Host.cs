/*
 * Embeds the wrapper view in an empty host form, opens the model at the first argument's path,
 * loads its data and runs the form.
 */
using System.Windows.Forms;

class Host
{
	static void Main(string[] args)
	{
		Form host = new Form();
		PimsModelLibraryFormsWrapper.View view = new PimsModelLibraryFormsWrapper.View();
		view.Init(host.Handle);
		view.LaunchForm("Example", args[0], true);
		int[] nCases = null;
		bool bLoadError = false;
		view.LoadData(ref nCases, ref bLoadError, false);
		Application.Run(host);
	}
}
