using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using qif_file_viewer;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the real qifcsvForm as Main does and shows it; every modal dialog it opens is answered
/// from Application.Idle: the About dialog by its button, DecisionBox by AccountChoice (null closes
/// it), a message box by OK (its text kept in Messages), the save dialog by its Save button unless
/// CancelSaveDialog, any other dialog by Cancel (a file dialog's FileName is set beforehand).
/// </summary>
sealed class FormDriver : IDisposable
{
	public readonly qifcsvForm Form;
	public readonly List<string> Answered = new List<string>();
	public readonly List<string> Messages = new List<string>();
	public string AccountChoice = "buttonBank";
	public bool CancelSaveDialog;
	public Action<AboutDialog> OnAbout;

	public FormDriver()
	{
		Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
		Application.Idle += Answer;
		Form = new qifcsvForm();
		Form.Show();
	}

	void Answer(object sender, EventArgs e)
	{
		foreach (Form dialog in new ArrayList(Application.OpenForms))
		{
			if (! dialog.Modal || ! dialog.Visible)
				continue;
			string name = dialog.GetType().Name;
			Answered.Add(name + (Form != null && Form.Visible ? " over main window" : " before main window"));
			if (dialog is AboutDialog)
			{
				if (OnAbout != null) OnAbout((AboutDialog)dialog);
				Find<Button>(dialog, "OKButton").PerformClick();
			}
			else if (dialog is DecisionBox && AccountChoice != null)
				Find<Button>(dialog, AccountChoice).PerformClick();
			else if (name == "MessageBoxForm")
			{
				Messages.Add((string)Field(dialog, "msgbox_text"));
				dialog.DialogResult = DialogResult.OK;
			}
			else if (dialog.Text == "Save As" && ! CancelSaveDialog)
				dialog.Controls.OfType<Button>().Single(button => button.Text == "Save").PerformClick();
			else
				dialog.DialogResult = DialogResult.Cancel;
		}
	}

	public static T Find<T>(Control parent, string name) where T : Control
	{
		return (T)parent.Controls.Find(name, true)[0];
	}

	static object Field(object owner, string name)
	{
		return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
	}

	public void Click(string buttonName)
	{
		Find<Button>(Form, buttonName).PerformClick();
	}

	public void Open(string buttonName, string path)
	{
		((FileDialog)Field(Form, "openFileDialog")).FileName = path;
		Click(buttonName);
	}

	public void Save(string path)
	{
		((FileDialog)Field(Form, "saveFileDialog")).FileName = path;
		Click("buttonSave");
	}

	public DataTable Grid
	{
		get { return ((DataView)Find<DataGrid>(Form, "dataGrid").DataSource).Table; }
	}

	public string Status
	{
		get { return Find<TextBox>(Form, "textBoxResults").Text; }
	}

	public static string TempFile(string extension, string text)
	{
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
		if (text != null) File.WriteAllText(path, text);
		return path;
	}

	/// <summary>Sets an appSettings key in the test process's own config file.</summary>
	public static void SetSetting(string key, string value)
	{
		ExeConfigurationFileMap map = new ExeConfigurationFileMap();
		map.ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
		Configuration config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
		config.AppSettings.Settings[key].Value = value;
		config.Save();
		// Mono's RefreshSection does nothing, so its cached configuration is dropped instead.
		object configSystem = typeof(ConfigurationManager).GetProperty("ConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null, null);
		configSystem.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(configSystem, null);
	}

	public void Dispose()
	{
		Application.Idle -= Answer;
		Form.Dispose();
	}
}
