/*
 * A wizard step that lets the user reference either a task from the project's class list or a
 * global task from a list given to the constructor. Radio button changes and clicks on their
 * labels lead to SyncUIState, which enables the combo box for the checked option. OnLoad fills the
 * global list, disables options that have no items, and disables Finish and Next when neither
 * option is usable. SaveWizardSettings writes the TASK_TYPE and SELECTED_ITEM settings that
 * InitializeWizardSettings seeded with Project.
 */
#region Using directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using NationalInstruments.VSDesigner.VS;
using NationalInstruments.VSDesigner.UI;
using NationalInstruments.VSDesigner.VS.VsProject;

#endregion

namespace NationalInstruments.DAQmx.Common
{
	[CLSCompliant(false)]
	public class SelectDAQmxItemStepWindow : SelectItemStepWindow
	{
        /// <summary>
        /// The different DAQmx Task Types
        /// </summary>
        public enum TaskType
        {
            Project,
            Global
        }

        /// <summary>
        /// The wizard setting verifying the task type
        /// </summary>
        public const string TaskTypeSetting = "TASK_TYPE";
        /// <summary>
        /// The wizard setting verifying the item selected
        /// </summary>
        public const string SelectedItemSetting = "SELECTED_ITEM";

        /// <summary>
        /// A null or empty list makes OnLoad disable the global option.
        /// </summary>
        private String[] _globalDAQmxTaskList;

        /// <summary>
        /// Protected so a subclass can force this option on in its own OnLoad.
        /// </summary>
        protected RadioButton _projectRadioButton;
        private System.Windows.Forms.Label _noItemsAvailableLabel;
        private RadioButton _globalRadioButton;
        private System.Windows.Forms.ComboBox _globalDAQmxTaskListComboBox;
        protected Label _globalTaskLabel;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor for an empty task list
        /// </summary>
		public SelectDAQmxItemStepWindow() 
        {
			InitializeComponent();
		}

        /// <summary>
        /// Constructor given the class list from the project and the global task list
        /// </summary>
        /// <param name="classList">Class List from the project</param>
        /// <param name="globalDAQmxTaskList">Global tasks</param>
        public SelectDAQmxItemStepWindow(String[] classList, String[] globalDAQmxTaskList) : base(classList)
        {
            InitializeComponent();
            _globalDAQmxTaskList = globalDAQmxTaskList;
        }

        #region Dispose

		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        #endregion

        #region UI actions

        /// <summary>
        /// Switching between the radio buttons raises CheckedChanged on both, so both handlers just
        /// resynchronize.
        /// </summary>
        private void projectRadioButton_CheckedChanged(object sender, System.EventArgs e) 
        {
            SyncUIState();
        } // projectRadioButton_CheckedChanged

        private void globalRadioButton_CheckedChanged(object sender, System.EventArgs e) 
        {
            SyncUIState();
        } // globalRadioButton_CheckedChanged

        /// <summary>
        /// Based on the selection of the step, it will update UI 
        /// based on the step the user has made.
        /// </summary>
        protected void SyncUIState()
        {
            // An option counts only when it is both enabled and checked; otherwise the combo boxes
            // keep their current enabled state.
            if (_globalRadioButton.Enabled && _globalRadioButton.Checked)
            {
                _globalDAQmxTaskListComboBox.Enabled = true;
                _classListComboBox.Enabled = false;
            }
            
            if(_projectRadioButton.Enabled && _projectRadioButton.Checked)
            {
                _classListComboBox.Enabled = true;
                _globalDAQmxTaskListComboBox.Enabled = false;
            }
        } // SyncUIState

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (_globalDAQmxTaskList == null || _globalDAQmxTaskList.Length == 0)
            {
                _noItemsAvailableLabel.Visible = true;
                _globalRadioButton.Enabled = false;
                _globalDAQmxTaskListComboBox.Enabled = false;
            }
            else
            {
                _noItemsAvailableLabel.Visible = false;
                _globalDAQmxTaskListComboBox.Items.AddRange(_globalDAQmxTaskList);
                // The combo box is sorted, so index 0 is the alphabetically first global task.
                _globalDAQmxTaskListComboBox.SelectedIndex = 0;
            }

