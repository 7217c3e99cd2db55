/*
 * Form1_Load finds the *.lf files in the program's folder, wraps them in a LicensesCollection kept
 * in the licenses field, and fills the list with the visible product names. Each selection change
 * calls ShowDetails, which looks the selected name up again, enables Register only when a record
 * matches, and writes that record's fields and breakout names into the read-only box. Register
 * reads an unlock code from a modal ManualEntryForm, passes it with the six text fields to the
 * record's Licensing.License, and then either refreshes the details or shows the error text. The
 * licenses field stays null until Load has run.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LicenseManager
{
	/// <summary>
	/// The License Manager window: lists the visible products of the license files in the
	/// program's folder, shows the selected one's details and registers it.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox productsListBox;
		private System.Windows.Forms.TextBox detailsTextBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox serialTextBox;
		private System.Windows.Forms.TextBox firstNameTextBox;
		private System.Windows.Forms.TextBox lastNameTextBox;
		private System.Windows.Forms.TextBox companyTextBox;
		private System.Windows.Forms.TextBox emailTextBox;
		private System.Windows.Forms.TextBox telTextBox;
		private System.Windows.Forms.Button registerButton;
		private System.Windows.Forms.Button closeButton;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Keyed by file path; a file that could not be read stays in it with a null LicenseInfo.
		/// </summary>
		private LicensesCollection licenses;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
					components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.productsListBox = new System.Windows.Forms.ListBox();
			this.detailsTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.serialTextBox = new System.Windows.Forms.TextBox();
			this.firstNameTextBox = new System.Windows.Forms.TextBox();
			this.lastNameTextBox = new System.Windows.Forms.TextBox();
			this.companyTextBox = new System.Windows.Forms.TextBox();
			this.emailTextBox = new System.Windows.Forms.TextBox();
			this.telTextBox = new System.Windows.Forms.TextBox();
			this.registerButton = new System.Windows.Forms.Button();
			this.closeButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// productsListBox
			// 
			this.productsListBox.Location = new System.Drawing.Point(8, 8);
			this.productsListBox.Name = "productsListBox";
			this.productsListBox.Size = new System.Drawing.Size(180, 342);
			this.productsListBox.TabIndex = 0;
			this.productsListBox.SelectedIndexChanged += new System.EventHandler(this.productsListBox_SelectedIndexChanged);
			// 
			// detailsTextBox
			// 
			this.detailsTextBox.Location = new System.Drawing.Point(196, 8);
			this.detailsTextBox.Multiline = true;
			this.detailsTextBox.Name = "detailsTextBox";
			this.detailsTextBox.ReadOnly = true;
			this.detailsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.detailsTextBox.Size = new System.Drawing.Size(356, 180);
			this.detailsTextBox.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(196, 199);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 20);
			this.label1.Text = "Serial:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(196, 225);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 20);
			this.label2.Text = "First name:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(196, 251);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 20);
			this.label3.Text = "Last name:";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(196, 277);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(80, 20);
			this.label4.Text = "Company:";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(196, 303);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(80, 20);
			this.label5.Text = "Email:";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(196, 329);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(80, 20);
			this.label6.Text = "Tel:";
			// 
			// serialTextBox
			// 
			this.serialTextBox.Location = new System.Drawing.Point(280, 196);
			this.serialTextBox.Name = "serialTextBox";
			this.serialTextBox.Size = new System.Drawing.Size(272, 20);
			this.serialTextBox.TabIndex = 2;
			// 
			// firstNameTextBox
			// 
			this.firstNameTextBox.Location = new System.Drawing.Point(280, 222);
			this.firstNameTextBox.Name = "firstNameTextBox";
			this.firstNameTextBox.Size = new System.Drawing.Size(272, 20);
			this.firstNameTextBox.TabIndex = 3;
			// 
			// lastNameTextBox
			// 
			this.lastNameTextBox.Location = new System.Drawing.Point(280, 248);
			this.lastNameTextBox.Name = "lastNameTextBox";
			this.lastNameTextBox.Size = new System.Drawing.Size(272, 20);
			this.lastNameTextBox.TabIndex = 4;
			// 
			// companyTextBox
			// 
			this.companyTextBox.Location = new System.Drawing.Point(280, 274);
			this.companyTextBox.Name = "companyTextBox";
			this.companyTextBox.Size = new System.Drawing.Size(272, 20);
			this.companyTextBox.TabIndex = 5;
			// 
			// emailTextBox
			// 
			this.emailTextBox.Location = new System.Drawing.Point(280, 300);
			this.emailTextBox.Name = "emailTextBox";
			this.emailTextBox.Size = new System.Drawing.Size(272, 20);
			this.emailTextBox.TabIndex = 6;
			// 
			// telTextBox
			// 
			this.telTextBox.Location = new System.Drawing.Point(280, 326);
			this.telTextBox.Name = "telTextBox";
			this.telTextBox.Size = new System.Drawing.Size(272, 20);
			this.telTextBox.TabIndex = 7;
			// 
			// registerButton
			// 
			this.registerButton.Enabled = false;
			this.registerButton.Location = new System.Drawing.Point(396, 360);
			this.registerButton.Name = "registerButton";
			this.registerButton.Size = new System.Drawing.Size(75, 23);
			this.registerButton.TabIndex = 8;
			this.registerButton.Text = "&Register";
			this.registerButton.Click += new System.EventHandler(this.registerButton_Click);
			// 
			// closeButton
			// 
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.closeButton.Location = new System.Drawing.Point(477, 360);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(75, 23);
			this.closeButton.TabIndex = 9;
			this.closeButton.Text = "&Close";
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(560, 391);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.registerButton);
			this.Controls.Add(this.telTextBox);
			this.Controls.Add(this.emailTextBox);
			this.Controls.Add(this.companyTextBox);
			this.Controls.Add(this.lastNameTextBox);
			this.Controls.Add(this.firstNameTextBox);
			this.Controls.Add(this.serialTextBox);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.detailsTextBox);
			this.Controls.Add(this.productsListBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "License Manager";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event handlers
		/// <summary>
		/// Loads the license files (*.lf) of the program's folder and lists the visible products.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			// If the folder does not exist, LicenseFinder throws FileNotFoundException (the tests
			// check this), and the exception propagates out of Load.
			LicenseFinder finder = new LicenseFinder(Application.StartupPath, "*.lf");
			licenses = new LicensesCollection(finder.FilesFound);
			// Writes "Loaded" for a record with a LicenseInfo and "Skipped" for an unreadable one,
			// such as a file with a line lacking '=', but only while LicMgrTrace.TraceInfo is on.
			foreach (string file in finder.FilesFound)
				Trace.WriteLineIf(Global.LicMgrTrace.TraceInfo, (licenses[file].LicenseInfo != null ? "Loaded " : "Skipped ") + file);
			productsListBox.Items.AddRange(licenses.ProductNames(true));
		}

		private void productsListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ShowDetails();
		}

		/// <summary>
		/// Registers the selected product with the unlock code given in ManualEntryForm.
		/// </summary>
		private void registerButton_Click(object sender, System.EventArgs e)
		{
			// A null selection or a name with no record leaves record null, which stops the
			// handler below.
			LicenseRecord record = licenses.GetLicenseByProduct((string)productsListBox.SelectedItem);
			using (ManualEntryForm entry = new ManualEntryForm())
			{
				// The using block disposes the dialog on this early return as well.
				if (record == null || entry.ShowDialog(this) != DialogResult.OK)
					return;
				try
				{
					// The serial and contact details come from this window and only the unlock
					// code from the dialog; the tests show that a missing field raises
					// ArgumentException and a refused code raises Exception with the file left
					// unchanged.
					record.LicenseInfo.License(serialTextBox.Text, entry.UnlockCode, firstNameTextBox.Text, lastNameTextBox.Text, companyTextBox.Text, emailTextBox.Text, telTextBox.Text);
					// Redraws the details so that Licensed and the user fields show what License
					// stored.
					ShowDetails();
				}
				catch (Exception ex)
				{
					Trace.WriteLineIf(Global.LicMgrTrace.TraceWarning, "Registration of " + record.Filename + " failed: " + ex.Message);
					// The window title serves as the message box caption, and the details keep
					// their earlier text.
					MessageBox.Show(this, ex.Message, Text);
				}
			}
		}
		#endregion

		/// <summary>
		/// Shows the selected product's details and the products it breaks out into.
		/// </summary>
		private void ShowDetails()
		{
			LicenseRecord record = licenses.GetLicenseByProduct((string)productsListBox.SelectedItem);
			registerButton.Enabled = record != null;
			if (record == null)
				return;
			Licensing info = record.LicenseInfo;
			System.Collections.ArrayList breakouts = new System.Collections.ArrayList();
			// In the tests, Alpha Suite (part 4110, breakouts "20,30") yields Beta Tool and Hidden
			// Part, so a product left out of the list can still appear here.
			foreach (LicenseRecord breakout in licenses.GetLicenseBreakouts(record))
				breakouts.Add(breakout.LicenseInfo.ProductName);
			// With no breakouts, string.Join returns an empty string and the last line ends after
			// "Breakouts: ".
			detailsTextBox.Lines = new string[] {
				"Product: " + info.ProductName,
				"Part number: " + info.PartNumber,
				"Serial number: " + info.SerialNumber,
				"Registered user: " + info.UserName,
				"Company: " + info.Company,
				"Email: " + info.Email,
				"Tel: " + info.Tel,
				"Computer ID: " + info.ComputerId,
				"Licensed: " + info.Licensed,
				"Demo unlocked: " + info.DemoUnlocked,
				"Breakouts: " + string.Join(", ", (string[])breakouts.ToArray(typeof(string))) };
		}
	}
}
