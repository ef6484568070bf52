/*
 * Checks that the main window keeps working in three cases: a QIF file with no type line, where
 * the DecisionBox picks the account; focus moved from the empty grid to a button before a load;
 * and successive files of different types, whose grid table style must match each table's columns.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class MonoFaultTests
{
	const string BankQif = "!Type:Bank\nD3/14'2001\nPShop\nT-12.50\n^\n";
	const string InvestmentQif = "!Type:Invst\nD1/2'2001\nNBuy\nYACME\nT-50.00\n^\n";

	[Fact]
	public void QifWithoutTypeLetsDecisionBoxChooseAndLeavesTheMainWindowUsable()
	{
		using (FormDriver driver = new FormDriver())
		{
			string path = FormDriver.TempFile(".qif", "NBuy\nYACME\n^\nNSell\nYACME\n^\n");
			// A null choice closes the DecisionBox without picking an account, so nothing is
			// loaded.
			driver.AccountChoice = null;
			driver.Open("buttonOpenQIF", path);
			Assert.Empty(driver.Grid.Columns);
			driver.AccountChoice = "buttonInvestment";
			driver.Open("buttonOpenQIF", path);
			Assert.Contains("DecisionBox over main window", driver.Answered);
			Assert.True(driver.Form.radioButtonInvestment.Checked);
			Assert.Equal("Added 2 records.", driver.Status);
			Assert.Equal("Buy", driver.Grid.Rows[0]["Activity"]);
			string saved = FormDriver.TempFile(".csv", null);
			driver.Save(saved);
			// Saving afterwards must still produce the file.
			Assert.True(File.Exists(saved), "Save File no longer takes a click");
		}
	}

	[Fact]
	public void ClickIntoTheEmptyGridThenOnAButtonKeepsTheProgramRunning()
	{
		using (FormDriver driver = new FormDriver())
		{
			// Focus passes through the empty grid before the open.
			FormDriver.Find<DataGrid>(driver.Form, "dataGrid").Focus();
			FormDriver.Find<Button>(driver.Form, "buttonOpenQIF").Focus();
			driver.Open("buttonOpenQIF", FormDriver.TempFile(".qif", BankQif));
			Assert.Equal(1, driver.Grid.Rows.Count);
			// Besides the About dialog, only the form named DialogForm is answered, shown over the
			// main window.
			Assert.Equal(new[] { "AboutDialog before main window", "DialogForm over main window" }, driver.Answered);
		}
	}

	[Fact]
	public void GridShowsEveryColumnOfEachLoadedFile()
	{
		using (FormDriver driver = new FormDriver())
		{
			DataGrid grid = FormDriver.Find<DataGrid>(driver.Form, "dataGrid");
			foreach (string text in new[] { BankQif, InvestmentQif })
			{
				driver.Open("buttonOpenQIF", FormDriver.TempFile(".qif", text));
				// After each file, the grid's myTable style must map exactly the loaded table's
				// columns, in order.
				Assert.Equal(
					driver.Grid.Columns.Cast<DataColumn>().Select(c => c.ColumnName),
					grid.TableStyles["myTable"].GridColumnStyles.Cast<DataGridColumnStyle>().Select(s => s.MappingName));
			}
		}
	}
}
