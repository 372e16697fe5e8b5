/*
 * Drives the wizard step windows as real Windows Forms. Each step is shown after
 * InitializeWizardSettings, and its controls are looked up by name. Labels are clicked through the
 * protected OnClick. Results are read from WizardSettings and DialogResult.
 * SelectDAQmxItemStepWindow takes project task names and global task names. NewDAQmxTaskStepWindow
 * takes only global names and is handled as a SelectDAQmxItemStepWindow. Help text is written to
 * the console through VsDTE and captured there.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Xunit;

namespace NationalInstruments.DAQmx.Common.Tests
{
	public class WizardStepTests
	{
		/// <summary>
		/// The global step below is expected to save "Current" without an explicit choice.
		/// </summary>
		private static readonly string[] GlobalTasks = { "Voltage", "Current" };

		[Fact]
		public void SelectStepSavesTheChosenProjectOrGlobalTask()
		{
			SelectDAQmxItemStepWindow projectStep = Show(new SelectDAQmxItemStepWindow(new[] { "AcquireTask", "OutputTask" }, GlobalTasks));
			Assert.Equal(SelectDAQmxItemStepWindow.TaskType.Project, projectStep.WizardSettings[SelectDAQmxItemStepWindow.TaskTypeSetting]);
			// Finish closes the step with DialogResult.Yes and saves the first project task.
			projectStep.FinishButton.PerformClick();

			SelectDAQmxItemStepWindow globalStep = Show(new SelectDAQmxItemStepWindow(new[] { "AcquireTask" }, GlobalTasks));
			Find<RadioButton>(globalStep, "_globalRadioButton").Checked = true;
			// Next closes with DialogResult.OK and saves the global choice.
			globalStep.NextButton.PerformClick();

			// Each step keeps its own WizardSettings, so both can be checked after both steps have
			// closed.
			Assert.Equal(DialogResult.Yes, projectStep.DialogResult);
			Assert.Equal(SelectDAQmxItemStepWindow.TaskType.Project, projectStep.WizardSettings[SelectDAQmxItemStepWindow.TaskTypeSetting]);
			Assert.Equal("AcquireTask", projectStep.WizardSettings[SelectDAQmxItemStepWindow.SelectedItemSetting]);
			Assert.Equal(DialogResult.OK, globalStep.DialogResult);
			Assert.Equal(SelectDAQmxItemStepWindow.TaskType.Global, globalStep.WizardSettings[SelectDAQmxItemStepWindow.TaskTypeSetting]);
			Assert.Equal("Current", globalStep.WizardSettings[SelectDAQmxItemStepWindow.SelectedItemSetting]);
		}

		[Fact]
		public void SelectStepOffersOnlyTheSourcesThatHaveTasks()
		{
			SelectDAQmxItemStepWindow noGlobal = Show(new SelectDAQmxItemStepWindow(new[] { "AcquireTask" }, new string[0]));
			SelectDAQmxItemStepWindow noProject = Show(new SelectDAQmxItemStepWindow(new string[0], GlobalTasks));
			// Null lists are expected to behave like empty ones, leaving nothing to choose.
			SelectDAQmxItemStepWindow neither = Show(new SelectDAQmxItemStepWindow(null, null));
			try
			{
				// With no global tasks, clicking the global label cannot select the disabled
				// option, so the project option stays checked.
				Assert.False(Find<RadioButton>(noGlobal, "_globalRadioButton").Enabled);
				Assert.True(Find<Label>(noGlobal, "_noItemsAvailableLabel").Visible);
				Click(Find<Label>(noGlobal, "_globalTaskLabel"));
				Assert.True(Find<RadioButton>(noGlobal, "_projectRadioButton").Checked);
				Assert.True(noGlobal.FinishButton.Enabled);

				// With no project tasks the global option starts checked, and clicking the item
				// label does not switch away from it.
				Assert.True(Find<RadioButton>(noProject, "_globalRadioButton").Checked);
				Assert.True(Find<ComboBox>(noProject, "_globalDAQmxTaskListComboBox").Enabled);
				Click(Find<Label>(noProject, "_itemLabel"));
				Assert.True(Find<RadioButton>(noProject, "_globalRadioButton").Checked);

				Assert.False(neither.NextButton.Enabled);
				Assert.False(neither.FinishButton.Enabled);
			}
			finally
			{
				// The windows are closed even when an assertion fails.
				noGlobal.Close();
				noProject.Close();
				neither.Close();
			}
		}

		[Fact]
		public void ClickingALabelChecksItsEnabledOption()
		{
			SelectDAQmxItemStepWindow step = Show(new SelectDAQmxItemStepWindow(new[] { "AcquireTask" }, GlobalTasks));
			Click(Find<Label>(step, "_globalTaskLabel"));
			Assert.True(Find<RadioButton>(step, "_globalRadioButton").Checked);
			// Checking one option disables the other option's combo box.
			Assert.False(Find<ComboBox>(step, "_classListComboBox").Enabled);
			Click(Find<Label>(step, "_itemLabel"));
			Assert.True(Find<RadioButton>(step, "_projectRadioButton").Checked);
			Assert.False(Find<ComboBox>(step, "_globalDAQmxTaskListComboBox").Enabled);
			step.Close();
		}

		[Fact]
		public void NewTaskStepAddsANewItemOrCopiesAGlobalTask()
		{
			NewDAQmxTaskStepWindow newItem = Show(new NewDAQmxTaskStepWindow(GlobalTasks));
			Assert.True(Find<RadioButton>(newItem, "_projectRadioButton").Checked);
			Assert.True(newItem.FinishButton.Enabled);
			// Back is disabled on this step.
			Assert.False(newItem.BackButton.Enabled);
			newItem.FinishButton.PerformClick();

			NewDAQmxTaskStepWindow copy = Show(new NewDAQmxTaskStepWindow(GlobalTasks));
			Click(Find<Label>(copy, "_globalTaskLabel"));
			Find<ComboBox>(copy, "_globalDAQmxTaskListComboBox").SelectedItem = "Voltage";
			copy.FinishButton.PerformClick();

			// Next saves a global copy; Back returns to the step, where New Item is then chosen.
			NewDAQmxTaskStepWindow changed = Show(new NewDAQmxTaskStepWindow(GlobalTasks));
			Click(Find<Label>(changed, "_globalTaskLabel"));
			// Saves the global settings first, so the Finish below must drop the saved item key
			// when New Item is chosen.
			changed.SaveWizardSettings();
			Click(Find<Label>(changed, "_itemLabel"));
			changed.FinishButton.PerformClick();

			Assert.Equal(SelectDAQmxItemStepWindow.TaskType.Project, newItem.WizardSettings[SelectDAQmxItemStepWindow.TaskTypeSetting]);
			// The key must be absent, not just null.
			Assert.False(newItem.WizardSettings.Contains(SelectDAQmxItemStepWindow.SelectedItemSetting));
			Assert.Equal(SelectDAQmxItemStepWindow.TaskType.Global, copy.WizardSettings[SelectDAQmxItemStepWindow.TaskTypeSetting]);
			Assert.Equal("Voltage", copy.WizardSettings[SelectDAQmxItemStepWindow.SelectedItemSetting]);
			Assert.Equal(SelectDAQmxItemStepWindow.TaskType.Project, changed.WizardSettings[SelectDAQmxItemStepWindow.TaskTypeSetting]);
			Assert.False(changed.WizardSettings.Contains(SelectDAQmxItemStepWindow.SelectedItemSetting));
		}

		[Theory]
		[InlineData("Task.vcxproj", "FDAQUserCodeCPP", "FCreateDAQTaskCPP")]
		[InlineData("Task.csproj", "FDAQUserControlNET", "FCreateDAQTaskNET")]
		[InlineData("Task.vbproj", "FDAQUserControlNET", "FCreateDAQTaskNET")]
		public void HelpShowsTheTopicForTheProjectsLanguage(string projectFile, string selectKeyword, string newKeyword)
		{
			// The keyword depends on the project file's extension, and C# and VB share the .NET
			// topics.
			TestDriver.OpenProject(projectFile);
			Assert.Equal("Help topic: " + selectKeyword, Help(new SelectDAQmxItemStepWindow(new[] { "AcquireTask" }, GlobalTasks)));
			Assert.Equal("Help topic: " + newKeyword, Help(new NewDAQmxTaskStepWindow(GlobalTasks)));
		}

		/// <summary>
		/// Shows the step as the wizard does, after initializing its settings.
		/// </summary>
		private static T Show<T>(T step) where T : SelectDAQmxItemStepWindow
		{
			step.InitializeWizardSettings();
			step.Show();
			return step;
		}

		private static string Help(SelectDAQmxItemStepWindow step)
		{
			// Console output is redirected to capture the help line, and the original writer is
			// restored in finally even if the click throws.
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				Show(step);
				Find<Button>(step, "_helpButton").PerformClick();
			}
			finally
			{
				Console.SetOut(console);
				step.Close();
			}
			// Trim drops the newline that WriteLine adds.
			return output.ToString().Trim();
		}

		private static T Find<T>(Form step, string name) where T : Control
		{
			// The string indexer searches only the form's direct child controls and returns null
			// for a missing name. A control of another type throws InvalidCastException.
			return (T)step.Controls[name];
		}

		private static void Click(Control control)
		{
			// Label has no PerformClick, so the protected OnClick is invoked through reflection,
			// raising Click as a user's click would.
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
		}
	}
}
