/*
 * Wraps a Windows Forms main form as a COM object that native code can host inside its own window.
 * Init builds the form from a native parent handle and returns the form's handle. The form's Load
 * handler then makes it borderless, reparents it into the parent window, sizes it to that window
 * and hides it. Show, IsVisible and Refresh tolerate a missing form, but SetParent, Automation and
 * the INewMG members forward straight to it and need a successful Init first.
 */
using Belnelia.SupplyChain.PIMS.PimsModelLibraryForms;
using Belnelia.SupplyChain.PIMS.PimsModelData.Delegates;

using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PimsModelLibraryFormsWrapper
{
	/// <summary>
	/// Native callers bind this IUnknown-based interface by vtable slot in declaration order, so
	/// reordering or inserting members breaks existing clients.
	/// </summary>
	[Guid("60983f10-72cf-11dd-ad8b-0800200c9a66")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IView
	{
		IntPtr Init(IntPtr parent);
		void Show(bool visible);
		void Refresh();
		bool IsVisible();
	}

	/// <summary>
	/// With no class interface generated, COM clients reach this object only through its declared
	/// interfaces.
	/// </summary>
	[Guid("0B997317-7E26-4673-8C71-1F710BA57276")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class View : IView, INewMG
	{
		/// <summary>
		/// Stays null until Init is called with a non-zero parent.
		/// </summary>
		private PimsModelLibraryMainForm m_view;

		[DllImport("user32.dll")]
		static extern int SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
		[DllImport("user32.dll")]
		static extern int SetWindowPos(IntPtr hWnd, IntPtr hWndInserAfter, int x, int y, int cx, int cy, uint uFlags);

		/// <summary>
		/// Sequential layout of four ints matches the Win32 RECT that GetWindowRect fills.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

		[DllImport("user32.dll")]
		static extern int GetWindowRect(IntPtr hwnd, ref RECT rc);

		/// <summary>
		/// A zero parent returns IntPtr.Zero and creates no form, leaving any earlier form in
		/// place.
		/// </summary>
		public IntPtr Init(IntPtr parent)
		{
			if(parent != IntPtr.Zero)
			{
				m_view = new PimsModelLibraryMainForm(parent);
				m_view.Load -= new System.EventHandler(View_Load);
				m_view.Load += new System.EventHandler(View_Load);
				// Reading Handle forces WinForms to create the native window so a usable handle
				// can go back to the caller.
				return m_view.Handle;
			}

			return IntPtr.Zero;
		}

		public void Show(bool visible)
		{
			if(m_view != null)
				m_view.Visible = visible;
		}
    
		public bool IsVisible()
		{
			// The IsDisposed check makes this false once the form has been closed, even though the
			// reference is kept.
			return (m_view != null) && (!m_view.IsDisposed) && (m_view.Visible);
		}

		public void Refresh()
		{
			if(m_view!=null)
				m_view.Refresh();
		}

		/// <summary>
		/// Only sets the parent while none is recorded, so a later call cannot move an embedded
		/// form; the form handle is returned either way.
		/// </summary>
		public long SetParent(long parent)
		{
			if(m_view.PParent == IntPtr.Zero)
				m_view.PParent = (IntPtr)parent;

			return (long)m_view.Handle;
		}

		/// <summary>
		/// Without a recorded parent the form keeps its normal border and is not embedded.
		/// </summary>
		protected void View_Load(object sender, System.EventArgs arg)
		{
			if(m_view.PParent != IntPtr.Zero)
			{
				m_view.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;

				RECT rc = new RECT();
				GetWindowRect(m_view.PParent, ref rc);
				
				SetParent(m_view.Handle, m_view.PParent);
				// SWP_NOZORDER (0x0004) makes the insert-after argument ignored; a 800x600 parent
				// gives a form at 0,0 sized 797x597.
				SetWindowPos(m_view.Handle, m_view.PParent, 0, 0, rc.right - rc.left - 3, rc.bottom - rc.top - 3, 0x0004);

				// The embedded form starts hidden; callers reveal it with Show(true).
				m_view.Visible = false;
			}
		}
		public bool Automation
		{
			get {return m_view.Automation;}
			set {m_view.Automation = value;}
		}

		#region Implements INewMG
		/// <summary>
		/// Each INewMG member passes its arguments unchanged to the form, which fills any ref
		/// parameters.
		/// </summary>
		public void LaunchForm(string inModelName, string inFullModelPath, bool bShowForm)
		{
			m_view.LaunchForm(inModelName, inFullModelPath, bShowForm);
		}

		public void CloseForm()
		{
			m_view.CloseForm();
		}

		public void LoadData(ref int[] nCases, ref bool bLoadError, bool bReloadAll)
		{
			m_view.LoadData(ref nCases, ref bLoadError, bReloadAll);
		}

		public void LoadCases(Boolean bReloadAll, Boolean settingMarkDuplicateRowsColsAsErrors, String strSetFile, string[] strCaseFiles, string[] strCaseSheets, ref int[] nCases, ref bool bLoadError)
		{
			m_view.LoadCases(bReloadAll, settingMarkDuplicateRowsColsAsErrors, strSetFile, strCaseFiles, strCaseSheets, ref nCases, ref bLoadError);
		}

		public void GetBasicModelInfo(ref string modelName, ref string[] title, ref int[] number, ref int[] loadSol, ref int[] loadXlp, ref int[] saveSol, ref int[] saveXlp, ref int[] modifies, ref string[] period, ref int[] generate, ref int[] generateKeyword, ref int[] fbrKeyword, ref int[] expertKeyword, ref int[] settingOffset, ref string[] settingName, ref string[] settingText, ref double[] settingValue, ref string[] tableXML)
		{
			m_view.GetBasicModelInfo(ref modelName, ref title, ref number, ref loadSol, ref loadXlp, ref saveSol, ref saveXlp, ref modifies, ref period, ref generate, ref generateKeyword, ref fbrKeyword, ref expertKeyword, ref settingOffset, ref settingName, ref settingText, ref settingValue, ref tableXML);
		}

		public void ValidateModel(bool bCreateLog, bool bShowLog, string sLogName, ref bool bValidateError, ref string[] strNewTables)
		{
			m_view.ValidateModel(bCreateLog, bShowLog, sLogName, ref bValidateError, ref strNewTables);
		}

		public void GenerateModel(string[] strModelGen, int nSolution, ref bool bGenerateError)
		{
			m_view.GenerateModel(strModelGen, nSolution, ref bGenerateError);
		}

		public void ProcessCases(int[] nCases, string[] strModelGen, int nSolution, bool bValidateOnly, bool bGenerate, bool bSolve, bool bApplyPenalties, ref bool bProcessError, ref string[] strNewTables, ref int[] nGeneratedCases)
		{
			m_view.ProcessCases(nCases, strModelGen, nSolution, bValidateOnly, bGenerate, bSolve, bApplyPenalties, ref bProcessError, ref strNewTables, ref nGeneratedCases);
		}

		public void GetTableData(string strTableName, int nCase, ref string[,] strArray, ref int nRow, ref int nCol)
		{
			m_view.GetTableData(strTableName, nCase, ref strArray, ref nRow, ref nCol);
		}

		public void GetModelListData(string strData, ref string[] strList, ref int nData)
		{
			m_view.GetModelListData(strData, ref strList, ref nData);
		}

		public void DestroyXLPObject()
		{
			m_view.DestroyXLPObject();
		}

		public void CancelCurrentTask()
		{
			m_view.CancelCurrentTask();
		}
		#endregion Implements INewMG
	}
}
