/*
 * The first step of the new-task wizard, built on the selection window but with the project option
 * forced on and finishable. Both constructors and OnLoad keep Back disabled, and OnHelp chooses a
 * help keyword by project language.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using NationalInstruments.VSDesigner.VS;
using NationalInstruments.VSDesigner.VS.VsProject;

namespace NationalInstruments.DAQmx.Common
{
	[CLSCompliant(false)]
	public class NewDAQmxTaskStepWindow : SelectDAQmxItemStepWindow
	{
        private const string CppHelpKeyword = "FCreateDAQTaskCPP";
		private const string DotNETHelpKeyword = "FCreateDAQTaskNET";

		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Without a global task list, the base OnLoad disables the global option and shows its
        /// no-items label.
        /// </summary>
        public NewDAQmxTaskStepWindow() : base()
        {
            InitializeComponent();
            this.BackButton.Enabled = false;
        }
        
        /// <summary>
        /// The class list passed to the base is null, so only the global list is supplied.
        /// </summary>
        public NewDAQmxTaskStepWindow(String[] globalTaskList) : base(null, globalTaskList)
        {
            InitializeComponent();
            this.BackButton.Enabled = false;
        }

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

        #region Wizard Step Window Overrides
        
        /// <summary>
        /// The base OnLoad runs first and may disable the project option when the class list is
        /// empty. The lines after it override that, so the project option is always available and
        /// Finish is enabled even with nothing selected. SyncUIState then enables the class list
        /// combo box.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _projectRadioButton.Enabled = true;
            _projectRadioButton.Checked = true;
            _noItemsLabel.Visible = false;
            FinishButton.Enabled = true;
            // This is the first step, so Back stays disabled as the constructors left it.
            BackButton.Enabled = false;
            SyncUIState();
        }

		#endregion

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._projectRadioButton.Name = "_projectRadioButton";
			this._projectRadioButton.TabStop = false;
			this._globalTaskLabel.Name = "_globalTaskLabel";
			this._globalTaskLabel.Size = new System.Drawing.Size(100, 16);
			this._globalTaskLabel.TabIndex = 6;
			this._globalTaskLabel.Text = "Copy Global Task:";
			this._classListComboBox.Location = new System.Drawing.Point(104, 144);
			this._classListComboBox.Name = "_classListComboBox";
			this._classListComboBox.Size = new System.Drawing.Size(280, 21);
			this._classListComboBox.Visible = false;
			this._itemLabel.Name = "_itemLabel";
			this._itemLabel.TabIndex = 5;
			this._itemLabel.Text = "New Item";
			this._noItemsLabel.Name = "_noItemsLabel";
			this._nextButton.Name = "_nextButton";
			this._nextButton.TabIndex = 0;
			this._helpButton.Name = "_helpButton";
			this._helpButton.TabIndex = 3;
			this._backButton.Name = "_backButton";
			this._backButton.TabIndex = 4;
			this._finishButton.Name = "_finishButton";
			this._finishButton.TabIndex = 1;
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.TabIndex = 2;
			this._wizardTitle.Name = "_wizardTitle";
			this._wizardTitle.Text = "New DAQmx Task";
			this._wizardDescription.Name = "_wizardDescription";
			this._wizardDescription.Text = "Select what type of DAQmx task you want to add to your project.";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(496, 376);
			this.Name = "NewDAQmxTaskStepWindow";

		}
		#endregion

		/// <summary>
		/// C# or VB is tested after C++, so its keyword wins if both tests are true.
		/// </summary>
		public override void OnHelp()
		{
			string helpKeyword = null;
			VsProject project = new VsProject(VsDTE.ActiveProject);

			if(project.IsVc)
			{
				helpKeyword = CppHelpKeyword;
			}
			if(project.IsCSharp || project.IsVB)
			{
				helpKeyword = DotNETHelpKeyword;
			}

			VsDTE.DisplayTopicFromF1Keyword(helpKeyword);
		}
	}
}
