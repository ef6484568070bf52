/*
 * Converts an account register between QIF and CSV: it loads a file into a DataSet shown in a
 * DataGrid, then writes it out in the other format. Loading runs OpenFile, then getGridDataSet,
 * which reads lines through getNextLine. A "!Type:" header there sets the account-type radio
 * buttons; otherwise DecisionBox asks the user and checks one directly. The checked button picks
 * the bank or investment column names and field codes, which are used for parsing and again by
 * buttonSave_Click for writing. The form fields ds, filename, openingCSV and dataSetIsFilled carry
 * state from the open step to the save step.
 */
namespace qif_file_viewer
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.IO;
	using System.Text;
	using System.Collections;
	using System.Configuration;

	/// <summary>
	/// Asks for the account type when the file does not state it. It sets the parent's public radio
	/// button and then closes itself.
	/// </summary>
	public class DecisionBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonInvestment;
		private System.Windows.Forms.Button buttonBank;
		/// <summary>
		/// The form whose public radio buttons the click handlers set; it must be passed in, as
		/// nothing else assigns it.
		/// </summary>
		private qifcsvForm parent;

        private Container components;

        public DecisionBox(qifcsvForm input)
		{
			InitializeComponent();							
			parent = input;
        }
		protected override void Dispose( bool disposing )
        {
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
				base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
            this.buttonInvestment = new System.Windows.Forms.Button();
            this.buttonBank = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonInvestment
            // 
            this.buttonInvestment.Location = new System.Drawing.Point(168, 16);
            this.buttonInvestment.Name = "buttonInvestment";
            this.buttonInvestment.TabIndex = 0;
            this.buttonInvestment.Text = "Investment";
            this.buttonInvestment.Click += new System.EventHandler(this.buttonInvestment_Click);
            // 
            // buttonBank
            // 
            this.buttonBank.Location = new System.Drawing.Point(80, 16);
            this.buttonBank.Name = "buttonBank";
            this.buttonBank.TabIndex = 1;
            this.buttonBank.Text = "Bank";
            this.buttonBank.Click += new System.EventHandler(this.buttonBank_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(352, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Please select the type of account that was opened using the buttons.";
            // 
            // DecisionBox
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(336, 45);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonBank);
            this.Controls.Add(this.buttonInvestment);
            this.Name = "DecisionBox";
            this.Text = "DecisionBox";
            this.ResumeLayout(false);
        }

		private void buttonBank_Click(object sender, System.EventArgs e)
		{
			// Setting Checked raises the parent's CheckedChanged handler, which updates
			// dateColumnNumber and may remove columns before the parent reads the choice.
			parent.radioButtonBank.Checked = true;
			// Closing ends the parent's ShowDialog call, after which getGridDataSet reads
			// whichever radio button is now checked.
			Close();
		}

		private void buttonInvestment_Click(object sender, System.EventArgs e)
		{
			parent.radioButtonInvestment.Checked = true;
			Close();
  		}
	}
	
	/// <summary>
	/// Main window that loads, shows and saves the data; its radio buttons are public so
	/// DecisionBox can set the account type.
	/// </summary>
	public class qifcsvForm : System.Windows.Forms.Form
	{
        string CSV_files_ext = "CSV files (*.csv)|*.csv";
 		string QIF_files_ext = "QIF files (*.qif)|*.qif";
		       
		/// <summary>
		/// This array and InvestmentFieldCodes are parallel: the name at index i belongs to the QIF
		/// code at the same index, so Date is D at index 0.
		/// </summary>
		string[] InvestmentColumnNames = { "Date", "Activity", "Investment", "Price", "Quantity", "Total", "Memo", "Category" };
		string[] InvestmentFieldCodes = { "D", "N", "Y", "I", "Q", "T", "M", "L" };
		        
		/// <summary>
		/// Payment and Deposit share code T, so a lookup of "T" finds Payment at index 3. Reading
		/// then moves the value by its sign, and saving writes both back under T.
		/// </summary>
		string[] BankColumnNames = { "Number", "Date", "Payee", "Payment", "Deposit", "Memo", "Category", "Unknown" };
		string[] BankFieldCodes = { "X", "D", "P", "T", "T", "M", "L", "C" };
		        
		/// <summary>
		/// Union of both account lists in grid order, with one width per name. FieldCodes finds "D"
		/// at index 1, which is the starting dateColumnNumber.
		/// </summary>
		string[] ColumnNames = { "Number", "Date", "Activity", "Payee", "Investment", "Price", "Quantity", "Payment", "Deposit", "Total", "Memo", "Category", "Unknown" };
		string[] FieldCodes = { "X", "D", "N", "P", "Y", "I", "Q", "T", "T", "T", "M", "L", "C" };
		int[] ColumnWidths = { 50, 80, 100, 100, 200, 80, 50, 50, 50, 50, 300, 300, 50 };

		DataSet ds;
		/// <summary>
		/// True when the source is a CSV file; it chooses both the parser and the save direction (a
		/// CSV source saves as QIF, a QIF source as CSV).
		/// </summary>
		bool openingCSV;
		bool dataSetIsFilled = false;
		/// <summary>
		/// Set only by removeUnusedColumns. Once it is true, the radio handlers stop calling that
		/// method.
		/// </summary>
		bool unusedColumnsRemoved = false;
		
		DataGridTextBoxColumn ColumnStyle;
		ArrayList ColumnStyles;
		
		AboutDialog ad;
		string[] CSVHeaders;
		int dateColumnNumber;
		
		public static Point windowLocation = new Point(5, 5);
		public static FormStartPosition dialogStartPosition = FormStartPosition.CenterParent;
		public static string productTitle = "QIF <-> CSV converter for MS Money 2001";
		string filename;

		private System.Windows.Forms.DataGrid dataGrid;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.Button buttonOpenCSV;
		private System.Windows.Forms.TextBox textBoxResults;
		public System.Windows.Forms.RadioButton radioButtonBank;
		public System.Windows.Forms.RadioButton radioButtonInvestment;
		private System.Windows.Forms.GroupBox groupBoxAccountType;
        private System.Windows.Forms.Button buttonOpenQIF;
        private Button buttonAbout;
        private TextBox textBoxFileName;
        private Label label1;
        private Panel buttonPanel;
        private TableLayoutPanel tableLayoutPanel1;

        private System.ComponentModel.Container components;

        [STAThread]
		static void Main() 
		{
			Application.Run(new qifcsvForm());
		}	
		public qifcsvForm()
		{
			InitializeComponent();
		
			Closing += new System.ComponentModel.CancelEventHandler(formClosing); 

			dateColumnNumber = System.Array.IndexOf(FieldCodes, "D");

			DataGridTableStyle dataGridTableStyle1 = new DataGridTableStyle();
			dataGridTableStyle1.MappingName = "myTable";
			dataGridTableStyle1.AlternatingBackColor = System.Drawing.Color.AliceBlue;
			ColumnStyles = new ArrayList(); 
			int iColumnWidth = 0;

			foreach (string s in ColumnNames)
			{
				ColumnStyle			       = new DataGridTextBoxColumn();
				// The chained assignment gives each style the same MappingName and HeaderText, so
				// a style binds to the table column of that name. ColumnWidths must have at least
				// as many entries as ColumnNames.
				ColumnStyle.MappingName    = 
				ColumnStyle.HeaderText     = s;
				ColumnStyle.Width          = ColumnWidths[iColumnWidth++];
				dataGridTableStyle1.GridColumnStyles.Add(ColumnStyle);
				// Keeps every style so OpenFile can rebuild the grid's style list for whatever
				// columns a loaded table has.
				ColumnStyles.Add(ColumnStyle); 
			}
			dataGrid.TableStyles.Add(dataGridTableStyle1);
			// Mono's DataGrid.OnLeave needs a data source, so the grid starts on an empty table.
			dataGrid.DataSource = new DataView(new DataTable("myTable"));
			Location = windowLocation;
			StartPosition = FormStartPosition.Manual;
			// The About dialog is modal, so it is shown before Application.Run displays this form.
			OpenAboutDialog();
		}
		public void setStatusLine(string text)
		{
			textBoxResults.Text = text;
		}
				
		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			if (! radioButtonBank.Checked && ! radioButtonInvestment.Checked)
			{
				MessageBox.Show("Please select the type of account that was opened using the radio buttons. Then save the file.");
				return;
			}
			if (! dataSetIsFilled)
			{
				MessageBox.Show("Please open a QIF or CSV file. Then save the file.");
				return;
			}
			// The target format's filter comes first, so the dialog's first filter offers the
			// opposite of the source format.
			if (! openingCSV)
				saveFileDialog.Filter = this.CSV_files_ext + "|" + this.QIF_files_ext + "|All files (*.*)|*.*";
			else
				saveFileDialog.Filter = this.QIF_files_ext + "|" + this.CSV_files_ext + "|All files (*.*)|*.*";
			
			if(DialogResult.OK == saveFileDialog.ShowDialog() && string.Empty != saveFileDialog.FileName)
			{
				// FileMode.Create truncates an existing file of the same name.
				FileStream fs = new FileStream(saveFileDialog.FileName, FileMode.Create);
                StreamWriter writer = new StreamWriter(fs);

				StringBuilder sb = new StringBuilder();
				
				string[] headersToUse = null;
				if (radioButtonBank.Checked) 
				{ 
					if (openingCSV)
						writer.WriteLine("!Type:Bank");
					else
						headersToUse = BankColumnNames; 
				}
				else if (openingCSV)				
					writer.WriteLine("!Type:Invst");
				else
					headersToUse = InvestmentColumnNames;

			    // The header row is written only for a QIF source saved under a name ending in
			    // lowercase ".csv".
			    if (null != headersToUse && saveFileDialog.FileName.EndsWith(".csv"))
			    {
				    foreach (string columnName in headersToUse)
				    {
					    // Each name is followed by a comma, so the row ends in a trailing comma;
					    // the CSV reader drops the empty entry this leaves when splitting headers.
					    sb.Append(columnName).Append(",");
				    }
				    writer.WriteLine(sb);
			    }

				// The key must be present in the application config; Equals on a missing key
				// throws.
				bool doNotWriteRecordsWithPriceInMemo = System.Configuration.ConfigurationManager.AppSettings["doNotWriteRecordsWithPriceInMemo"].Equals("true"); 
				
				// Table columns follow the checked account's list in order, because getGridDataSet
				// built them that way. ItemArray and r[i] rely on that order.
				foreach ( DataRow r in ds.Tables["myTable"].Rows)
				{
					if (! openingCSV)
					{
						sb = new StringBuilder();
						int i=0;
						foreach (object item in r.ItemArray)
						{
							// Puts a comma before every item but the first.
							if (! i++.Equals(0)) sb.Append(",");
							// Commas inside a value are removed so fields stay aligned; "1,000.00"
							// becomes "1000.00". DateTime items are written with their ToString
							// form.
							sb.Append(item.ToString().Replace(",", string.Empty)); 
						}
						
						// When the setting is "true", rows whose joined text contains lowercase
						// "price" are not written.
						if (! doNotWriteRecordsWithPriceInMemo || ! sb.ToString().Contains("price"))
							writer.WriteLine(sb);
					}
					else
					{
						string[] columnNames = null;
						string[] fieldCodes = null;
						// The check at the top of the method guarantees one button is checked, so
						// both arrays are set here.
						if (radioButtonBank.Checked) 
						{ 
							columnNames = BankColumnNames; 
							fieldCodes = BankFieldCodes; 
						}
						else if (radioButtonInvestment.Checked)
						{
							columnNames = InvestmentColumnNames;
							fieldCodes = InvestmentFieldCodes;
						}
						for (int i = 0; i < columnNames.Length; i++)
						{
							string sColumnValue = r[i].ToString();
							// Empty values, including DBNull, write no line, so the record has no
							// field for them.
							if (System.String.Empty != sColumnValue)
							{
								if (i == dateColumnNumber)
								{
									// Writes the QIF date with an apostrophe in place of the
									// culture's last date separator. Under a culture whose short
									// date is "3/14/2001", this gives "D3/14'2001".
									System.DateTime dt = (DateTime)r[dateColumnNumber];
									string dts = dt.Date.ToShortDateString();
									int x = dts.LastIndexOf(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator);
									writer.WriteLine("D" + dts.Remove(x, 1).Insert(x, "'"));
								}
								else
								{
									// Reverses the reader's split. A bank Payment "25.00" is
									// written as "T-25.00", while a Deposit "40.00" becomes
									// "T40.00".
									if ("Payment" == columnNames[i])
									{
										sColumnValue = "-" + sColumnValue;
									}
									writer.WriteLine(fieldCodes[i] + sColumnValue);
								}
							}							
						}
						// Each record ends with "^", the same marker the QIF reader uses to add a
						// row.
						writer.WriteLine("^");
					}	
				}
				// The writer is closed first so its buffered text is flushed to the stream before
				// the stream closes.
				writer.Close();
				fs.Close();
			}
		}

		private void buttonOpenQIF_Click(object sender, System.EventArgs e)
		{
			openingCSV = false;
			
			OpenFile();
		}
        private void OpenFile()
		{
			// Clearing both buttons makes getGridDataSet learn the type again from the file header
			// or the dialog. Unchecking does nothing in the handlers, which act only on a checked
			// button.
			radioButtonBank.Checked = false;
			radioButtonInvestment.Checked = false;
				
			if (dataSetIsFilled)
			{
				ds.Dispose();
				dataSetIsFilled = false;
			}

			// For CSV, buttonOpenCSV_Click has already set the filter before calling here.
			if (! openingCSV)
				openFileDialog.Filter = this.QIF_files_ext + "|" + this.CSV_files_ext + "|All files (*.*)|*.*";

			openFileDialog.ShowDialog();
			if (string.Empty != openFileDialog.FileName)
			{
				filename = openFileDialog.FileName;
				ds = getGridDataSet();
				// "FileError" marks a failed load; such a DataSet has no table. dataSetIsFilled
				// stays false, so Save refuses until a load succeeds.
				if ("FileError" == ds.DataSetName)
				{
					ds.DataSetName = "normal";
					return;
				}
			
				// The memo, Price and Total columns it uses are the investment account's.
				if (System.Configuration.ConfigurationManager.AppSettings["movePriceTotalFromMemoToFields"].Equals("true") && radioButtonInvestment.Checked)  
					movePriceTotalFromMemoToFields(); 
				
				dataSetIsFilled = true;
				// Mono's DataGrid draws only as many styles as are bound, so the grid style keeps
				// just the styles of the loaded table's columns, in their order.
				DataGridTableStyle tableStyle = dataGrid.TableStyles["myTable"];
				tableStyle.GridColumnStyles.Clear();
				foreach (DataGridColumnStyle columnStyle in ColumnStyles)
					if (ds.Tables["myTable"].Columns.Contains(columnStyle.MappingName))
						tableStyle.GridColumnStyles.Add(columnStyle);
				// The grid binds to the table's DefaultView; the table name "myTable" matches the
				// grid style's MappingName.
				dataGrid.DataSource = ds.Tables["myTable"].DefaultView;
			}
		}
		/// <summary>
		/// Returns a DataSet holding one table named "myTable" whose columns come from the checked
		/// account's list. On any failure it returns one named "FileError" with no table.
		/// </summary>
		public DataSet getGridDataSet()
		{
			DataSet dataSet = new DataSet("myDataSet");
			DataTable dataTable = new DataTable("myTable");
			DataRow dataRow = null;
			StreamReader reader = null;
			FileStream fs = null;
			try
			{
				// FileMode.Open throws when the file is missing or cannot be opened; the catch
				// reports this and returns the failure marker.
				fs = new FileStream(filename, FileMode.Open);
				reader = new StreamReader(fs);
				textBoxFileName.Text = filename;
			}
			catch (Exception)
			{
				MessageBox.Show("File error. Ensure file is not opened with any other application and try again.");
				dataSet.DataSetName = "FileError";
				if (null != reader) reader.Close();
				if (null != fs) fs.Close();
				return dataSet;
			}
			// For QIF this consumes only a "!Type:" header, which sets the account type and comes
			// back empty; a file without one keeps its first line for the records. For CSV it is
			// the header row.
			string line = (openingCSV || '!' == reader.Peek()) ? getNextLine(reader) : string.Empty;

			string[] columnNames = null;
			string[] fieldCodes = null;
			// The dialog is shown only when the file header did not set the account type. If it
			// closes without a choice, neither type is set and nothing is loaded.
			if (! radioButtonInvestment.Checked && ! radioButtonBank.Checked)
			{
				DecisionBox db = new DecisionBox(this);
				db.ShowDialog();
				db.Dispose();
			}	
			if (radioButtonBank.Checked) 
			{ 
				columnNames = BankColumnNames; 
				fieldCodes = BankFieldCodes; 
			}
			else if (radioButtonInvestment.Checked)
			{
				columnNames = InvestmentColumnNames;
				fieldCodes = InvestmentFieldCodes;
			}
			else
			{
				dataSet.DataSetName = "FileError";
				reader.Close();
				fs.Close();
				return dataSet;
			}
			foreach (string s in columnNames)
			{
				if ("Date" == s)
					dataTable.Columns.Add(new System.Data.DataColumn(s, typeof(System.DateTime)));
				else
					dataTable.Columns.Add(new System.Data.DataColumn(s, typeof(string)));
			}

			int count=0;
			bool endOfFile = false;
			if (! openingCSV)
			{
				// The outer loop starts a new row for each record. The inner loop fills it until
				// "^" adds it or input ends, so a last record with no "^" is not added.
				do
				{
					dataRow = dataTable.NewRow();
					do
					{
						line = getNextLine(reader);
						// A blank line counts as end of input, and so does a later "!" line, which
						// getNextLine returns as empty.
						endOfFile = string.IsNullOrEmpty(line);
						if (endOfFile) break;
						if (line.StartsWith("^"))
						{
							dataTable.Rows.Add(dataRow);
							count++;
							break;
						}
						else
						{
							// The first character is the field code and the rest is the value. For
							// example, "PGrocer" gives code P and value "Grocer". Codes missing
							// from the account's list give -1 and are skipped.
							string columnToken        = line.Substring(0,1);
							line = line.Substring(1, (line.Length -1));
							int columnIndex = getColumnNumber(fieldCodes, columnToken);
							if (-1 != columnIndex)
							{
								if ("T" == columnToken)
								{
                                    if (radioButtonBank.Checked)
                                    {
                                        // For bank files the sign decides the column: "T-25.00"
                                        // stores "25.00" under Payment, while "T40.00" stores
                                        // "40.00" under Deposit.
                                        if ("-" == line.Substring(0, 1))
                                        {
                                            columnIndex = System.Array.IndexOf(columnNames, "Payment");
                                            line = line.Remove(0, 1);
                                        }
                                        else
                                        {
                                            columnIndex = System.Array.IndexOf(columnNames, "Deposit");
                                        }
                                    }
                                    else
                                    {
                                        columnIndex = System.Array.IndexOf(columnNames, "Total");
                                    }
								}
								else if ("D" == columnToken)
								{
									// Turns the apostrophe back into a slash, so "3/14'2001"
									// becomes "3/14/2001" before the date conversion.
									line = line.Replace("'", "/");
								}
								// If a code repeats within one record, the later value overwrites
								// the earlier one.
								dataRow[columnIndex] = line;
							}
						}
					}
					while (! endOfFile);
				}
				while (! endOfFile);
				textBoxResults.Text = "Added " + count + " records.";
			}
			else //open the csv
			{
				// Empty header entries are dropped, such as the one left by a trailing comma.
				CSVHeaders = line.Split(new char[1] {','}, StringSplitOptions.RemoveEmptyEntries);
				
				do
				{
					line = getNextLine(reader);
					endOfFile = string.IsNullOrEmpty(line);
					if (endOfFile) break;
					// Values are split on every comma with empty entries kept, so each position
					// matches a header.
					string[] itemArray = line.Split(',');
					dataRow = dataTable.NewRow();  
					foreach (string csvHeader in CSVHeaders)
					{
						// Each value is taken from its header's position in the file and stored in
						// the column that header names in the account's column list.
						int columnIndex = System.Array.IndexOf(columnNames, csvHeader);
						if (-1 == columnIndex) //unknown header
						{
							StringBuilder sb = new StringBuilder();
							foreach (string s in columnNames)
							{
								if (sb.Length > 0) sb.Append(", ");
								sb.Append(s);
							}
							textBoxResults.Text = sb.ToString();
							MessageBox.Show("File error. Ensure the CSV file has column headers of at least one of the following \"" + sb + "\". Copy them from the text box below.");
							dataSet.DataSetName = "FileError";
							reader.Close();
							fs.Close();
							return dataSet;
						}
						// For a header that appears twice, IndexOf returns its first position.
						string item = itemArray[System.Array.IndexOf(CSVHeaders, csvHeader)];
						// Empty values are left unset, so the column holds DBNull.
						if (! string.IsNullOrEmpty(item))
							dataRow[columnIndex] = item;
					}
					dataTable.Rows.Add(dataRow);
				}
				while (! endOfFile);
			}
			dataSet.Tables.Add(dataTable);
			reader.Close();
			fs.Close();
			return dataSet;
		}
		/// <summary>
		/// Returns null at end of input. For QIF, any line starting with "!" is returned as empty;
		/// "!Type:Bank" or "!Type:Invst" also sets the account type. Either way both buttons are
		/// then disabled. CSV lines come back unchanged.
		/// </summary>
		public string getNextLine(System.IO.StreamReader reader)
		{
			string line = reader.ReadLine();
			if (! openingCSV && null != line && line.StartsWith("!"))
			{
				if ("!Type:Bank" == line)
				{
					// Setting Checked fires the matching CheckedChanged handler straight away.
					radioButtonBank.Checked = true;
					radioButtonInvestment.Checked = false;
				}
				else if ("!Type:Invst" == line)
				{
					radioButtonBank.Checked = false;
					radioButtonInvestment.Checked = true;
				}
				radioButtonBank.Enabled = false;
				radioButtonInvestment.Enabled = false;
				//need to set to empty string so that logic further below processes as usual.
				line = System.String.Empty;
			}
			
			return line;
		}
        private int getColumnNumber(string[] fieldCodes, string fieldCode)
		{
			// Returns -1 when the code is absent and the first index when it repeats, as with "T"
			// in the bank list.
			return System.Array.IndexOf(fieldCodes, fieldCode);
		}

		private void buttonOpenCSV_Click(object sender, System.EventArgs e)
		{
			openingCSV = true;
			openFileDialog.Filter = this.CSV_files_ext + "|" + this.QIF_files_ext + "|All files (*.*)|*.*";

			OpenFile();
		}
		private void radioButtonBank_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radioButtonBank.Checked)
			{
				// Sets the date index the QIF writer uses: 1 for bank, 0 for investment.
				dateColumnNumber = System.Array.IndexOf(BankFieldCodes, "D");
				if (! unusedColumnsRemoved)
					removeUnusedColumns();			
			}
		}
		/// <summary>
		/// Disables both buttons and drops every union column that the checked account's list
		/// lacks. Its callers run it only when a button is checked, so columnNames is set.
		/// </summary>
		private void removeUnusedColumns()
		{
			radioButtonBank.Enabled = false;
			radioButtonInvestment.Enabled = false;
			// After a failed open ds holds no table.
			if (null != ds && ds.Tables.Contains("myTable"))
			{
				string[] columnNames = null;
				if (radioButtonBank.Checked) 
				{ 
					columnNames = BankColumnNames; 
				}
				else if (radioButtonInvestment.Checked)
				{
					columnNames = InvestmentColumnNames;
				}
				int j;
				foreach (string s in ColumnNames)
				{
					j = System.Array.IndexOf(columnNames, s);
					if (-1 == j && ds.Tables["myTable"].Columns.Contains(s)) //remove the columns
					{
						ds.Tables["myTable"].Columns.Remove(s);
					}
				}
				unusedColumnsRemoved = true;
			}
		}
		/// <summary>
		/// Copies price and total out of investment memos. A memo of "Buy price 12.50 total 125.00"
		/// is lowercased, and "price" is found at index 4. The text from there splits into
		/// ["price","12.50","total","125.00"], so Price gets "12.50" and Total gets "125.00".
		/// </summary>
		private void movePriceTotalFromMemoToFields()
		{
			int columnNumber;
			foreach (DataRow r in ds.Tables["myTable"].Rows)
			{
				columnNumber = getColumnNumber(InvestmentFieldCodes, "M");
				string s = r[columnNumber].ToString().ToLower(); 
				int indexOfPrice = s.IndexOf("price");
				// The test needs "price" after the memo's first character; a memo that starts with
				// "price" is left alone.
				if (indexOfPrice>0)
				{
					s = s.Substring(indexOfPrice);
					// The split is on single spaces, so a double space makes an empty word and
					// shifts the positions checked below.
					string[] words = s.Split(new char[]{' '});
					if (words.Length > 1 && words[0].ToLower().Equals("price"))
					{
						columnNumber = getColumnNumber(InvestmentFieldCodes, "I");
						r[columnNumber] = words[1];
					}	

					if (words.Length > 3 && words[2].ToLower().Equals("total"))
					{
						columnNumber = getColumnNumber(InvestmentFieldCodes, "T");
						r[columnNumber] = words[3];
					}	
				}	
			}
		}	
		public void OpenAboutDialog()
		{
			// A new modal dialog is created on each call.
			ad = new AboutDialog(this);
			ad.ShowDialog();
		}
		private void radioButtonInvestment_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radioButtonInvestment.Checked)
			{
				dateColumnNumber = System.Array.IndexOf(InvestmentFieldCodes, "D");
				if (! unusedColumnsRemoved)
					removeUnusedColumns();			
			}
		}
		private void formClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The event is not cancelled, so the form closes once the dialog is dismissed.
			OpenAboutDialog();
		}
		private void buttonAbout_Click(object sender, EventArgs e)
		{
			OpenAboutDialog();
		}

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(qifcsvForm));
            this.dataGrid = new System.Windows.Forms.DataGrid();
            this.buttonOpenQIF = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.buttonOpenCSV = new System.Windows.Forms.Button();
            this.textBoxResults = new System.Windows.Forms.TextBox();
            this.groupBoxAccountType = new System.Windows.Forms.GroupBox();
            this.radioButtonInvestment = new System.Windows.Forms.RadioButton();
            this.radioButtonBank = new System.Windows.Forms.RadioButton();
            this.buttonAbout = new System.Windows.Forms.Button();
            this.textBoxFileName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.groupBoxAccountType.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGrid
            // 
            this.dataGrid.CaptionVisible = false;
            this.dataGrid.DataMember = "";
            this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid.Location = new System.Drawing.Point(3, 52);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.Size = new System.Drawing.Size(906, 546);
            this.dataGrid.TabIndex = 0;
            // 
            // buttonOpenQIF
            // 
            this.buttonOpenQIF.Location = new System.Drawing.Point(3, 9);
            this.buttonOpenQIF.Name = "buttonOpenQIF";
            this.buttonOpenQIF.Size = new System.Drawing.Size(96, 23);
            this.buttonOpenQIF.TabIndex = 1;
            this.buttonOpenQIF.Text = "Open QIF File";
            this.buttonOpenQIF.Click += new System.EventHandler(this.buttonOpenQIF_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(204, 9);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 2;
            this.buttonSave.Text = "Save File";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonOpenCSV
            // 
            this.buttonOpenCSV.Location = new System.Drawing.Point(114, 9);
            this.buttonOpenCSV.Name = "buttonOpenCSV";
            this.buttonOpenCSV.Size = new System.Drawing.Size(75, 23);
            this.buttonOpenCSV.TabIndex = 3;
            this.buttonOpenCSV.Text = "Open CSV File";
            this.buttonOpenCSV.Click += new System.EventHandler(this.buttonOpenCSV_Click);
            // 
            // textBoxResults
            // 
            this.textBoxResults.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.textBoxResults.Location = new System.Drawing.Point(3, 604);
            this.textBoxResults.Name = "textBoxResults";
            this.textBoxResults.Size = new System.Drawing.Size(906, 20);
            this.textBoxResults.TabIndex = 4;
            // 
            // groupBoxAccountType
            // 
            this.groupBoxAccountType.Controls.Add(this.radioButtonInvestment);
            this.groupBoxAccountType.Controls.Add(this.radioButtonBank);
            this.groupBoxAccountType.Location = new System.Drawing.Point(369, 0);
            this.groupBoxAccountType.Name = "groupBoxAccountType";
            this.groupBoxAccountType.Size = new System.Drawing.Size(240, 40);
            this.groupBoxAccountType.TabIndex = 5;
            this.groupBoxAccountType.TabStop = false;
            this.groupBoxAccountType.Text = "Account Type";
            // 
            // radioButtonInvestment
            // 
            this.radioButtonInvestment.Location = new System.Drawing.Point(104, 16);
            this.radioButtonInvestment.Name = "radioButtonInvestment";
            this.radioButtonInvestment.Size = new System.Drawing.Size(128, 16);
            this.radioButtonInvestment.TabIndex = 1;
            this.radioButtonInvestment.Text = "Investment Account";
            this.radioButtonInvestment.CheckedChanged += new System.EventHandler(this.radioButtonInvestment_CheckedChanged);
            // 
            // radioButtonBank
            // 
            this.radioButtonBank.Location = new System.Drawing.Point(8, 16);
            this.radioButtonBank.Name = "radioButtonBank";
            this.radioButtonBank.Size = new System.Drawing.Size(104, 16);
            this.radioButtonBank.TabIndex = 0;
            this.radioButtonBank.Text = "Bank Account";
            this.radioButtonBank.CheckedChanged += new System.EventHandler(this.radioButtonBank_CheckedChanged);
            // 
            // buttonAbout
            // 
            this.buttonAbout.Location = new System.Drawing.Point(288, 9);
            this.buttonAbout.Name = "buttonAbout";
            this.buttonAbout.Size = new System.Drawing.Size(75, 23);
            this.buttonAbout.TabIndex = 6;
            this.buttonAbout.Text = "About Me";
            this.buttonAbout.Click += new System.EventHandler(this.buttonAbout_Click);
            // 
            // textBoxFileName
            // 
            this.textBoxFileName.Location = new System.Drawing.Point(614, 16);
            this.textBoxFileName.Name = "textBoxFileName";
            this.textBoxFileName.Size = new System.Drawing.Size(760, 20);
            this.textBoxFileName.TabIndex = 7;
            this.textBoxFileName.Text = "File name appears here";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(614, 1);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(292, 12);
            this.label1.TabIndex = 8;
            this.label1.Text = "File Path and Name";
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.label1);
            this.buttonPanel.Controls.Add(this.textBoxFileName);
            this.buttonPanel.Controls.Add(this.buttonOpenQIF);
            this.buttonPanel.Controls.Add(this.buttonOpenCSV);
            this.buttonPanel.Controls.Add(this.buttonSave);
            this.buttonPanel.Controls.Add(this.groupBoxAccountType);
            this.buttonPanel.Controls.Add(this.buttonAbout);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonPanel.Location = new System.Drawing.Point(3, 3);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(906, 43);
            this.buttonPanel.TabIndex = 9;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.buttonPanel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.dataGrid, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxResults, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(912, 621);
            this.tableLayoutPanel1.TabIndex = 10;
            // 
            // qifcsvForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(912, 621);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "qifcsvForm";
            this.Text = "QIF <-> CSV converter for MS Money 2001";
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.groupBoxAccountType.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.buttonPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
