using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace NationalInstruments.VSDesigner.UI
{
	/// <summary>
	/// A wizard step that lets the user choose an item from a list of classes. The wizard calls
	/// InitializeWizardSettings before it shows the step, and reads WizardSettings after the step
	/// closes: Next closes it with DialogResult.OK, Finish with DialogResult.Yes, Back with
	/// DialogResult.Retry and Cancel with DialogResult.Cancel.
	/// </summary>
	public class SelectItemStepWindow : Form
	{
		protected Label _wizardTitle;
		protected Label _wizardDescription;
		protected Label _itemLabel;
		protected ComboBox _classListComboBox;
		protected Label _noItemsLabel;
		protected Button _nextButton;
		protected Button _backButton;
		protected Button _finishButton;
		protected Button _cancelButton;
		protected Button _helpButton;

		private Hashtable _wizardSettings = new Hashtable();

		/// <summary>
		/// Constructor for an empty class list
		/// </summary>
		public SelectItemStepWindow() : this(null)
		{
		}

		/// <summary>
		/// Constructor given the class list to choose from; the first class is selected.
		/// </summary>
		/// <param name="classList">Class list, or null for none</param>
		public SelectItemStepWindow(string[] classList)
		{
			InitializeComponent();
			if (classList != null)
			{
				_classListComboBox.Items.AddRange(classList);
			}
			if (_classListComboBox.Items.Count > 0)
			{
				_classListComboBox.SelectedIndex = 0;
			}
			_noItemsLabel.Visible = _classListComboBox.Items.Count == 0;
		}

		/// <summary>The wizard's Next button</summary>
		public Button NextButton
		{
			get { return _nextButton; }
		}

		/// <summary>The wizard's Back button</summary>
		public Button BackButton
		{
			get { return _backButton; }
		}

		/// <summary>The wizard's Finish button</summary>
		public Button FinishButton
		{
			get { return _finishButton; }
		}

		#region Wizard methods

		/// <summary>
		/// The settings of the wizard, by key
		/// </summary>
		public IDictionary WizardSettings
		{
			get { return _wizardSettings; }
		}

		/// <summary>
		/// Gives a wizard setting its default; a setting that already has a value keeps it.
		/// </summary>
		protected void AddWizardSetting(string key, object value)
		{
			if (!_wizardSettings.Contains(key))
			{
				_wizardSettings[key] = value;
			}
		}

		/// <summary>
		/// Records the value the user has chosen for a wizard setting.
		/// </summary>
		protected void UpdateWizardSetting(string key, object value)
		{
			_wizardSettings[key] = value;
		}

		/// <summary>
		/// Gives the settings of this step their defaults; the wizard calls it before it shows the
		/// step.
		/// </summary>
		public virtual void InitializeWizardSettings()
		{
		}

		/// <summary>
		/// Saves the settings that the user has chosen in this step.
		/// </summary>
		public virtual void SaveWizardSettings()
		{
		}

		/// <summary>
		/// Shows the help for this step.
		/// </summary>
		public virtual void OnHelp()
		{
		}

		#endregion

		#region UI actions

		private void _helpButton_Click(object sender, EventArgs e)
		{
			OnHelp();
		}

		private void _nextButton_Click(object sender, EventArgs e)
		{
			SaveWizardSettings();
			CloseStep(DialogResult.OK);
		}

		private void _finishButton_Click(object sender, EventArgs e)
		{
			SaveWizardSettings();
			CloseStep(DialogResult.Yes);
		}

		private void _backButton_Click(object sender, EventArgs e)
		{
			CloseStep(DialogResult.Retry);
		}

		private void _cancelButton_Click(object sender, EventArgs e)
		{
			CloseStep(DialogResult.Cancel);
		}

		private void CloseStep(DialogResult result)
		{
			this.DialogResult = result;
			this.Close();
		}

		#endregion

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._wizardTitle = new System.Windows.Forms.Label();
			this._wizardDescription = new System.Windows.Forms.Label();
			this._itemLabel = new System.Windows.Forms.Label();
			this._classListComboBox = new System.Windows.Forms.ComboBox();
			this._noItemsLabel = new System.Windows.Forms.Label();
			this._helpButton = new System.Windows.Forms.Button();
			this._backButton = new System.Windows.Forms.Button();
			this._nextButton = new System.Windows.Forms.Button();
			this._finishButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _wizardTitle
			// 
			this._wizardTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
			this._wizardTitle.Location = new System.Drawing.Point(16, 16);
			this._wizardTitle.Name = "_wizardTitle";
			this._wizardTitle.Size = new System.Drawing.Size(464, 20);
			this._wizardTitle.TabIndex = 10;
			// 
			// _wizardDescription
			// 
			this._wizardDescription.Location = new System.Drawing.Point(16, 44);
			this._wizardDescription.Name = "_wizardDescription";
			this._wizardDescription.Size = new System.Drawing.Size(464, 32);
			this._wizardDescription.TabIndex = 11;
			// 
			// _itemLabel
			// 
			this._itemLabel.Location = new System.Drawing.Point(108, 120);
			this._itemLabel.Name = "_itemLabel";
			this._itemLabel.Size = new System.Drawing.Size(76, 16);
			this._itemLabel.TabIndex = 12;
			// 
			// _classListComboBox
			// 
			this._classListComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._classListComboBox.Location = new System.Drawing.Point(107, 144);
			this._classListComboBox.Name = "_classListComboBox";
			this._classListComboBox.Size = new System.Drawing.Size(280, 21);
			this._classListComboBox.TabIndex = 0;
			// 
			// _noItemsLabel
			// 
			this._noItemsLabel.Location = new System.Drawing.Point(208, 120);
			this._noItemsLabel.Name = "_noItemsLabel";
			this._noItemsLabel.Size = new System.Drawing.Size(160, 16);
			this._noItemsLabel.TabIndex = 13;
			this._noItemsLabel.Text = "(There are no items available.)";
			// 
			// _helpButton
			// 
			this._helpButton.Location = new System.Drawing.Point(16, 336);
			this._helpButton.Name = "_helpButton";
			this._helpButton.Size = new System.Drawing.Size(75, 23);
			this._helpButton.TabIndex = 5;
			this._helpButton.Text = "Help";
			this._helpButton.Click += new System.EventHandler(this._helpButton_Click);
			// 
			// _backButton
			// 
			this._backButton.Location = new System.Drawing.Point(168, 336);
			this._backButton.Name = "_backButton";
			this._backButton.Size = new System.Drawing.Size(75, 23);
			this._backButton.TabIndex = 6;
			this._backButton.Text = "< Back";
			this._backButton.Click += new System.EventHandler(this._backButton_Click);
			// 
			// _nextButton
			// 
			this._nextButton.Location = new System.Drawing.Point(248, 336);
			this._nextButton.Name = "_nextButton";
			this._nextButton.Size = new System.Drawing.Size(75, 23);
			this._nextButton.TabIndex = 7;
			this._nextButton.Text = "Next >";
			this._nextButton.Click += new System.EventHandler(this._nextButton_Click);
			// 
			// _finishButton
			// 
			this._finishButton.Location = new System.Drawing.Point(328, 336);
			this._finishButton.Name = "_finishButton";
			this._finishButton.Size = new System.Drawing.Size(75, 23);
			this._finishButton.TabIndex = 8;
			this._finishButton.Text = "Finish";
			this._finishButton.Click += new System.EventHandler(this._finishButton_Click);
			// 
			// _cancelButton
			// 
			this._cancelButton.Location = new System.Drawing.Point(408, 336);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(75, 23);
			this._cancelButton.TabIndex = 9;
			this._cancelButton.Text = "Cancel";
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// SelectItemStepWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(496, 376);
			this.Controls.Add(this._wizardTitle);
			this.Controls.Add(this._wizardDescription);
			this.Controls.Add(this._itemLabel);
			this.Controls.Add(this._classListComboBox);
			this.Controls.Add(this._noItemsLabel);
			this.Controls.Add(this._helpButton);
			this.Controls.Add(this._backButton);
			this.Controls.Add(this._nextButton);
			this.Controls.Add(this._finishButton);
			this.Controls.Add(this._cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectItemStepWindow";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
