using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using qif_file_viewer;
using Xunit;

public class JobTests
{
	[Fact]
	public void StartShowsAboutDialogModallyBeforeTheMainWindow()
	{
		using (FormDriver driver = new FormDriver())
		{
			Assert.Equal(new[] { "AboutDialog before main window" }, driver.Answered);
			foreach (string name in new[] { "dataGrid", "buttonOpenQIF", "buttonOpenCSV", "buttonSave", "buttonAbout", "groupBoxAccountType", "textBoxFileName" })
				Assert.True(driver.Form.Controls.Find(name, true)[0].Visible, name);
		}
	}
}