            // With no project tasks, the global option is checked even when it was just disabled.
            // The check below then catches the case where both options are unusable.
            if (_classListComboBox.Items.Count == 0)
            {
                _projectRadioButton.Enabled = false;
                _globalRadioButton.Checked = true;
            }

            if (!_globalRadioButton.Enabled && !_projectRadioButton.Enabled)
            {
                this.FinishButton.Enabled = false;
                this.NextButton.Enabled = false;
            }

            SyncUIState();
        }

        #endregion       

        #region Wizard methods

        /// <summary>
        /// Initializes the appropriate wizard settings for this wizard step window
        /// </summary>
        public override void InitializeWizardSettings()
        {
            // Seeds the task type as Project before the user saves anything.
            base.InitializeWizardSettings();
            AddWizardSetting(TaskTypeSetting, TaskType.Project);
        }
        
        /// <summary>
        /// Saves the settings that the user has chosen for this wizard step window
        /// </summary>
        public override void SaveWizardSettings()
        {
            // A global option with no selection saves nothing. The project option always saves the
            // Project type, and no item when its list has no selection, as for a new task.
            if (_globalRadioButton.Checked && _globalDAQmxTaskListComboBox.SelectedIndex >= 0)
            {
                // The text of the selected item is saved, not its index.
                UpdateWizardSetting(SelectedItemSetting, _globalDAQmxTaskListComboBox.Items[_globalDAQmxTaskListComboBox.SelectedIndex].ToString());
                UpdateWizardSetting(TaskTypeSetting, TaskType.Global);
                return;
            }
            if (_projectRadioButton.Checked)
            {           
                if (_classListComboBox.SelectedIndex >= 0)
                {
                    UpdateWizardSetting(SelectedItemSetting, _classListComboBox.Items[_classListComboBox.SelectedIndex].ToString());
                }
                else
                {
                    // Removing the key lets a later reader tell that no project item was chosen.
                    WizardSettings.Remove(SelectedItemSetting);
                }
                UpdateWizardSetting(TaskTypeSetting, TaskType.Project);
            }
        }

        #endregion

        /// <summary>
        /// Lets a click on the label select its radio button, but only while that option is
        /// enabled.
        /// </summary>
        private void _globalTaskLabel_Click(object sender, EventArgs e)
        {
            if(_globalRadioButton.Enabled)
            {
                _globalRadioButton.Checked = true;
            }
        }

