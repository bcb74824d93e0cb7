/*
 * Shows a model, held as a DataSet read from XML, in a grid and implements INewMG over that
 * DataSet. LaunchForm stores the model path, LoadData reads it through LoadCases and binds the
 * grid, and later calls read, validate or generate from the same DataSet. GenerateModel flattens
 * named tables into one XLP table inside the DataSet, which Duplicates skips and DestroyXLPObject
 * removes again.
 */
using Belnelia.SupplyChain.PIMS.PimsModelData.Delegates;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Belnelia.SupplyChain.PIMS.PimsModelLibraryForms
{
	public class PimsModelLibraryMainForm : Form, INewMG
	{
		public IntPtr PParent;
		public bool Automation;
		private DataGrid m_grid = new DataGrid();
		/// <summary>
		/// Holds every loaded table, including CASE and the generated XLP table; null until the
		/// first LoadData.
		/// </summary>
		private DataSet m_model;
		private DataTable m_xlp;
		private string m_path;
		private bool m_cancel;

		public PimsModelLibraryMainForm(IntPtr parent)
		{
			PParent = parent;
			m_grid.Dock = DockStyle.Fill;
			Controls.Add(m_grid);
		}

		public void LaunchForm(string inModelName, string inFullModelPath, bool bShowForm)
		{
			Text = inModelName;
			m_path = inFullModelPath;
			if(bShowForm)
				Show();
		}

		public void CloseForm()
		{
			Close();
		}

		public void LoadData(ref int[] nCases, ref bool bLoadError, bool bReloadAll)
		{
			bReloadAll |= m_model == null;
			if(bReloadAll)
				m_model = new DataSet();
			// The set file is read only on a full reload; otherwise the call just recollects case
			// numbers. The new DataSet is already empty, so CASE needs no clearing and false is
			// passed.
			LoadCases(false, false, bReloadAll ? m_path : null, new string[0], null, ref nCases, ref bLoadError);
			m_grid.DataSource = m_model;
			m_grid.Expand(0);
		}

		public void LoadCases(bool bReloadAll, bool settingMarkDuplicateRowsColsAsErrors, string strSetFile, string[] strCaseFiles, string[] strCaseSheets, ref int[] nCases, ref bool bLoadError)
		{
			try
			{
				if(bReloadAll)
					m_model.Tables["CASE"].Clear();
				if(strSetFile != null)
					m_model.ReadXml(strSetFile);
				for(int i = 0; i < strCaseFiles.Length; i++)
				{
					DataSet file = new DataSet();
					file.ReadXml(strCaseFiles[i]);
					// Each case file is read as its own DataSet and its table named by the
					// matching sheet entry is loaded into CASE, so strCaseSheets needs at least as
					// many entries as strCaseFiles.
					m_model.Tables["CASE"].Load(file.Tables[strCaseSheets[i]].CreateDataReader());
				}
				// A missing CASE table or a non-numeric NUMBER throws and lands in the catch,
				// which sets bLoadError.
				nCases = m_model.Tables["CASE"].Rows.Cast<DataRow>().Select(row => Convert.ToInt32(row["NUMBER"])).ToArray();
				bLoadError |= settingMarkDuplicateRowsColsAsErrors && Duplicates().Any();
			}
			catch
			{
				bLoadError = true;
			}
		}

		public void GetBasicModelInfo(ref string modelName, ref string[] title, ref int[] number, ref int[] loadSol, ref int[] loadXlp, ref int[] saveSol, ref int[] saveXlp, ref int[] modifies, ref string[] period, ref int[] generate, ref int[] generateKeyword, ref int[] fbrKeyword, ref int[] expertKeyword, ref int[] settingOffset, ref string[] settingName, ref string[] settingText, ref double[] settingValue, ref string[] tableXML)
		{
			throw new NotImplementedException();
		}

		public void ValidateModel(bool bCreateLog, bool bShowLog, string sLogName, ref bool bValidateError, ref string[] strNewTables)
		{
			string[] log = Duplicates();
			bValidateError = log.Any();
			if(bCreateLog)
				System.IO.File.WriteAllLines(sLogName, log);
			if(bShowLog && !Automation)
				MessageBox.Show(string.Join("\n", log));
			strNewTables = new string[0];
		}

		public void GenerateModel(string[] strModelGen, int nSolution, ref bool bGenerateError)
		{
			DestroyXLPObject();
			m_xlp = m_model.Tables.Add("XLP" + nSolution);
			m_xlp.Columns.Add("ROW");
			m_xlp.Columns.Add("COLUMN");
			m_xlp.Columns.Add("VALUE");
			foreach(string name in strModelGen)
			{
				DataTable table = m_model.Tables[name];
				// A missing table marks an error, but the remaining names are still processed.
				if(table == null)
					bGenerateError = true;
				else
					foreach(DataRow row in table.Rows)
						for(int i = 1; i < table.Columns.Count; i++)
							if(double.TryParse(row[i].ToString(), out _))
								m_xlp.Rows.Add(row[0], table.Columns[i].ColumnName, row[i]);
			}
		}

		public void ProcessCases(int[] nCases, string[] strModelGen, int nSolution, bool bValidateOnly, bool bGenerate, bool bSolve, bool bApplyPenalties, ref bool bProcessError, ref string[] strNewTables, ref int[] nGeneratedCases)
		{
			m_cancel = false;
			List<int> generated = new List<int>();
			for(int i = 0; i < nCases.Length && !m_cancel; i++)
			{
				bProcessError |= Duplicates().Any();
				if(!bValidateOnly && bGenerate)
				{
					// GenerateModel takes no case number, so each iteration rebuilds the same XLP
					// table.
					GenerateModel(strModelGen, nSolution, ref bProcessError);
					generated.Add(nCases[i]);
				}
				// Pumps the message queue so a queued CancelCurrentTask can run; the flag stops
				// the loop before the next case.
				Application.DoEvents();
			}
			nGeneratedCases = generated.ToArray();
			// One entry per generated case, each the name of the last XLP table; with nothing
			// generated the lambda never runs, so a null m_xlp is not read.
			strNewTables = generated.Select(nCase => m_xlp.TableName).ToArray();
		}

		public void GetTableData(string strTableName, int nCase, ref string[,] strArray, ref int nRow, ref int nCol)
		{
			DataTable table = m_model.Tables[strTableName];
			// A missing table name gives null from the indexer, so this throws.
			strArray = new string[nRow = table.Rows.Count, nCol = table.Columns.Count];
			for(int i = 0; i < nRow; i++)
				for(int j = 0; j < nCol; j++)
					strArray[i, j] = table.Rows[i][j].ToString();
		}

		public void GetModelListData(string strData, ref string[] strList, ref int nData)
		{
			strList = m_model.Tables[strData].Rows.Cast<DataRow>().Select(row => row[0].ToString()).ToArray();
			nData = strList.Length;
		}

		public void DestroyXLPObject()
		{
			if(m_xlp != null)
				m_model.Tables.Remove(m_xlp);
			m_xlp = null;
		}

		public void CancelCurrentTask()
		{
			m_cancel = true;
		}

		private string[] Duplicates()
		{
			// Groups each non-XLP table's rows by column 0 and reports each repeated key once;
			// CASE numbers 1, 2, 1, 2 give "CASE: duplicate row 1" and "CASE: duplicate row 2".
			return m_model.Tables.Cast<DataTable>().Where(table => table != m_xlp).SelectMany(table => table.Rows.Cast<DataRow>().GroupBy(row => row[0]).Where(rows => rows.Count() > 1).Select(rows => table.TableName + ": duplicate row " + rows.Key)).ToArray();
		}
	}
}
