/*
 * Drives the converter's main window through FormDriver and checks what each action shows and
 * writes: the startup About dialog, loading bank and investment QIF and CSV files into the grid,
 * saving as CSV or QIF, the messages for a missing choice or an unreadable file, two appSettings
 * switches and the About dialog's links. Each test builds its own driver inside using, so the Idle
 * handler and the form are released before the next test starts, and tests in this assembly never
 * run side by side.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class JobTests
{
	/// <summary>
	/// Two bank records: a payment of -12.50 whose memo holds a comma, and a deposit written with a
	/// thousands separator whose memo contains price, which the doNotWriteRecordsWithPriceInMemo
	/// setting acts on.
	/// </summary>
	const string BankQif = "!Type:Bank\nD3/14'2001\nPShop\nT-12.50\nMa,b\n^\nD3/15'2001\nT1,040.00\nMprice 5\n^\n";
	/// <summary>
	/// The second row leaves Number, Payee and Memo empty, so its QIF record has only D and T
	/// lines.
	/// </summary>
	const string BankCsv = "Number,Date,Payee,Payment,Deposit,Memo,Category,Unknown,\n101,3/14/2001,Shop,12.50,,lunch,,\n,3/15/2001,,,40.00,,,\n";

	[Fact]
	public void StartShowsAboutDialogModallyBeforeTheMainWindow()
	{
		using (FormDriver driver = new FormDriver())
		{
			// Only the startup About dialog has been answered, and it was shown while the main
			// window was still hidden.
			Assert.Equal(new[] { "AboutDialog before main window" }, driver.Answered);
			foreach (string name in new[] { "dataGrid", "buttonOpenQIF", "buttonOpenCSV", "buttonSave", "buttonAbout", "groupBoxAccountType", "textBoxFileName" })
				Assert.True(driver.Form.Controls.Find(name, true)[0].Visible, name);
		}
	}

	[Fact]
	public void OpenBankQifSplitsTByItsSignAndLocksTheAccountType()
	{
		using (FormDriver driver = new FormDriver())
		{
			string path = FormDriver.TempFile(".qif", BankQif);
			driver.Open("buttonOpenQIF", path);
			DataRowCollection rows = driver.Grid.Rows;
			Assert.Equal(2, rows.Count);
			Assert.Equal(new DateTime(2001, 3, 14), rows[0]["Date"]);
			// T-12.50 lands in Payment without its sign, while the positive T1,040.00 lands in
			// Deposit with its comma kept.
			Assert.Equal("12.50", rows[0]["Payment"]);
			Assert.Equal(DBNull.Value, rows[0]["Deposit"]);
			Assert.Equal("1,040.00", rows[1]["Deposit"]);
			Assert.True(driver.Form.radioButtonBank.Checked);
			// After a QIF load both radio buttons are disabled, so the account type read from the
			// type line cannot be changed.
			Assert.False(driver.Form.radioButtonBank.Enabled || driver.Form.radioButtonInvestment.Enabled);
			Assert.Equal("Added 2 records.", driver.Status);
			Assert.Equal(path, FormDriver.Find<TextBox>(driver.Form, "textBoxFileName").Text);
		}
	}

	[Fact]
	public void OpenInvestmentQifFillsEachCodesColumnAndTAlwaysTotal()
	{
		using (FormDriver driver = new FormDriver())
		{
			driver.Open("buttonOpenQIF", FormDriver.TempFile(".qif", "!Type:Invst\nD1/2'2001\nNBuy\nYACME\nI10\nQ5\nT-50.00\nMmemo\nLcat\n^\n"));
			Assert.True(driver.Form.radioButtonInvestment.Checked);
			// In an investment file T stays in Total with its sign, and each letter code fills its
			// own column: N Activity, Y Investment, I Price, Q Quantity, M Memo, L Category.
			Assert.Equal(new object[] { new DateTime(2001, 1, 2), "Buy", "ACME", "10", "5", "-50.00", "memo", "cat" }, driver.Grid.Rows[0].ItemArray);
		}
	}

	[Fact]
	public void OpenCsvPlacesEachValueByItsHeader()
	{
		using (FormDriver driver = new FormDriver())
		{
			// A CSV has no type line, so the DecisionBox is answered with the investment button.
			driver.AccountChoice = "buttonInvestment";
			driver.Open("buttonOpenCSV", FormDriver.TempFile(".csv", "Date,Activity,Investment,Price,Quantity,Total,Memo,Category,\n1/2/2001,Buy,ACME,10,5,50.00,memo,\n"));
			Assert.Contains("DecisionBox over main window", driver.Answered);
			// The trailing empty Category value becomes DBNull, not an empty string.
			Assert.Equal(new object[] { new DateTime(2001, 1, 2), "Buy", "ACME", "10", "5", "50.00", "memo", DBNull.Value }, driver.Grid.Rows[0].ItemArray);
			// Only some of the account's headers, in another order.
			driver.Open("buttonOpenCSV", FormDriver.TempFile(".csv", "Memo,Date,\nmemo,1/2/2001\n"));
			// Columns missing from the header stay DBNull, while Memo and Date still reach their
			// own columns.
			Assert.Equal(new object[] { new DateTime(2001, 1, 2), DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, "memo", DBNull.Value }, driver.Grid.Rows[0].ItemArray);
		}
	}

	[Fact]
	public void OpenCsvWithAHeaderTheAccountLacksLoadsNothing()
	{
		using (FormDriver driver = new FormDriver())
		{
			// Price is not a bank header and the default choice is bank, so the load is refused.
			driver.Open("buttonOpenCSV", FormDriver.TempFile(".csv", "Number,Price,\n1,2,\n"));
			Assert.StartsWith("File error. Ensure the CSV file has column headers", driver.Messages.Single());
			// The status line then lists the headers the bank account expects.
			Assert.Equal("Number, Date, Payee, Payment, Deposit, Memo, Category, Unknown", driver.Status);
			Assert.Empty(driver.Grid.Columns);
		}
	}

	[Fact]
	public void OpenAFileThatCannotBeOpenedLoadsNothing()
	{
		using (FormDriver driver = new FormDriver())
		{
			// TempFile with null text creates no file, so this path does not exist.
			driver.Open("buttonOpenQIF", FormDriver.TempFile(".qif", null));
			Assert.Equal(new[] { "File error. Ensure file is not opened with any other application and try again." }, driver.Messages);
			Assert.Empty(driver.Grid.Columns);
			Assert.Equal("File name appears here", FormDriver.Find<TextBox>(driver.Form, "textBoxFileName").Text);
			// A failed open leaves the form able to load a file afterwards.
			driver.Open("buttonOpenQIF", FormDriver.TempFile(".qif", BankQif));
			Assert.Equal(2, driver.Grid.Rows.Count);
		}
	}

	[Theory]
	[InlineData(".csv", "false", "Number,Date,Payee,Payment,Deposit,Memo,Category,Unknown,|,3/14/2001 12:00:00 AM,Shop,12.50,,ab,,|,3/15/2001 12:00:00 AM,,,1040.00,price 5,,")]
	[InlineData(".txt", "false", ",3/14/2001 12:00:00 AM,Shop,12.50,,ab,,|,3/15/2001 12:00:00 AM,,,1040.00,price 5,,")]
	[InlineData(".csv", "true", "Number,Date,Payee,Payment,Deposit,Memo,Category,Unknown,|,3/14/2001 12:00:00 AM,Shop,12.50,,ab,,")]
	public void SaveQifAsCsvJoinsEachRecordsValues(string extension, string doNotWriteRecordsWithPriceInMemo, string expectedLines)
	{
		// The setting is written before the driver is built, and the finally block puts it back to
		// false so later tests see the default.
		FormDriver.SetSetting("doNotWriteRecordsWithPriceInMemo", doNotWriteRecordsWithPriceInMemo);
		try
		{
			using (FormDriver driver = new FormDriver())
			{
				driver.Open("buttonOpenQIF", FormDriver.TempFile(".qif", BankQif));
				string saved = FormDriver.TempFile(extension, null);
				driver.Save(saved);
				Assert.Equal(expectedLines.Split('|'), File.ReadAllLines(saved));
			}
		}
		finally
		{
			FormDriver.SetSetting("doNotWriteRecordsWithPriceInMemo", "false");
		}
	}

	[Fact]
	public void SaveCsvAsQifWritesOneCodedLineAField()
	{
		using (FormDriver driver = new FormDriver())
		{
			driver.Open("buttonOpenCSV", FormDriver.TempFile(".csv", BankCsv));
			// The payment is written back as a negative T, and empty fields produce no line at
			// all.
			string[] expected = { "!Type:Bank", "X101", "D3/14'2001", "PShop", "T-12.50", "Mlunch", "^", "D3/15'2001", "T40.00", "^" };
			string saved = null;
			// A file loaded from CSV is written as QIF whichever extension the save path has.
			foreach (string extension in new[] { ".qif", ".csv" })
			{
				saved = FormDriver.TempFile(extension, null);
				driver.Save(saved);
				Assert.Equal(expected, File.ReadAllLines(saved));
			}
			// The date follows the current culture's short date format, so under de-DE the day
			// comes first.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			driver.Save(saved = FormDriver.TempFile(".qif", null));
			// Index 2 is the D line, after the type line and X101.
			Assert.Equal("D14.03'2001", File.ReadAllLines(saved)[2]);
			// A cancelled save dialog writes nothing, not even over the last file saved.
			File.WriteAllText(saved, "kept");
			// The save dialog is now answered with Cancel.
			driver.CancelSaveDialog = true;
			driver.Click("buttonSave");
			Assert.Equal("kept", File.ReadAllText(saved));
		}
	}

	[Fact]
	public void SaveWithNoAccountTypeOrNoFileLoadedAsksForItAndWritesNothing()
	{
		using (FormDriver driver = new FormDriver())
		{
			string saved = FormDriver.TempFile(".csv", null);
			// No account type is chosen yet, so this save only asks for one.
			driver.Save(saved);
			// With an account type but no file loaded.
			driver.Form.radioButtonBank.Checked = true;
			driver.Save(saved);
			Assert.Equal(new[] { "Please select the type of account that was opened using the radio buttons. Then save the file.", "Please open a QIF or CSV file. Then save the file." }, driver.Messages);
			// Neither save created the file, since TempFile with null text never did.
			Assert.False(File.Exists(saved));
		}
	}

	[Fact]
	public void MovePriceTotalFromMemoToFieldsFillsPriceAndTotal()
	{
		FormDriver.SetSetting("movePriceTotalFromMemoToFields", "true");
		try
		{
			using (FormDriver driver = new FormDriver())
			{
				// The second record has no D line; its memo gives a price but no total.
				driver.Open("buttonOpenQIF", FormDriver.TempFile(".qif", "!Type:Invst\nD1/2'2001\nMBuy price 12.5 total 125\n^\nMSell price 3\n^\n"));
				Assert.Equal("12.5", driver.Grid.Rows[0]["Price"]);
				Assert.Equal("125", driver.Grid.Rows[0]["Total"]);
				Assert.Equal("3", driver.Grid.Rows[1]["Price"]);
				Assert.Equal(DBNull.Value, driver.Grid.Rows[1]["Total"]);
			}
		}
		finally
		{
			FormDriver.SetSetting("movePriceTotalFromMemoToFields", "false");
		}
	}

	[Fact]
	public void AboutDialogLinksGoToTheStatusLineAndClosingShowsItOnceMore()
	{
		using (FormDriver driver = new FormDriver())
		{
			List<string> statusLines = new List<string>();
			// OnAbout runs while the About dialog is modal, before its OK button is clicked.
			driver.OnAbout = about =>
			{
				foreach (string name in new[] { "emailLinkLabel", "webLinkLabel", "payLinkLabel" })
				{
					LinkLabel link = FormDriver.Find<LinkLabel>(about, name);
					// OnLinkClicked is protected, so it is called by reflection with the label's
					// first link to act as a click.
					typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
					statusLines.Add(driver.Status);
				}
				FormDriver.Find<Button>(about, "DonateButton").PerformClick();
				statusLines.Add(driver.Status);
			};
			driver.Click("buttonAbout");
			driver.OnAbout = null;
			Assert.Equal("mailto:author@mailhost.example?subject=QIF <-> CSV converter for MS Money 2001", statusLines[0]);
			Assert.Equal("http://homepage.example/main.html", statusLines[1]);
			Assert.StartsWith("https://www.paypal.com/cgi-bin/webscr?cmd=_xclick&business=author@mailhost.example", statusLines[2]);
			// The donate button leaves the same status text as the pay link.
			Assert.Equal(statusLines[2], statusLines[3]);
			Assert.Empty(driver.Messages);
			// Closing the main window shows the About dialog again, making three with the startup
			// one and the button click.
			driver.Form.Close();
			Assert.Equal(3, driver.Answered.Count(name => name.StartsWith("AboutDialog")));
		}
	}
}
