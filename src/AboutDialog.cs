/*
 * Shows an about box for the converter with links that open mail, web and payment addresses. Each
 * link handler builds an address, passes it to Help.ShowHelp with the owning form as parent, and
 * then repeats that address on the owning form's status line. The donate button reuses the payment
 * handler.
 */
using System.Resources;
using System;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel;
using System.Windows.Forms;

namespace qif_file_viewer
{
	/// <summary>
	/// Summary description for AboutDialog.
	/// </summary>
	public class AboutDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label Title;
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.LinkLabel emailLinkLabel;
		private qifcsvForm parent;
		private System.Windows.Forms.LinkLabel webLinkLabel;
		private System.Windows.Forms.LinkLabel payLinkLabel;
		private System.Windows.Forms.Button DonateButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The converter must not be null, since every link handler calls setStatusLine on it.
		/// </summary>
		public AboutDialog(qifcsvForm converter)
		{
			//
			// Required for Windows Form Designer support
			//
			parent = converter;
			InitializeComponent();
			// Start position and location come from static values on the converter form class, not
			// from the instance passed in.
			StartPosition = qifcsvForm.dialogStartPosition;
			Location = qifcsvForm.windowLocation;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutDialog));
			this.OKButton = new System.Windows.Forms.Button();
			this.Title = new System.Windows.Forms.Label();
			this.emailLinkLabel = new System.Windows.Forms.LinkLabel();
			this.webLinkLabel = new System.Windows.Forms.LinkLabel();
			this.payLinkLabel = new System.Windows.Forms.LinkLabel();
			this.DonateButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// OKButton
			// 
			this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKButton.Location = new System.Drawing.Point(104, 112);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(104, 23);
			this.OKButton.TabIndex = 0;
			this.OKButton.Text = "Click to Continue";
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// Title
			// 
			this.Title.Location = new System.Drawing.Point(8, 8);
			this.Title.Name = "Title";
			this.Title.Size = new System.Drawing.Size(112, 24);
			this.Title.TabIndex = 2;
			this.Title.Text = "Created by Sam Porter";
			// 
			// emailLinkLabel
			// 
			this.emailLinkLabel.Location = new System.Drawing.Point(24, 32);
			this.emailLinkLabel.Name = "emailLinkLabel";
			this.emailLinkLabel.Size = new System.Drawing.Size(160, 24);
			this.emailLinkLabel.TabIndex = 4;
			this.emailLinkLabel.TabStop = true;
			this.emailLinkLabel.Text = "author@mailhost.example";
			this.emailLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.emailLinkLabel_LinkClicked);
			// 
			// webLinkLabel
			// 
			this.webLinkLabel.Location = new System.Drawing.Point(24, 56);
			this.webLinkLabel.Name = "webLinkLabel";
			this.webLinkLabel.Size = new System.Drawing.Size(160, 24);
			this.webLinkLabel.TabIndex = 5;
			this.webLinkLabel.TabStop = true;
			this.webLinkLabel.Text = "Author web site";
			this.webLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.webLinkLabel_LinkClicked);
			// 
			// payLinkLabel
			// 
			this.payLinkLabel.Location = new System.Drawing.Point(24, 80);
			this.payLinkLabel.Name = "payLinkLabel";
			this.payLinkLabel.Size = new System.Drawing.Size(160, 24);
			this.payLinkLabel.TabIndex = 6;
			this.payLinkLabel.TabStop = true;
			this.payLinkLabel.Text = "Pay for this software";
			this.payLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.payLinkLabel_LinkClicked);
			// 
			// DonateButton
			// 
			this.DonateButton.Image = ((System.Drawing.Image)(resources.GetObject("DonateButton.Image")));
			this.DonateButton.Location = new System.Drawing.Point(208, 32);
			this.DonateButton.Name = "DonateButton";
			this.DonateButton.Size = new System.Drawing.Size(80, 56);
			this.DonateButton.TabIndex = 7;
			this.DonateButton.Click += new System.EventHandler(this.DonateButton_Click);
			// 
			// AboutDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(328, 141);
			this.Controls.Add(this.DonateButton);
			this.Controls.Add(this.payLinkLabel);
			this.Controls.Add(this.webLinkLabel);
			this.Controls.Add(this.emailLinkLabel);
			this.Controls.Add(this.Title);
			this.Controls.Add(this.OKButton);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "AboutDialog";
			this.Text = "QIF <-> CSV converter for MS Money 2001";
			this.ResumeLayout(false);

		}
		#endregion
		private void OKButton_Click(object sender, System.EventArgs e)
		{
			// Copies the button's OK result onto the form, which ends a modal ShowDialog call.
			this.DialogResult = OKButton.DialogResult;
		}
	
		private void emailLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The subject is the product title, so the address is "mailto:" plus the label text,
			// "?subject=" and that title.
			string helpString = string.Format("mailto:{0}?subject={1}", emailLinkLabel.Text, qifcsvForm.productTitle);
			Help.ShowHelp(parent,helpString);
			parent.setStatusLine(helpString);
		}

		private void webLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			string helpString = "http://homepage.example/main.html";
			Help.ShowHelp(parent,helpString);
			parent.setStatusLine(helpString);
		}
		public void payLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			string helpString = "https://www.paypal.com/cgi-bin/webscr?cmd=_xclick&business=author@mailhost.example&item_name=Software&no_shipping=1";
			Help.ShowHelp(parent,helpString);
			parent.setStatusLine(helpString);
		}

		private void DonateButton_Click(object sender, System.EventArgs e)
		{
			// Passes null for both arguments, which works because the payment handler reads
			// neither.
			payLinkLabel_LinkClicked(null,null);
		}
	}
}