        private void _itemLabel_Click(object sender, EventArgs e)
        {
            if(_projectRadioButton.Enabled)
            {
                _projectRadioButton.Checked = true;
            }
        }
        
        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this._projectRadioButton = new System.Windows.Forms.RadioButton();
			this._noItemsAvailableLabel = new System.Windows.Forms.Label();
			this._globalRadioButton = new System.Windows.Forms.RadioButton();
			this._globalDAQmxTaskListComboBox = new System.Windows.Forms.ComboBox();
			this._globalTaskLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _classListComboBox
			// 
			this._classListComboBox.Location = new System.Drawing.Point(107, 144);
			this._classListComboBox.Name = "_classListComboBox";
			this._classListComboBox.TabIndex = 0;
			// 
			// _itemLabel
			// 
			this._itemLabel.Name = "_itemLabel";
			this._itemLabel.Size = new System.Drawing.Size(76, 16);
			this._itemLabel.Text = "Project Task:";
			this._itemLabel.Click += new System.EventHandler(this._itemLabel_Click);
			// 
			// _noItemsLabel
			// 
			this._noItemsLabel.Location = new System.Drawing.Point(208, 120);
			this._noItemsLabel.Name = "_noItemsLabel";
			// 
			// _wizardDescription
			// 
			this._wizardDescription.Name = "_wizardDescription";
			this._wizardDescription.Text = "Select which DAQmx task you want the generated code to reference.";
			// 
			// _wizardTitle
			// 
			this._wizardTitle.Name = "_wizardTitle";
			this._wizardTitle.Text = "Select DAQmx Task";
			// 
			// _projectRadioButton
			// 
			this._projectRadioButton.Checked = true;
			this._projectRadioButton.Location = new System.Drawing.Point(88, 120);
			this._projectRadioButton.Name = "_projectRadioButton";
			this._projectRadioButton.Size = new System.Drawing.Size(16, 16);
			this._projectRadioButton.TabIndex = 27;
			this._projectRadioButton.TabStop = true;
			this._projectRadioButton.CheckedChanged += new System.EventHandler(this.projectRadioButton_CheckedChanged);
			// 
			// _noItemsAvailableLabel
			// 
			this._noItemsAvailableLabel.Location = new System.Drawing.Point(208, 200);
			this._noItemsAvailableLabel.Name = "_noItemsAvailableLabel";
			this._noItemsAvailableLabel.Size = new System.Drawing.Size(160, 16);
			this._noItemsAvailableLabel.TabIndex = 31;
			this._noItemsAvailableLabel.Text = "(There are no items available.)";
			// 
			// _globalRadioButton
			// 
			this._globalRadioButton.Location = new System.Drawing.Point(88, 200);
			this._globalRadioButton.Name = "_globalRadioButton";
			this._globalRadioButton.Size = new System.Drawing.Size(16, 16);
			this._globalRadioButton.TabIndex = 29;
			this._globalRadioButton.CheckedChanged += new System.EventHandler(this.globalRadioButton_CheckedChanged);
			// 
			// _globalDAQmxTaskListComboBox
			// 
			this._globalDAQmxTaskListComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._globalDAQmxTaskListComboBox.Location = new System.Drawing.Point(107, 224);
			this._globalDAQmxTaskListComboBox.Name = "_globalDAQmxTaskListComboBox";
			this._globalDAQmxTaskListComboBox.Size = new System.Drawing.Size(280, 21);
			this._globalDAQmxTaskListComboBox.Sorted = true;
			this._globalDAQmxTaskListComboBox.TabIndex = 1;
			// 
			// _globalTaskLabel
			// 
			this._globalTaskLabel.Location = new System.Drawing.Point(108, 200);
			this._globalTaskLabel.Name = "_globalTaskLabel";
			this._globalTaskLabel.Size = new System.Drawing.Size(80, 16);
			this._globalTaskLabel.TabIndex = 28;
			this._globalTaskLabel.Text = "Global Task:";
			this._globalTaskLabel.Click += new System.EventHandler(this._globalTaskLabel_Click);
			// 
			// SelectDAQmxItemStepWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(496, 376);
			this.Controls.Add(this._noItemsAvailableLabel);
			this.Controls.Add(this._globalRadioButton);
			this.Controls.Add(this._globalDAQmxTaskListComboBox);
			this.Controls.Add(this._globalTaskLabel);
			this.Controls.Add(this._projectRadioButton);
			this.Name = "SelectDAQmxItemStepWindow";
			this.Load += new System.EventHandler(this.SelectDAQmxItemStepWindow_Load);
			this.Controls.SetChildIndex(this._itemLabel, 0);
			this.Controls.SetChildIndex(this._noItemsLabel, 0);
			this.Controls.SetChildIndex(this._classListComboBox, 0);
			this.Controls.SetChildIndex(this._projectRadioButton, 0);
			this.Controls.SetChildIndex(this._globalTaskLabel, 0);
			this.Controls.SetChildIndex(this._globalDAQmxTaskListComboBox, 0);
			this.Controls.SetChildIndex(this._globalRadioButton, 0);
			this.Controls.SetChildIndex(this._noItemsAvailableLabel, 0);
			this.ResumeLayout(false);

		}
		#endregion

		private void SelectDAQmxItemStepWindow_Load(object sender, EventArgs e)
		{
		
		}

		/// <summary>
		/// The help keyword is chosen from the active project's language, with C# or VB checked
		/// last.
		/// </summary>
		public override void OnHelp()
		{
			string helpKeyword = null;
			VsProject project = new VsProject(VsDTE.ActiveProject);

			if(project.IsVc)
			{
				helpKeyword = "FDAQUserCodeCPP";
			}
			if(project.IsCSharp || project.IsVB)
			{
				helpKeyword = "FDAQUserControlNET";
			}

			VsDTE.DisplayTopicFromF1Keyword(helpKeyword);
		}
    }
}
