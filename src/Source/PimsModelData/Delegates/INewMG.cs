/*
 * Declares the operations a model view offers: opening and closing its form, loading model and
 * case data, validating, generating, processing cases, reading tables and lists, and cancelling a
 * running task. Most results come back through ref parameters rather than return values.
 * PimsModelLibraryMainForm is the implementation shown in this document.
 */
namespace Belnelia.SupplyChain.PIMS.PimsModelData.Delegates
{
	public interface INewMG
	{
		void LaunchForm(string inModelName, string inFullModelPath, bool bShowForm);
		void CloseForm();
		/// <summary>
		/// In the form's implementation bLoadError is only ever set to true, never cleared, so a
		/// caller resets it before each load.
		/// </summary>
		void LoadData(ref int[] nCases, ref bool bLoadError, bool bReloadAll);
		void LoadCases(bool bReloadAll, bool settingMarkDuplicateRowsColsAsErrors, string strSetFile, string[] strCaseFiles, string[] strCaseSheets, ref int[] nCases, ref bool bLoadError);
		void GetBasicModelInfo(ref string modelName, ref string[] title, ref int[] number, ref int[] loadSol, ref int[] loadXlp, ref int[] saveSol, ref int[] saveXlp, ref int[] modifies, ref string[] period, ref int[] generate, ref int[] generateKeyword, ref int[] fbrKeyword, ref int[] expertKeyword, ref int[] settingOffset, ref string[] settingName, ref string[] settingText, ref double[] settingValue, ref string[] tableXML);
		void ValidateModel(bool bCreateLog, bool bShowLog, string sLogName, ref bool bValidateError, ref string[] strNewTables);
		void GenerateModel(string[] strModelGen, int nSolution, ref bool bGenerateError);
		void ProcessCases(int[] nCases, string[] strModelGen, int nSolution, bool bValidateOnly, bool bGenerate, bool bSolve, bool bApplyPenalties, ref bool bProcessError, ref string[] strNewTables, ref int[] nGeneratedCases);
		void GetTableData(string strTableName, int nCase, ref string[,] strArray, ref int nRow, ref int nCol);
		void GetModelListData(string strData, ref string[] strList, ref int nData);
		void DestroyXLPObject();
		/// <summary>
		/// In the form this sets a flag that ProcessCases reads before each case, so it can be
		/// called while ProcessCases is running.
		/// </summary>
		void CancelCurrentTask();
	}
}
