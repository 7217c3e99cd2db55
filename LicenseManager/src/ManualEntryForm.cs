/*
 * Provides a modal dialog for typing an unlock code. The code is checked in the Validating handler
 * before the Register button can close the dialog with OK, and the caller then reads the raw text
 * through UnlockCode.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SKCLNET;

namespace LicenseManager
{
	/// <summary>
	/// Summary description for ManualEntryForm.
	/// </summary>
	public class ManualEntryForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button LicenseButton;
		private System.Windows.Forms.TextBox unlockCodeTextBox;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// CausesValidation is false so the dialog can be cancelled even while the code box holds
		/// invalid text.
		/// </summary>
		private System.Windows.Forms.Button ButtonCancel;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.ComponentModel.Container components = null;

		public ManualEntryForm()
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
			this.LicenseButton = new System.Windows.Forms.Button();
			this.unlockCodeTextBox = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider();
			this.SuspendLayout();
			// 
			// LicenseButton
			// 
			this.LicenseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.LicenseButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.LicenseButton.Location = new System.Drawing.Point(306, 120);
			this.LicenseButton.Name = "LicenseButton";
			this.LicenseButton.Size = new System.Drawing.Size(64, 23);
			this.LicenseButton.TabIndex = 7;
			this.LicenseButton.Text = "Register";
			// 
			// unlockCodeTextBox
			// 
			this.unlockCodeTextBox.Location = new System.Drawing.Point(112, 40);
			this.unlockCodeTextBox.Name = "unlockCodeTextBox";
			this.unlockCodeTextBox.Size = new System.Drawing.Size(240, 20);
			this.unlockCodeTextBox.TabIndex = 6;
			this.unlockCodeTextBox.Text = "";
			this.unlockCodeTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.unlockCodeTextBox_Validating);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(24, 40);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(80, 23);
			this.label4.TabIndex = 5;
			this.label4.Text = "Unlock Code:";
			// 
			// ButtonCancel
			// 
			this.ButtonCancel.CausesValidation = false;
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ButtonCancel.Location = new System.Drawing.Point(8, 120);
			this.ButtonCancel.Name = "ButtonCancel";
			this.ButtonCancel.TabIndex = 8;
			this.ButtonCancel.Text = "Cancel";
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// ManualEntryForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(378, 150);
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.LicenseButton);
			this.Controls.Add(this.unlockCodeTextBox);
			this.Controls.Add(this.label4);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "ManualEntryForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Product Registration";
			this.ResumeLayout(false);

		}
		#endregion

		#region Accessors
		/// <summary>
		/// Returns the text unchanged, including after a Cancel.
		/// </summary>
		public string UnlockCode
		{ 
			get { return unlockCodeTextBox.Text; } 
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// Accepts either one number or up to three dash-separated parts. When validation fails,
		/// e.Cancel keeps focus in the box and blocks the OK close.
		/// </summary>
		private void unlockCodeTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			#region New System Validation
			if (unlockCodeTextBox.Text == null || unlockCodeTextBox.Text == string.Empty)
			{
				e.Cancel = true;
				errorProvider1.SetError(unlockCodeTextBox, "A Serial number is required.");
				return;
			}
			#endregion

			try	
			{
				// With no dash, the whole text must parse as a double under NumberStyles.Any.
				if (unlockCodeTextBox.Text.IndexOf ("-") < 0)
				{
					double tester = 0;
					if (!double.TryParse(unlockCodeTextBox.Text, System.Globalization.NumberStyles.Any, null, out tester))
					{
						e.Cancel = true;
						errorProvider1.SetError(unlockCodeTextBox, "Serial number is not valid.");
					}
					else
					{
						errorProvider1.SetError(unlockCodeTextBox, "");
					}
				}
				else
				{
					string [] parts = unlockCodeTextBox.Text.Split(new char [] {'-'});
					double d1  = 0;
					double d2 = 0;
					// The first part must be numeric. The second is checked only when non-empty,
					// so "5-" passes, and a third part is never parsed.
					if (parts.Length > 3 || !double.TryParse(parts[0], System.Globalization.NumberStyles.Any, null, out d1) || (parts[1].Length > 0 && !double.TryParse(parts[1], System.Globalization.NumberStyles.Any, null, out d2)))
					{
						e.Cancel = true;
						errorProvider1.SetError(unlockCodeTextBox, "Serial number is not valid.");
					}
					else
					{
						errorProvider1.SetError(unlockCodeTextBox, "");
					}
				}
			}
			catch (System.Exception)
			{
				// Any unexpected exception while splitting or parsing is reported as a validation
				// failure instead of escaping the event.
				e.Cancel = true;
				errorProvider1.SetError(unlockCodeTextBox, "Invalid Serial.");
			}		
		}
		#endregion

	}
}
